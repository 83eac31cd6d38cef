using System;
using System.Drawing;
using System.Windows.Forms;

namespace RootSnap
{
    /// <summary>
    /// The small window that shows the overall percent of the running background tasks. Program
    /// owns one instance and shows or hides it as tasks start and end.
    /// </summary>
    public class Progress : Form
    {
        private ProgressBar progressBar;
        private Label lblStatus;
        private float mStatus = 0f;

        public Progress()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.BackColor = Color.FromArgb(48, 48, 48);
            this.Size = new Size(400, 70);

            this.lblStatus = new Label();
            this.lblStatus.Dock = DockStyle.Top;
            this.lblStatus.Height = 30;
            this.lblStatus.ForeColor = Color.White;
            this.lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            this.lblStatus.Text = "Working...";

            this.progressBar = new ProgressBar();
            this.progressBar.Dock = DockStyle.Bottom;
            this.progressBar.Height = 30;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;

            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblStatus);
        }

        /// <summary>
        /// The overall percent complete, 0 to 100.
        /// </summary>
        public float Status
        {
            get { return mStatus; }
            set
            {
                mStatus = Math.Max(0f, Math.Min(100f, value));
                this.progressBar.Value = (int)mStatus;
                this.lblStatus.Text = "Working... " + ((int)mStatus) + "%";
            }
        }
    }
}
