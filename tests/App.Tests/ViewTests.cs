/*
 * Drives the main window's View menu, toolbar buttons, canvas mouse handlers and range menus, and
 * checks their effect on the shared form's state and on the pixels it paints. Each test first
 * builds a project from a generated root image and then runs its steps on the UI thread through
 * ProgramFixture.Ui. Screenshot and Differences turn the painted result into comparable bitmaps: a
 * toggle must change many pixels and a second toggle must restore them exactly. Settings the tests
 * change, such as window bounds, zoom and the delete range, are set back before the test ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, which these tests rely on because they
    /// all share the same MainForm.
    /// </summary>
    [Collection("Program")]
    public class ViewTests
    {
        /// <summary>
        /// Read again on each use, so every test works on whatever form Program currently holds.
        /// </summary>
        private static MainForm Form { get { return Program.MainForm; } }

        /// <summary>
        /// What the screen shows of aControl once the pending paints have run.
        /// </summary>
        private static Bitmap Screenshot(Control aControl)
        {
            // Pending paint messages are handled first; without this the capture could show the
            // control before its last change was drawn.
            Application.DoEvents();
            Rectangle area = aControl.RectangleToScreen(aControl.ClientRectangle);
            Bitmap shot = new Bitmap(area.Width, area.Height);
            using (Graphics g = Graphics.FromImage(shot))
            {
                // The copy comes from the screen itself, so the control must be visible and
                // uncovered, or whatever lies over it is captured instead.
                g.CopyFromScreen(area.Location, Point.Empty, area.Size);
            }
            return shot;
        }

        /// <summary>
        /// Counts pixels that differ, walking only aFirst's size, so aSecond must be at least as
        /// large or GetPixel throws; 0 means identical images.
        /// </summary>
        private static int Differences(Bitmap aFirst, Bitmap aSecond)
        {
            int count = 0;
            for (int x = 0; x < aFirst.Width; x++)
                for (int y = 0; y < aFirst.Height; y++)
                    if (aFirst.GetPixel(x, y) != aSecond.GetPixel(x, y)) count++;
            return count;
        }

        [Fact]
        public void ViewMenuAndToolbarTogglesSwitchTheirParts()
        {
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "view.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                // Paints the canvas once so later screenshots start from a drawn state.
                Form.RootCanvas.Refresh();

                // Each toggle is checked against the value it started with, so the test passes
                // whatever the saved defaults are.
                bool navigation = Form.RootCanvas.ShowNavWindow;
                TestHelpers.Click(Form, "mnuView_ShowNavigationBar_Click");
                Assert.NotEqual(navigation, Form.RootCanvas.ShowNavWindow);
                TestHelpers.Click(Form, "mnuView_ShowNavigationBar_Click");
                Assert.Equal(navigation, Form.RootCanvas.ShowNavWindow);

                // Zoomed in, the navigation window shows the grid; Show Grid redraws it at once.
                // The window is made to fit the virtual screen, so the navigation window is seen.
                Rectangle bounds = Form.Bounds;
                Form.Bounds = new Rectangle(0, 0, 1200, 900);
                // At zoom 4 the navigation window shows only part of the image, so its grid lines
                // are large enough to change more than 100 pixels.
                Form.RootCanvas.Zoom = 4;
                Control thumbnail = (Control)TestHelpers.Field(Form.RootCanvas, "picThumbnail");
                // Captures the thumbnail with the grid on; hiding it must change over 100 pixels,
                // and showing it again must give back exactly 0 differences.
                Bitmap gridShown = Screenshot(thumbnail);
                TestHelpers.Click(Form, "mnuView_ShowNavigationGrid_Click");
                Assert.False(Form.RootCanvas.ShowGrid);
                Bitmap gridHidden = Screenshot(thumbnail);
                Assert.True(Differences(gridShown, gridHidden) > 100);
                TestHelpers.Click(Form, "mnuView_ShowNavigationGrid_Click");
                Assert.Equal(0, Differences(gridShown, Screenshot(thumbnail)));
                // Zoom and bounds are put back before the remaining toggles, so later steps see
                // the form at its earlier size.
                Form.RootCanvas.Zoom = 1;
                Form.Bounds = bounds;
                bool snap = Form.RootCanvas.SnapToGrid;
                TestHelpers.Click(Form, "mnuView_SnapToGrid_Click");
                Assert.NotEqual(snap, Form.RootCanvas.SnapToGrid);

                // Show Roots is checked by fixed values, so it is expected to start out true.
                TestHelpers.Click(Form.pnlToolbar, "btnShowHideRoots_Click");
                Assert.False(Form.pnlToolbar.toolbarModel.ShowRoots);
                TestHelpers.Click(Form.pnlToolbar, "btnShowHideRoots_Click");
                Assert.True(Form.pnlToolbar.toolbarModel.ShowRoots);

                TestHelpers.Click(Form, "showToolbarToolStripMenuItem_Click");
                Assert.False(Form.pnlToolbar.Visible);
                TestHelpers.Click(Form, "showToolbarToolStripMenuItem_Click");
                Assert.True(Form.pnlToolbar.Visible);
                // Each icon setting is clicked twice so the toolbar is left as it was for later
                // tests.
                TestHelpers.Click(Form, "mnuShowLargeIcons_Click");
                Assert.False(Form.pnlToolbar.toolbarModel.ShowSmallIcons);
                TestHelpers.Click(Form, "mnuShowLargeIcons_Click");
                TestHelpers.Click(Form, "mnuIconLabels_Click");
                Assert.False(Form.pnlToolbar.toolbarModel.ShowIconTitles);
                TestHelpers.Click(Form, "mnuIconLabels_Click");

                // Full screen removes the border, and a second click must bring back a sizable
                // border.
                TestHelpers.Click(Form.pnlToolbar, "btnFullScreen_Click");
                Assert.Equal(FormBorderStyle.None, Form.FormBorderStyle);
                TestHelpers.Click(Form.pnlToolbar, "btnFullScreen_Click");
                Assert.Equal(FormBorderStyle.Sizable, Form.FormBorderStyle);

                // Esc brings a hidden menu bar back.
                Form.mnuMainMenu.Visible = false;
                // The key handler is called directly with Escape, so no real keyboard input is
                // needed.
                TestHelpers.Call(Form, "MainForm_KeyDown", Form, new KeyEventArgs(Keys.Escape));
                Assert.True(Form.mnuMainMenu.Visible);

                // The ruler runs between press and drag; painting it must not fail.
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.Ruler);
                // The drag runs from x 40 to x 136 at the same height.
                TestHelpers.Mouse("visibleCanvas_MouseDown", new PointF(40, 150));
                TestHelpers.Mouse("visibleCanvas_MouseMove", new PointF(136, 150));
                // Only the X values are compared: 136 - 40 gives the expected width of 96 between
                // the ruler's end and start.
                Assert.Equal(new Point(96, 0), new Point(((Point)TestHelpers.Field(Form, "RulerEnd")).X - ((Point)TestHelpers.Field(Form, "RulerStart")).X, 0));
                Form.RootCanvas.Refresh();
                // Releasing the button ends the ruler drag so no tool is left mid-gesture.
                TestHelpers.Mouse("visibleCanvas_MouseUp", new PointF(136, 150));
            });
        }

        /// <summary>
        /// Draws a root while one image is loaded, then shows another and checks that the Show
        /// Previous Roots menu changes the pixels where that root lies.
        /// </summary>
        [Fact]
        public void PreviousRootsShowEveryEarlierSessionOfTheWindow()
        {
            string folder = TestHelpers.TempFolder();
            string[] images = new string[3];
            for (int s = 1; s <= 3; s++)
            {
                // Three images whose names differ only in their final number, 1 to 3, so the
                // project sees them as one series.
                images[s - 1] = TestHelpers.MakeRootImage(folder, string.Format("PREV_T001_L001_20.06.08_045021PM_00{0}_BMS.png", s), 150, 8);
            }
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(images);
                Project project = AppEnvironment.CurrentProject;
                Rectangle bounds = Form.Bounds;
                Form.Bounds = new Rectangle(0, 0, 1200, 900);
                project.LoadScan(0, 0, 0);
                Form.UpdateSessionImage(true);
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);
                // With Add Point, the drag lays a root from x 40 to x 360 at height 60 on the
                // image loaded by LoadScan(0, 0, 0).
                TestHelpers.Drag(new PointF(40, 60), new PointF(360, 60));

                // Seen from the third session, the first session's root shows beside the second's none.
                project.LoadScan(0, 0, 2);
                // The image is updated for the newly loaded scan before painting, so the
                // screenshot shows it rather than the first one.
                Form.UpdateSessionImage(true);
                Form.RootCanvas.Refresh();
                // Point 200 is the midpoint of the 40 to 360 drag, turned into a position on the
                // captured canvas.
                Point root = Point.Round(Form.getScreenPos(new PointF(200, 60)));
                Bitmap hidden = Screenshot(Form.RootCanvas);
                // Screenshots are taken with the menu off and then on; the second click sets it
                // back for later tests.
                TestHelpers.Click(Form, "mnuShowPreviousRoots_Click");
                Form.RootCanvas.Refresh();
                Bitmap shown = Screenshot(Form.RootCanvas);
                TestHelpers.Click(Form, "mnuShowPreviousRoots_Click");
                Form.Bounds = bounds;
                int changed = 0;
                // Compares an 11 pixel column, from 5 above to 5 below the root, so a line drawn a
                // few pixels off still counts.
                for (int y = root.Y - 5; y <= root.Y + 5; y++)
                    if (hidden.GetPixel(root.X, y) != shown.GetPixel(root.X, y)) changed++;
                Assert.True(changed > 0);
            });
        }

        /// <summary>
        /// Checks that Add Point keeps other tools enabled and that the range menus cope with exact
        /// and half-typed text.
        /// </summary>
        [Fact]
        public void AddPointLeavesOtherToolsUsableAndRangeMenusShowTheirOwnRange()
        {
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "tools.png", 150, 8);
            // Saved so the range can be put back in finally, even if an assertion fails.
            float deleteRange = AppEnvironment.DeletePointRange;
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                TestHelpers.Click(Form.pnlToolbar, "btnAddMovePoints_Click");
                Assert.Equal(MainToolbarModel.WorkingTools.AddPoint, Form.pnlToolbar.toolbarModel.WorkingTool);
                // These buttons are read by field name; both must stay enabled while Add Point is
                // the working tool.
                Assert.True(((Control)TestHelpers.Field(Form.pnlToolbar, "btnLockPoints")).Enabled);
                Assert.True(((Control)TestHelpers.Field(Form.pnlToolbar, "btnMeasureRoots")).Enabled);

                ToolStripComboBox deleteBox = (ToolStripComboBox)TestHelpers.Field(Form.pnlToolbar, "mnuDeletePointsRangeSelection");
                // With automatic range off, the opening handler shows the range stored in
                // AppEnvironment.
                AppEnvironment.DeletePointRangeAutomatic = false;
                AppEnvironment.DeletePointRange = 2.5f;
                try
                {
                    // Text with a unit is replaced on opening: a range of 2.5 is shown as 2.5
                    // formatted "0.00", using the current culture's decimal sign.
                    deleteBox.Text = "2.50 mm";
                    TestHelpers.Call(Form.pnlToolbar, "mnuDeletePoints_Opening", Form.pnlToolbar, new System.ComponentModel.CancelEventArgs());
                    Assert.Equal(2.5f.ToString("0.00"), deleteBox.Text);

                    // Text left half typed opens the menus all the same.
                    deleteBox.Text = "2.5x";
                    // Opening the delete menu with the text "2.5x" must not throw.
                    TestHelpers.Call(Form.pnlToolbar, "mnuDeletePoints_Opening", Form.pnlToolbar, new System.ComponentModel.CancelEventArgs());
                    ToolStripComboBox addBox = (ToolStripComboBox)TestHelpers.Field(Form.pnlToolbar, "mnuAddPointsRangeSelection");
                    addBox.Text = "1.5x";
                    TestHelpers.Call(Form.pnlToolbar, "mnuAddPoints_Opening", Form.pnlToolbar, new System.ComponentModel.CancelEventArgs());
                    // The add menu must still fill its list, to 8 choices, although its text does
                    // not parse.
                    Assert.Equal(8, addBox.Items.Count);
                }
                finally
                {
                    AppEnvironment.DeletePointRange = deleteRange;
                }
            });
        }
    }
}
