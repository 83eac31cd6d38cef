/*
 * Picks the tube, session and window to view, and aligns a window against the one above it. The
 * tube and session boxes show zero-based numbers plus one. Changing either box, or choosing a
 * thumbnail, calls ShowScan, which loads the scan, redraws the main image and runs UpdatePanel to
 * bring the boxes and list back in line with the loaded scan. An updating flag makes those
 * refreshes silent, so they don't start another load. Align Window opens a modal WindowAlignment
 * dialog; ApplyAlignment then writes either its result or the saved crop and offset back to the
 * scan and reloads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.UI.Controls;

namespace RootSnap.Panels
{
    /// <summary>
    /// Tube Details: the windows of the current tube and session as thumbnails, the tube and
    /// session to show, and the alignment of a window against the one above it.
    /// </summary>
    public class TubePanel : DetailsPanel
    {
        public NumericUpDown nudTube;
        public NumericUpDown nudSession;
        public Button btnAlignWindow;
        public ScanImageListBox lstWindows;
        /// <summary>
        /// True while the boxes or the window list are filled in code, so their change handlers do
        /// nothing.
        /// </summary>
        private bool updating = false;

        public TubePanel() : base("Tube", 250)
        {
            Panel pnlTop = new Panel();
            pnlTop.Dock = DockStyle.Top;
            // Holds rows at y 6 and 36 and the button, which ends at 64 + 28 = 92.
            pnlTop.Height = 96;

            Label lblTube = new Label();
            lblTube.Text = "Tube";
            lblTube.SetBounds(8, 10, 70, 20);
            nudTube = new NumericUpDown();
            nudTube.SetBounds(80, 6, 80, 24);
            // Both boxes show 1-based numbers; the handlers subtract one before loading.
            nudTube.Minimum = 1;
            nudTube.Maximum = 9999;

            Label lblSession = new Label();
            lblSession.Text = "Session";
            lblSession.SetBounds(8, 40, 70, 20);
            nudSession = new NumericUpDown();
            nudSession.SetBounds(80, 36, 80, 24);
            nudSession.Minimum = 1;
            nudSession.Maximum = 9999;

            btnAlignWindow = new Button();
            btnAlignWindow.Text = "Align Window...";
            btnAlignWindow.ForeColor = Color.Black;
            btnAlignWindow.BackColor = SystemColors.Control;
            btnAlignWindow.SetBounds(8, 64, 150, 28);

            pnlTop.Controls.AddRange(new Control[] { lblTube, nudTube, lblSession, nudSession, btnAlignWindow });

            lstWindows = new ScanImageListBox();
            lstWindows.Dock = DockStyle.Fill;
            lstWindows.BackColor = Color.FromArgb(32, 32, 32);

            // Docking follows reverse z-order, so adding the Fill list before the Top panel lets
            // the panel take its strip first and the list take the rest.
            pnlContent.Controls.Add(lstWindows);
            pnlContent.Controls.Add(pnlTop);

            // A new tube keeps the current window number. A new session keeps the current tube,
            // whose TubeNumber is already zero-based and needs no subtraction.
            nudTube.ValueChanged += delegate { if (!updating) ShowScan((int)nudTube.Value - 1, AppEnvironment.CurrentProject.CurrentScan.WindowNumber, (int)nudSession.Value - 1); };
            nudSession.ValueChanged += delegate { if (!updating) ShowScan(AppEnvironment.CurrentProject.CurrentTube.TubeNumber, AppEnvironment.CurrentProject.CurrentScan.WindowNumber, (int)nudSession.Value - 1); };
            lstWindows.SelectedIndexChanged += lstWindows_SelectedIndexChanged;
            btnAlignWindow.Click += btnAlignWindow_Click;
        }

        /// <summary>
        /// Expands the panel as soon as its handle exists, so it starts open.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ExpandPanel();
        }

        public override void UpdatePanel()
        {
            Project project = AppEnvironment.CurrentProject;
            if (project == null || project.CurrentTube == null || project.CurrentScan == null) return;
            updating = true;
            nudTube.Value = project.CurrentTube.TubeNumber + 1;
            // A negative scan number is raised to 0 and shown as 1. Without this, the value would
            // fall below the box's Minimum of 1, which NumericUpDown rejects with an exception.
            nudSession.Value = Math.Max(0, project.CurrentScan.ScanNumber) + 1;
            updating = false;
            UpdateWindows(true);
        }

        /// <summary>
        /// Rebuilds the window list of the current tube and session and selects the current
        /// window in it.
        /// </summary>
        public void UpdateWindows(bool aKeepSelection)
        {
            Project project = AppEnvironment.CurrentProject;
            if (project == null || project.CurrentTube == null || project.CurrentScan == null) return;
            updating = true;
            try
            {
                lstWindows.UpdateSessions(aKeepSelection, true);
                // Position of the current window among the tube's windows for this session, or -1
                // if it is not there.
                int index = Array.IndexOf(project.CurrentTube.GetWindows(project.CurrentScan.ScanNumber), project.CurrentScan.WindowNumber);
                // -1 clears the selection; an index past the end of the list is skipped.
                if (index < lstWindows.Items.Count)
                {
                    lstWindows.SelectedIndex = index;
                }
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// Loads the scan of the given tube, window and session and shows it with its roots.
        /// </summary>
        public void ShowScan(int aTube, int aWindow, int aSession)
        {
            Project project = AppEnvironment.CurrentProject;
            // A negative window number is loaded as window 0.
            project.LoadScan(aTube, Math.Max(0, aWindow), aSession);
            Program.MainForm.UpdateSessionImage(true);
            UpdatePanel();
        }

        private void lstWindows_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updating || lstWindows.SelectedIndex < 0) return;
            Project project = AppEnvironment.CurrentProject;
            int[] windows = project.CurrentTube.GetWindows(project.CurrentScan.ScanNumber);
            // Thumbnails past the end of the window array are ignored.
            if (lstWindows.SelectedIndex >= windows.Length) return;
            int window = windows[lstWindows.SelectedIndex];
            // Reloads only when a different window was chosen.
            if (window != project.CurrentScan.WindowNumber)
            {
                ShowScan(project.CurrentTube.TubeNumber, window, project.CurrentScan.ScanNumber);
            }
        }

        private void btnAlignWindow_Click(object sender, EventArgs e)
        {
            Project project = AppEnvironment.CurrentProject;
            Scan topScan = project.GetPreviousWindowsSession();
            if (topScan == null || !Scan.HasImage(topScan, project.Filename) || !Scan.HasImage(project.CurrentScan, project.Filename))
            {
                MessageBox.Show("Window alignment needs an image in this window and in the window above it.", "RootSnap!");
                return;
            }

            using (Form dialog = new Form())
            {
                WindowAlignment alignment = new WindowAlignment();
                alignment.Dock = DockStyle.Fill;
                dialog.Text = "Window Alignment";
                dialog.Size = new Size(1100, 760);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.Controls.Add(alignment);
                // Setting DialogResult on a modal form closes it, and ShowDialog returns that
                // value.
                alignment.btnApply.Click += delegate { dialog.DialogResult = DialogResult.OK; };
                alignment.btnCancel.Click += delegate { dialog.DialogResult = DialogResult.Cancel; };

                Scan bottomScan = project.CurrentScan;
                // The current crop and offset are saved before the cache is dropped and the dialog
                // edits the scan, so Cancel can restore them.
                CropData oldCrop = bottomScan.CroppedArea;
                PointF oldOffset = bottomScan.ImageOffset;
                project.DeleteScanCache(bottomScan, false);
                alignment.Setup(topScan, bottomScan);

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ApplyAlignment(bottomScan, alignment.CropArea, alignment.ImageOffset);
                }
                else
                {
                    // Cancel goes through the same path as Apply, so the cache is rebuilt and the
                    // project is marked changed in either case.
                    ApplyAlignment(bottomScan, oldCrop, oldOffset);
                }
            }
        }

        /// <summary>
        /// Writes the crop and offset to the scan, rebuilds its image and shows it again.
        /// </summary>
        public void ApplyAlignment(Scan aScan, CropData aCrop, PointF aOffset)
        {
            Project project = AppEnvironment.CurrentProject;
            aScan.CroppedArea = aCrop;
            aScan.ImageOffset = aOffset;
            // The cache is dropped after the new crop and offset are written, so the reload below
            // builds the image from them.
            project.DeleteScanCache(aScan, false);
            project.ChangedSinceLastSave = true;
            // Reloads the current tube at the scan's own window and session.
            project.LoadScan(project.CurrentTube.TubeNumber, aScan.WindowNumber, aScan.ScanNumber);
            Program.MainForm.UpdateSessionImage(true);
            UpdatePanel();
        }
    }
}
