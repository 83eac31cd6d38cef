using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Drawing.Imaging;
using RootSnap.Utilities;

namespace RootSnap.Dialogs.Controls
{
    public partial class StatisticTile : UserControl
    {

        public StatisticTile()
        {
            InitializeComponent();
        }

        public void LoadStatistic(Data.Statistic aStat)
        {
            // A statistic without a title leaves the tile untouched, still showing the designer's
            // placeholder text.
            if (aStat.Title != null)
            {
                // error condition.
                if (aStat.Error != null)
                {
                    // The error label spans the value area (0 to 67) and is brought to the front
                    // over it.
                    lblError.BackColor = Color.White;
                    lblError.Text = aStat.Error;
                    lblError.Visible = true;
                    lblError.BringToFront();

                    lblValue.Visible = false;
                    lblUOM.Visible = false;
                    lblTitle.Text = aStat.Title;
                    // if there's an error don't graph.
                    lblUOM.Text = aStat.UOM;
                    lblUOM.ForeColor = Color.Black;
                    lblUOM.BackColor = Color.Transparent;
                }
                else
                {
                    lblTitle.Text = aStat.Title;
                    this.BackColor = Color.White;
                    lblValue.Text = aStat.Data.ToString(aStat.FormatMask);
                    FontUtil.ResizeFont(lblValue);
                    lblValue.TextAlign = ContentAlignment.MiddleCenter;
                    lblValue.Visible = true;
                    lblValue.BringToFront();
                    lblValue.SendToBack();
                    lblValue.BackColor = Color.Transparent;
                    // Value height 55 fits one line of the 32 pt value inside the border (Mono draws no
                    // text that does not fit); the unit at top 50 lies over its last pixels, leaving a gap
                    // above the title at 68.
                    lblValue.Height = 55;
                    lblUOM.Text = aStat.UOM;
                    lblUOM.Visible = true;
                    lblUOM.ForeColor = Color.Black;
                    lblUOM.BackColor = Color.Transparent;
                    lblUOM.Top = 50;
                    lblUOM.Height = 15;
                    lblUOM.SendToBack();
                    lblValue.SendToBack();

                }

            }

        }


    }

}
