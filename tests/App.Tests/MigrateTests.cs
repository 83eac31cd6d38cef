/*
 * Checks that Migrate Roots copies the roots drawn on one scan into the next one and enters
 * point-alignment mode, in which arrow keys shift the copies and Enter fixes them. The second
 * image's line lies 3 pixels lower, at row 153, so three Down steps and one Right step move (40,
 * 150) to (41, 153).
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class MigrateTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        [Fact]
        public void MigrateCopiesPreviousSessionRootsAndArrowsAlignThem()
        {
            string folder = TestHelpers.TempFolder();
            string first = TestHelpers.MakeRootImage(folder, "EXP_T001_L001_20.06.08_045021PM_001_BMS.png", 150, 8);
            string second = TestHelpers.MakeRootImage(folder, "EXP_T001_L001_27.06.08_045021PM_002_BMS.png", 153, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(first, second);
                Project project = AppEnvironment.CurrentProject;
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);

                // Loads the first scan and refreshes the canvas image before drawing on it.
                project.LoadScan(0, 0, 0);
                Form.UpdateSessionImage(true);
                TestHelpers.Drag(new PointF(40, 150), new PointF(160, 150));
                Scan earlier = project.CurrentScan;

                project.LoadScan(0, 0, 1);
                Form.UpdateSessionImage(true);
                Assert.Empty(Form.Roots);
                // The Edit menu's opening handler runs first, as it does on a real click, before
                // Migrate.
                TestHelpers.Click(Form, "tsEdit_DropDownOpening");
                TestHelpers.Click(Form, "mnuMigrateRoots_Click");
                Assert.True(Form.pointAlignmentMode);
                Assert.True(((Form)TestHelpers.Field(Form, "AlignRootsDialog")).Visible);

                // Three steps down and one to the right, then Enter fixes them.
                foreach (Keys key in new[] { Keys.Down, Keys.Down, Keys.Down, Keys.Right, Keys.Return })
                {
                    // Keys go through the form's KeyDown handler, which moves the copied points
                    // while alignment mode is on.
                    TestHelpers.Call(Form, "MainForm_KeyDown", Form, new KeyEventArgs(key));
                }
                Assert.False(Form.pointAlignmentMode);
                Assert.False(((Form)TestHelpers.Field(Form, "AlignRootsDialog")).Visible);
                // Enter folds the offset into the points themselves, leaving RootsOffset empty.
                Assert.Equal(PointF.Empty, project.CurrentScan.RootsOffset);
                Assert.Equal(new[] { new PointF(41, 153), new PointF(161, 153) }, Form.Roots.Single().Points);
                // The earlier scan's root keeps its points, so the migration copied them rather
                // than sharing them.
                Assert.Equal(new[] { new PointF(40, 150), new PointF(160, 150) }, earlier.Roots.Single().Points);
            });
        }
    }
}
