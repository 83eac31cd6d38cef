/*
 * An empty dialog form whose constructor only runs the designer setup.
 */
using System.Windows.Forms;
using RootSnap;
using RootSnap.Controls;
using RootSnap.UI;

namespace RootSnap.Dialogs
{
    public partial class EstimateRootArea : Form
    {
        public EstimateRootArea()
        {
            InitializeComponent();
        }
    }
}
