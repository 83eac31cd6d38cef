using System;
using System.Drawing;
using System.Windows.Forms;

namespace RootSnap
{
    /// <summary>
    /// Shown while MainForm is in root alignment mode after Migrate Roots. It only tells the user
    /// how to align; the main window's key handler moves the roots and closes this window.
    /// </summary>
    public class AlignRootsDialog : Form
    {
        public AlignRootsDialog()
        {
            this.Text = "Align Roots";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.KeyPreview = true;
            this.Size = new Size(420, 140);

            Label lblInstructions = new Label();
            lblInstructions.Dock = DockStyle.Fill;
            lblInstructions.Padding = new Padding(10);
            lblInstructions.Text = "The roots of the previous session have been copied into this session.\n\n" +
                "Use the arrow keys to move them onto the roots in the image, then press Enter or Esc to fix their new positions.";
            this.Controls.Add(lblInstructions);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
