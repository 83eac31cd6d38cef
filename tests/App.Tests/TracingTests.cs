/*
 * Drives tracing on the one running program, shared by the "Program" collection. Setup starts each
 * test from File > New with a fresh 400 by 300 image and picks a tool. Trace and MovePoint send
 * mouse events through the canvas handlers on the UI thread. Describe turns the root tree into
 * text, so results can be compared as strings. UndoRedo wraps an action and checks that Edit >
 * Undo and Edit > Redo restore the text from before and after it. AppEnvironment.SplitRoots is
 * static, so the tests that set it reset it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Tracing by mouse on an imported image, each action undone and redone through Edit > Undo
    /// and Edit > Redo.
    /// </summary>
    [Collection("Program")]
    public class TracingTests
    {
        /// <summary>
        /// The getter reads Program.MainForm on each use, so a test always reaches the window that
        /// is open now.
        /// </summary>
        private static MainForm Form { get { return Program.MainForm; } }

        /// <summary>
        /// A new project with one imported image and the given tool picked.
        /// </summary>
        private static void Setup(MainToolbarModel.WorkingTools aTool)
        {
            // Each call uses a new temporary folder, so image paths from earlier tests never
            // clash.
            string folder = TestHelpers.TempFolder();
            // The dark line is 8 pixels wide and centred on y 150, filling rows 146 to 153, which
            // is why traces run along y 150.
            string image = TestHelpers.MakeRootImage(folder, "tube.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                TestHelpers.UseTool(aTool);
                Form.RootCanvas.Refresh();
            });
        }

        /// <summary>
        /// The roots as text: structure, points, locks and diameters.
        /// </summary>
        public static string Describe(List<Root> aRoots)
        {
            StringBuilder text = new StringBuilder();
            // Roots are ordered by the X of their first point, with an empty root counted as 0, so
            // the text does not depend on list order. In the moved case the root at 40 comes
            // before the one starting at 345.
            foreach (Root r in aRoots.OrderBy(x => x.Points.Count > 0 ? x.Points[0].X : 0))
            {
                text.Append("[");
                foreach (PointF p in r.Points)
                {
                    // When no point data is found, the point gets neither a lock nor a diameter
                    // mark.
                    PointData data = PointData.FindPointData(p, r.PointData);
                    // Coordinates keep at most one decimal. A locked point adds " L" and a
                    // positive diameter adds " d" with up to two decimals, so a locked point at
                    // 160,150 prints as "(160,150 L)".
                    text.AppendFormat("({0:0.#},{1:0.#}{2}{3})", p.X, p.Y, data != null && data.Locked ? " L" : "", data != null && data.Diameter > 0 ? " d" + data.Diameter.ToString("0.##") : "");
                }
                // Sub roots are written inside their parent's brackets, so the tree structure is
                // part of the compared text.
                text.Append(Describe(r.Roots));
                text.Append("]");
            }
            return text.ToString();
        }

        /// <summary>
        /// Runs aAction, then checks that Undo brings back the roots as before it and Redo as
        /// after it.
        /// </summary>
        private static string UndoRedo(Action aAction)
        {
            // The action is not wrapped in a UI call, because actions make their own UI calls;
            // MovePoint needs to sleep between them.
            string before = ProgramFixture.Ui(() => Describe(Form.Roots));
            aAction();
            return ProgramFixture.Ui(() =>
            {
                string after = Describe(Form.Roots);
                // The action must change the roots, or the undo and redo checks would pass without
                // testing anything.
                Assert.NotEqual(before, after);
                Assert.True(Form.pnlToolbar.toolbarModel.UndoEnabled);
                TestHelpers.Click(Form, "undoToolStripMenuItem_Click");
                Assert.Equal(before, Describe(Form.Roots));
                Assert.True(Form.pnlToolbar.toolbarModel.RedoEnabled);
                TestHelpers.Click(Form, "redoToolStripMenuItem_Click");
                Assert.Equal(after, Describe(Form.Roots));
                // Once the one undone step has been redone, nothing is left to redo.
                Assert.False(Form.pnlToolbar.toolbarModel.RedoEnabled);
                return after;
            });
        }

        private static void Trace(params PointF[] aPoints)
        {
            // The whole drag runs as one UI call, so no other queued work can run between its
            // events.
            ProgramFixture.Ui(() => TestHelpers.Drag(aPoints));
        }

        /// <summary>
        /// Presses on a point, holds it long enough to pick it up, moves it and lets go.
        /// </summary>
        private static void MovePoint(PointF aFrom, PointF aTo)
        {
            ProgramFixture.Ui(() => TestHelpers.Mouse("visibleCanvas_MouseDown", aFrom));
            // The sleep runs on the test thread, so the program's message loop stays free while
            // the point is held.
            Thread.Sleep(300);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.Mouse("visibleCanvas_MouseMove", aTo);
                TestHelpers.Mouse("visibleCanvas_MouseUp", aTo);
            });
        }

        [Fact]
        public void DragAddsRootWithPoints()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            // The three points are traced in order along the line and make one root.
            string after = UndoRedo(() => Trace(new PointF(40, 150), new PointF(160, 150), new PointF(280, 150)));
            Assert.Equal("[(40,150)(160,150)(280,150)]", after);
        }

        [Fact]
        public void ClickBetweenPointsInsertsPoint()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(160, 150), new PointF(280, 150));
            // A click at 100,152 falls between 40 and 160, and the point is inserted there with
            // its own y of 152.
            string after = UndoRedo(() => Trace(new PointF(100, 152)));
            Assert.Equal("[(40,150)(100,152)(160,150)(280,150)]", after);
        }

        [Fact]
        public void HeldPointMovesAndJoinsAnotherRootsEnd()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(160, 150));
            // This root is traced from right to left, so its first point is 340,150, the point
            // moved next.
            Trace(new PointF(340, 150), new PointF(230, 150));
            // Only the held end point moves; the other root is unchanged.
            string moved = UndoRedo(() => MovePoint(new PointF(340, 150), new PointF(345, 120)));
            Assert.Equal("[(40,150)(160,150)][(345,120)(230,150)]", moved);

            // Released near the other root's end, the two become one root through the release point.
            string joined = UndoRedo(() => MovePoint(new PointF(230, 150), new PointF(170, 150)));
            // After the join, neither the moved point's old place at 230,150 nor the other root's
            // end at 160,150 is left.
            Assert.Equal("[(345,120)(170,150)(40,150)]", joined);
        }

        [Fact]
        public void RemoveToolDeletesPointsAndRemoveAllClearsRoots()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(160, 150), new PointF(280, 150), new PointF(380, 150));
            // The points remain and only the tool changes.
            ProgramFixture.Ui(() => TestHelpers.UseTool(MainToolbarModel.WorkingTools.RemovePoint));
            // The drag starts off the root at y 200 and then passes over 380 and 280, removing
            // those two points and keeping 40 and 160.
            string after = UndoRedo(() => Trace(new PointF(380, 200), new PointF(380, 150), new PointF(280, 150)));
            Assert.Equal("[(40,150)(160,150)]", after);

            // Remove All is the toolbar's own menu handler, and the step must still be undoable.
            UndoRedo(() => ProgramFixture.Ui(() => TestHelpers.Click(Form.pnlToolbar, "mnuDeletePointsRemoveAll_Click")));
            ProgramFixture.Ui(() => Assert.Empty(Form.Roots));
        }

        [Fact]
        public void SplitRootsOptionCutsRootInTwo()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(120, 150), new PointF(200, 150), new PointF(280, 150), new PointF(360, 150));
            ProgramFixture.Ui(() => TestHelpers.UseTool(MainToolbarModel.WorkingTools.RemovePoint));
            // The static flag is set from the test thread, outside any UI call.
            AppEnvironment.SplitRoots = true;
            try
            {
                // Removing the middle point at 200 with splitting on leaves two roots, and the
                // removed point is in neither of them.
                string after = UndoRedo(() => Trace(new PointF(200, 190), new PointF(200, 150)));
                Assert.Equal("[(40,150)(120,150)][(280,150)(360,150)]", after);
            }
            finally
            {
                AppEnvironment.SplitRoots = false;
            }
        }

        [Fact]
        public void SplitHalvesGetTheirOwnPointDataAndAFreshId()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(120, 150), new PointF(200, 150), new PointF(280, 150), new PointF(360, 150));
            Trace(new PointF(40, 40), new PointF(120, 40));
            ProgramFixture.Ui(() => TestHelpers.UseTool(MainToolbarModel.WorkingTools.RemovePoint));
            AppEnvironment.SplitRoots = true;
            try
            {
                Trace(new PointF(200, 190), new PointF(200, 150));
            }
            finally
            {
                AppEnvironment.SplitRoots = false;
            }
            ProgramFixture.Ui(() =>
            {
                // Three distinct IDs, the line at y 40 and the two halves, mean the halves do not
                // share the old root's ID.
                Assert.Equal(3, Form.Roots.Select(r => r.ID).Distinct().Count());
                // The halves are the roots whose first point lies on the line at y 150.
                Root[] halves = Form.Roots.Where(r => r.Points[0].Y == 150).ToArray();
                Assert.Equal(2, halves.Length);
                // The two halves must hold separate PointData objects, so a change to one half's
                // point data does not reach the other.
                Assert.NotSame(halves[0].PointData, halves[1].PointData);
            });
        }

        [Fact]
        public void TrimCleanAndDuplicateRulesKeepWhatBelongs()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            ProgramFixture.Ui(() =>
            {
                // The tree is built directly, without the mouse: a parent along y 150, a child
                // rising from its middle point, and a sub root that is a single point at 280,150.
                Root parent = new Root(null, 1, new List<PointF> { new PointF(40, 150), new PointF(160, 150), new PointF(280, 150) }, Color.Red);
                Root child = new Root(parent, 2, new List<PointF> { new PointF(160, 150), new PointF(160, 100), new PointF(160, 60), new PointF(160, 20) }, Color.Red);
                Root single = new Root(parent, 3, new List<PointF> { new PointF(280, 150) }, Color.Red);
                parent.Roots.Add(child);
                parent.Roots.Add(single);
                Form.Roots.Add(parent);

                // Trimming a sub root's tail keeps it on its parent.
                AppEnvironment.SplitRoots = true;
                try
                {
                    // This deletes the child's last point, at 160,20, with splitting turned on.
                    Root.DeletePointFromRoots(Form.Roots, Form.Roots, new PointF(160, 20));
                }
                finally
                {
                    AppEnvironment.SplitRoots = false;
                }
                Assert.Same(parent, child.Parent);
                Assert.Contains(child, parent.Roots);
                // Four points minus the deleted tail leaves 3.
                Assert.Equal(3, child.Points.Count);

                // Cleaning with single points removed reaches sub roots.
                Root.CleanRoots(Form.Roots, true);
                // Passing true removes single-point roots, and the one removed here is a sub root
                // rather than a top-level root.
                Assert.DoesNotContain(single, parent.Roots);

                // Of two roots with one GUID, the copy goes and the original stays.
                Form.Roots.Add((Root)parent.Clone());
                Root.RemoveDuplicateRoots(Form.Roots);
                // Only the original instance is left in the list.
                Assert.Equal(new[] { parent }, Form.Roots);
            });
        }

        [Fact]
        public void LockToolAndLockCurrentRootLockPoints()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(160, 150), new PointF(280, 150));
            ProgramFixture.Ui(() => TestHelpers.UseTool(MainToolbarModel.WorkingTools.LockPoints));
            // A short drag from 160,150 locks only the point under it.
            string after = UndoRedo(() => Trace(new PointF(160, 150), new PointF(162, 151)));
            Assert.Equal("[(40,150)(160,150 L)(280,150)]", after);

            // A locked point stays when the remove tool passes over it.
            ProgramFixture.Ui(() => TestHelpers.UseTool(MainToolbarModel.WorkingTools.RemovePoint));
            // The drag comes from below onto 160,150, so it ends on the locked point.
            Trace(new PointF(160, 190), new PointF(160, 150));
            ProgramFixture.Ui(() => Assert.Equal(after, Describe(Form.Roots)));

            // The Edit menu's opening handler runs first, as it would when the user opens the menu
            // before clicking the item.
            ProgramFixture.Ui(() => TestHelpers.Click(Form, "tsEdit_DropDownOpening"));
            string locked = UndoRedo(() => ProgramFixture.Ui(() => TestHelpers.Click(Form, "mnuEditLockCurrentRoot_Click")));
            Assert.Equal("[(40,150 L)(160,150 L)(280,150 L)]", locked);
        }

        [Fact]
        public void DeleteCurrentRootRemovesIt()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(160, 150));
            Trace(new PointF(40, 60), new PointF(160, 60));
            // The root at y 60, traced last, is the current root and so the one deleted.
            string after = UndoRedo(() => ProgramFixture.Ui(() => TestHelpers.Click(Form, "mnuEditDeleteCurrentRoot_Click")));
            Assert.Equal("[(40,150)(160,150)]", after);
        }

        [Fact]
        public void WheelOnPointChangesDiameter()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(160, 150));
            Action wheelUp = () => ProgramFixture.Ui(() =>
            {
                PointF screen = Form.getScreenPos(new PointF(160, 150));
                // A wheel delta of 120 is one notch.
                TestHelpers.Call(Form, "visibleCanvas_MouseWheel", Form.RootCanvas, new MouseEventArgs(MouseButtons.None, 0, (int)screen.X, (int)screen.Y, 120));
                TestHelpers.Mouse("visibleCanvas_MouseUp", new PointF(160, 150));
            });
            // A point without data starts from a 10 pixel diameter; each notch adds a tenth.
            wheelUp();
            string after = UndoRedo(wheelUp);
            // Two notches from 10: 10 × 1.1 = 11, then 11 × 1.1 = 12.1. Only the second notch is
            // inside UndoRedo, so undo must restore 11.
            Assert.Equal("[(40,150)(160,150 d12.1)]", after);
        }

        [Fact]
        public void PaletteClickColoursCurrentRoot()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            Trace(new PointF(40, 150), new PointF(160, 150));
            ProgramFixture.Ui(() =>
            {
                // The sampled palette pixel must be opaque, so the root gets a real colour.
                Color expected = ((Bitmap)Form.picColors.Image).GetPixel(300, 100);
                Assert.Equal(255, expected.A);
                TestHelpers.Call(Form, "picColors_MouseDown", Form.picColors, new MouseEventArgs(MouseButtons.Left, 1, 300, 100, 0));
                Assert.Equal(expected.ToArgb(), Form.CurrentRoot.Color.ToArgb());
                // The next new root takes another palette colour.
                Form.pnlToolbar.setNextColor();
                Assert.NotEqual(expected.ToArgb(), Form.pnlToolbar.currentColor.ToArgb());
            });
        }

        [Fact]
        public void ZoomChangesMappingBothWays()
        {
            Setup(MainToolbarModel.WorkingTools.AddPoint);
            ProgramFixture.Ui(() =>
            {
                PointF image = new PointF(200, 120);
                PointF before = Form.getScreenPos(image);
                TestHelpers.Click(Form, "zoomInToolStripMenuItem_Click");
                // One Zoom In step must give 1.1.
                Assert.Equal(1.1, Form.RootCanvas.Zoom, 3);
                PointF after = Form.getScreenPos(image);
                Assert.NotEqual(before, after);
                // The screen point is rounded to whole pixels, so mapping it back to the image may
                // miss by up to one pixel, which the range allows.
                PointF back = Form.getImagePos(Form.getScreenPointWithOffset(Point.Round(after)));
                Assert.InRange(back.X, image.X - 1, image.X + 1);
                Assert.InRange(back.Y, image.Y - 1, image.Y + 1);

                // The handler gets the text "100%" as its sender and must set the zoom back to 1.
                TestHelpers.Call(Form, "mnuView_ZoomValue_Click", "100%", EventArgs.Empty);
                Assert.Equal(1.0, Form.RootCanvas.Zoom, 3);
            });
        }
    }
}
