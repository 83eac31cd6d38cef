using System;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Properties;
using RootSnap.Utilities;

namespace RootSnap.UI
{
    /// <summary>
    /// The splash window shown while the program starts, and the Help > About window. It shows
    /// the version and the licence state: the key when licensed, else the end of the trial.
    /// </summary>
    public class About : Form
    {
        private Label lblTitle;
        private Label lblVersion;
        private Label lblLicense;
        private Button btnClose;
        private Timer closeTimer;
        private bool mCloseWhenReady = false;

        public About()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.BackColor = Color.FromArgb(32, 32, 32);
            this.ForeColor = Color.White;
            this.Size = new Size(480, 240);

            lblTitle = new Label();
            lblTitle.Font = new Font("Segoe UI", 24F, FontStyle.Bold);
            lblTitle.Text = "RootSnap!";
            lblTitle.SetBounds(20, 20, 440, 50);

            lblVersion = new Label();
            lblVersion.Font = new Font("Segoe UI", 11F);
            lblVersion.Text = string.Format("Version {0}", AppUtil.AssemblyVersion);
            lblVersion.SetBounds(20, 80, 440, 25);

            lblLicense = new Label();
            lblLicense.Font = new Font("Segoe UI", 11F);
            lblLicense.Text = LicenseText();
            lblLicense.SetBounds(20, 110, 440, 50);

            btnClose = new Button();
            btnClose.Text = "OK";
            btnClose.ForeColor = Color.Black;
            btnClose.BackColor = SystemColors.Control;
            btnClose.SetBounds(360, 190, 100, 32);
            btnClose.Visible = false;
            btnClose.Click += delegate { Close(); };

            closeTimer = new Timer();
            closeTimer.Interval = 1500;
            closeTimer.Tick += delegate { closeTimer.Stop(); Close(); };

            this.Controls.AddRange(new Control[] { lblTitle, lblVersion, lblLicense, btnClose });
        }

        /// <summary>
        /// The licence key when the copy is licensed, otherwise when the trial ends.
        /// </summary>
        public static string LicenseText()
        {
            if (Settings.Default.Licensed)
            {
                return "Licensed, key " + Settings.Default.LicenseKey.ToString().ToUpper();
            }
            if (Settings.Default.ExpirationDate == DateTime.MinValue)
            {
                return "Unlicensed copy: " + Settings.Default.TrialPeriod + " day trial";
            }
            if (DateTime.Now < Settings.Default.ExpirationDate)
            {
                return "Unlicensed copy: trial ends " + Settings.Default.ExpirationDate.ToString("d");
            }
            return "Unlicensed copy: trial ended " + Settings.Default.ExpirationDate.ToString("d");
        }

        /// <summary>
        /// Set once the main window is ready and the copy may be used; the splash then closes
        /// itself after a moment. While it is not set the splash stays up.
        /// </summary>
        public bool CloseWhenReady
        {
            get { return mCloseWhenReady; }
            set
            {
                mCloseWhenReady = value;
                if (mCloseWhenReady)
                {
                    closeTimer.Start();
                }
                else
                {
                    closeTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Turns the splash into the Help > About window, closed by its OK button.
        /// </summary>
        public void SetupAboutMode()
        {
            this.TopMost = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "About RootSnap!";
            this.lblLicense.Text = LicenseText();
            this.btnClose.Visible = true;
            this.AcceptButton = btnClose;
        }
    }
}
