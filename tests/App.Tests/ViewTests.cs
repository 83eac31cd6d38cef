using System;
using System.Drawing;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class ViewTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        [Fact]
        public void ViewMenuAndToolbarTogglesSwitchTheirParts()
        {
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "view.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                Form.RootCanvas.Refresh();

                bool navigation = Form.RootCanvas.ShowNavWindow;
                TestHelpers.Click(Form, "mnuView_ShowNavigationBar_Click");
                Assert.NotEqual(navigation, Form.RootCanvas.ShowNavWindow);
                bool grid = Form.RootCanvas.ShowGrid;
                TestHelpers.Click(Form, "mnuView_ShowNavigationGrid_Click");
                Assert.NotEqual(grid, Form.RootCanvas.ShowGrid);
                bool snap = Form.RootCanvas.SnapToGrid;
                TestHelpers.Click(Form, "mnuView_SnapToGrid_Click");
                Assert.NotEqual(snap, Form.RootCanvas.SnapToGrid);

                TestHelpers.Click(Form.pnlToolbar, "btnShowHideRoots_Click");
                Assert.False(Form.pnlToolbar.toolbarModel.ShowRoots);
                TestHelpers.Click(Form.pnlToolbar, "btnShowHideRoots_Click");
                Assert.True(Form.pnlToolbar.toolbarModel.ShowRoots);

                TestHelpers.Click(Form, "showToolbarToolStripMenuItem_Click");
                Assert.False(Form.pnlToolbar.Visible);
                TestHelpers.Click(Form, "showToolbarToolStripMenuItem_Click");
                Assert.True(Form.pnlToolbar.Visible);
                TestHelpers.Click(Form, "mnuShowLargeIcons_Click");
                Assert.False(Form.pnlToolbar.toolbarModel.ShowSmallIcons);
                TestHelpers.Click(Form, "mnuShowLargeIcons_Click");
                TestHelpers.Click(Form, "mnuIconLabels_Click");
                Assert.False(Form.pnlToolbar.toolbarModel.ShowIconTitles);
                TestHelpers.Click(Form, "mnuIconLabels_Click");

                TestHelpers.Click(Form.pnlToolbar, "btnFullScreen_Click");
                Assert.Equal(FormBorderStyle.None, Form.FormBorderStyle);
                TestHelpers.Click(Form.pnlToolbar, "btnFullScreen_Click");
                Assert.Equal(FormBorderStyle.Sizable, Form.FormBorderStyle);

                // Esc brings a hidden menu bar back.
                Form.mnuMainMenu.Visible = false;
                TestHelpers.Call(Form, "MainForm_KeyDown", Form, new KeyEventArgs(Keys.Escape));
                Assert.True(Form.mnuMainMenu.Visible);

                // The ruler runs between press and drag; painting it must not fail.
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.Ruler);
                TestHelpers.Mouse("visibleCanvas_MouseDown", new PointF(40, 150));
                TestHelpers.Mouse("visibleCanvas_MouseMove", new PointF(136, 150));
                Assert.Equal(new Point(96, 0), new Point(((Point)TestHelpers.Field(Form, "RulerEnd")).X - ((Point)TestHelpers.Field(Form, "RulerStart")).X, 0));
                Form.RootCanvas.Refresh();
                TestHelpers.Mouse("visibleCanvas_MouseUp", new PointF(136, 150));
            });
        }
    }
}
