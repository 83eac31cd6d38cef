/*
 * Checks the root, point, image and tube detail panels of the main form against roots drawn on
 * generated images, with lengths worked out at 96 dpi, and checks the window-alignment dialog
 * opened from the tube panel. Setup imports the images into consecutive windows and picks the
 * add-point tool; Image writes one image with an 8 pixel dark line at a chosen row. Align opens
 * the dialog and runs an action in it, while LowerHalfRepaintDifferences compares a whole repaint
 * with a partial one.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using RootSnap.UI.Controls;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class PanelTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        /// <summary>
        /// A new project with the images imported into consecutive windows and the add tool
        /// picked.
        /// </summary>
        private static void Setup(params string[] aImages)
        {
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(aImages);
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);
            });
        }

        private static string Image(string aName, int aLineY)
        {
            return TestHelpers.MakeRootImage(TestHelpers.TempFolder(), aName, aLineY, 8);
        }

        [Fact]
        public void RootPanelShowsStatisticsAliasAndStatusOfCurrentRoot()
        {
            Setup(Image("root.png", 150));
            ProgramFixture.Ui(() =>
            {
                // 120 + 150 pixels at 96 dpi are 71.44 mm; only the last segment slopes.
                TestHelpers.Drag(new PointF(40, 150), new PointF(160, 150), new PointF(280, 60));
                Root root = Form.CurrentRoot;
                Form.SetRootPanelVisibility(true);
                Form.pnlRootDetails.UpdatePanel();
                // The sloped segment from (160, 150) to (280, 60) runs 120 across and 90 up, a
                // length of 150; the total is shown in cm, as 7.144.
                Statistic length = Form.pnlRootDetails.Statistics.First(s => s.Title == "Root Length");
                Assert.Equal("cm", length.UOM);
                Assert.Equal(7.144, length.Data, 2);
                Assert.Equal(0, Form.pnlRootDetails.Statistics.First(s => s.Title == "Start Tip Angle").Data, 1);
                // The end tip angle is atan(90 / 120) = 36.87 degrees, while the flat first
                // segment gives a start angle of 0.
                Assert.Equal(36.87, Form.pnlRootDetails.Statistics.First(s => s.Title == "End Tip Angle").Data, 1);

                // Setting these controls writes straight through to the root and marks the project
                // changed.
                Form.pnlRootDetails.txtAlias.Text = "first root";
                Form.pnlRootDetails.cboStatus.Text = "Dead";
                Assert.Equal("first root", root.Alias);
                Assert.Equal("Dead", root.Status);
                Assert.True(AppEnvironment.CurrentProject.ChangedSinceLastSave);
                Form.SetRootPanelVisibility(false);
            });
        }

        [Fact]
        public void PointPanelShowsAndLocksCurrentPoint()
        {
            Setup(Image("point.png", 150));
            ProgramFixture.Ui(() =>
            {
                TestHelpers.Drag(new PointF(40, 150), new PointF(160, 150));
                Root root = Form.CurrentRoot;
                // A PointData at the root's end point supplies the diameter that the panel shows.
                PointData data = new PointData();
                data.Location = new PointF(160, 150);
                data.Diameter = 9.6f;
                root.PointData.Add(data);

                Form.SetPointPanelVisibility(true);
                Form.CurrentPoint = new PointF(160, 150);
                Form.pnlPointDetails.UpdatePanel();
                Assert.Equal("160, 150 px", Form.pnlPointDetails.lblLocation.Text);
                // 9.6 / 96 x 25.4 = 2.54 mm.
                Assert.Equal("9.6 px (2.54 mm)", Form.pnlPointDetails.lblDiameter.Text);
                Assert.Same(data, Form.pnlPointDetails.SampleData);

                // Ticking Locked sets the flag on that same PointData.
                Form.pnlPointDetails.chkLocked.Checked = true;
                Assert.True(data.Locked);
                Form.SetPointPanelVisibility(false);
            });
        }

        [Fact]
        public void ImagePanelTotalsAllRootsOfScan()
        {
            Setup(Image("totals.png", 150));
            ProgramFixture.Ui(() =>
            {
                TestHelpers.Drag(new PointF(40, 150), new PointF(160, 150), new PointF(280, 150));
                // This adds a second root, so the panel counts two roots and sums 240 + 120 pixels
                // of length.
                TestHelpers.Drag(new PointF(40, 50), new PointF(160, 50));
                Form.SetImagePanelVisibility(true);
                Form.pnlImageDetails.UpdatePanel();
                Assert.Equal(2, Form.pnlImageDetails.Statistics.First(s => s.Title == "Roots").Data);
                // 360 pixels at 96 dpi are 95.25 mm.
                Assert.Equal(9.525, Form.pnlImageDetails.Statistics.First(s => s.Title == "Total Root Length").Data, 2);
                Form.SetImagePanelVisibility(false);
            });
        }

        [Fact]
        public void TubePanelSwitchesWindowsAndAlignsWindow()
        {
            // top.png goes to window 0 with its line at row 150, and bottom.png to window 1 with
            // its line at row 100; the second import is current.
            Setup(Image("top.png", 150), Image("bottom.png", 100));
            ProgramFixture.Ui(() =>
            {
                Project project = AppEnvironment.CurrentProject;
                Assert.Equal(1, project.CurrentScan.WindowNumber);
                TestHelpers.Drag(new PointF(40, 100), new PointF(160, 100));

                ScanImageListBox windows = Form.pnlTubeDetails.lstWindows;
                Assert.Equal(2, windows.Items.Count);
                windows.SelectedIndex = 0;
                // The selection handler is called directly after each change of index.
                TestHelpers.Call(Form.pnlTubeDetails, "lstWindows_SelectedIndexChanged", windows, EventArgs.Empty);
                Assert.Equal(0, project.CurrentScan.WindowNumber);
                Assert.Empty(Form.Roots);
                // Window 0 shows the top image, whose dark line runs along row 150.
                Assert.True(((Bitmap)Form.RootCanvas.BackgroundImage).GetPixel(200, 150).R < 100);

                windows.SelectedIndex = 1;
                TestHelpers.Call(Form.pnlTubeDetails, "lstWindows_SelectedIndexChanged", windows, EventArgs.Empty);
                Assert.Equal(1, project.CurrentScan.WindowNumber);
                Assert.Single(Form.Roots);

                // Align the lower window: three steps of ten pixels up, then Apply. A typed
                // character moves nothing, and a repaint of the lower half draws as a whole one.
                Exception typed = null;
                int repaintDifferences = -1;
                Point start = Align(alignment =>
                {
                    // An exception from the key handler is kept and asserted null later, rather
                    // than escaping inside the dialog callback.
                    try { TestHelpers.Call(alignment, "ImageAlignment_KeyPress", alignment, new KeyPressEventArgs('a')); }
                    catch (Exception ex) { typed = ex; }
                    repaintDifferences = LowerHalfRepaintDifferences(alignment);
                    for (int i = 0; i < 3; i++)
                    {
                        // Ctrl+Up moves the lower image ten pixels up, so three presses give an
                        // offset of (0, 30).
                        alignment.HandleKeyDown(alignment, new KeyEventArgs(Keys.Up | Keys.Control));
                    }
                    alignment.btnApply.PerformClick();
                });
                Assert.Equal(Point.Empty, start);
                Assert.Null(typed);
                Assert.Equal(0, repaintDifferences);

                Scan aligned = project.CurrentScan;
                Assert.Equal(1, aligned.WindowNumber);
                // 30 / 96 x 25.4 = 7.94 mm are cropped from the top, and the 300 pixel image keeps
                // 270 rows.
                Assert.Equal(7.94, aligned.CroppedArea.Top, 2);
                Assert.Equal(270, aligned.AdjustedImage.Height);

                // Opened again, the dialog starts from the saved alignment, which Apply and Cancel keep.
                Assert.Equal(new Point(0, 30), Align(alignment => alignment.btnApply.PerformClick()));
                // Cancel after a second Apply must leave the crop at 7.94 mm and 270 rows.
                Align(alignment => alignment.btnCancel.PerformClick());
                Assert.Equal(7.94, project.CurrentScan.CroppedArea.Top, 2);
                Assert.Equal(270, project.CurrentScan.AdjustedImage.Height);
            });
        }

        /// <summary>
        /// How many sampled pixels of the lower half differ between a whole repaint of aControl
        /// and a repaint of that half alone.
        /// </summary>
        public static int LowerHalfRepaintDifferences(Control aControl)
        {
            // The lower half starts at Height / 2 and takes the rest, so an odd height puts the
            // extra row in it.
            Rectangle lower = new Rectangle(0, aControl.Height / 2, aControl.Width, aControl.Height - aControl.Height / 2);
            using (Bitmap whole = new Bitmap(aControl.Width, aControl.Height))
            using (Bitmap half = new Bitmap(aControl.Width, aControl.Height))
            {
                // OnPaint is called by reflection, once with the whole client area as clip
                // rectangle and once with the lower half; the Graphics itself is not clipped, so
                // any difference comes from how the control uses that rectangle.
                using (Graphics g = Graphics.FromImage(whole)) TestHelpers.Call(aControl, "OnPaint", new PaintEventArgs(g, aControl.ClientRectangle));
                using (Graphics g = Graphics.FromImage(half)) TestHelpers.Call(aControl, "OnPaint", new PaintEventArgs(g, lower));
                int count = 0;
                // Only every seventh pixel in each direction of the lower half is compared.
                for (int x = 0; x < lower.Width; x += 7)
                    for (int y = lower.Top; y < lower.Bottom; y += 7)
                        if (whole.GetPixel(x, y) != half.GetPixel(x, y)) count++;
                return count;
            }
        }

        /// <summary>
        /// Opens Align Window... from the tube panel, runs aInDialog in the dialog and returns the
        /// lower image's offset that the dialog started from.
        /// </summary>
        private static Point Align(Action<WindowAlignment> aInDialog)
        {
            Point start = Point.Empty;
            TestHelpers.WhenShown(() =>
            {
                // The dialog is found by its title among the visible open forms, and the callback
                // returns false until that form is shown.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Window Alignment" && f.Visible);
                if (dialog == null) return false;
                WindowAlignment alignment = dialog.Controls.OfType<WindowAlignment>().Single();
                // The offset is read before the action runs, so it is the value the dialog opened
                // with.
                start = alignment.bottomOffset;
                aInDialog(alignment);
                return true;
            });
            // The callback is registered before this click opens the dialog.
            Form.pnlTubeDetails.btnAlignWindow.PerformClick();
            return start;
        }
    }
}
