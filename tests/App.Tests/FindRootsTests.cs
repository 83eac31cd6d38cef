/*
 * Drives the shared main form on the UI thread to check three things: that the wand grows a root
 * along a drawn dark line, that snap-to-root centres a dropped point and records its diameter, and
 * that the colour conversions behind detection give known values. Setup builds a project from a
 * generated image with an 8 pixel dark line along row 150 and picks the add-point tool, so each
 * later drag makes one root.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using RootSnap.Utilities;
using RootSnap.Utilities.Colorimetry;
using RootSnap.Utilities.RootDetection.GradientDistribution;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The shared "Program" collection keeps xUnit from running these tests in parallel on the one
    /// main form.
    /// </summary>
    [Collection("Program")]
    public class FindRootsTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        private static void Setup()
        {
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "line.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);
            });
        }

        [Fact]
        public void FindRootsGrowsRootAlongLine()
        {
            Setup();
            ProgramFixture.Ui(() =>
            {
                // Four points on the line centre make one root; Single fails if the drag made none
                // or several.
                TestHelpers.Drag(new PointF(120, 150), new PointF(170, 150), new PointF(220, 150), new PointF(280, 150));
                Root root = Form.Roots.Single();
                // A right click on the wand opens its menu and grows nothing; a left click grows.
                TestHelpers.Call(Form.pnlToolbar, "btnDetectGrowth_Click", Form.pnlToolbar, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                Assert.Equal(4, root.Points.Count);
                TestHelpers.Call(Form.pnlToolbar, "btnDetectGrowth_Click", Form.pnlToolbar, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                // Points are spaced about a snap range (96 pixels here) apart from the ends on.
                Assert.True(root.Points.Min(p => p.X) < 40, "grew to the left edge");
                Assert.True(root.Points.Max(p => p.X) > 350, "grew to the right edge");
                // Strictly rising X means growth added points in order along the line.
                for (int i = 1; i < root.Points.Count; i++)
                {
                    Assert.True(root.Points[i].X > root.Points[i - 1].X, "no step back at " + i);
                }
                Assert.All(root.Points, p => Assert.InRange(p.Y, 145f, 155f));

                // Undo takes the grown points off again.
                TestHelpers.Click(Form, "undoToolStripMenuItem_Click");
                Assert.Equal(new[] { new PointF(120, 150), new PointF(170, 150), new PointF(220, 150), new PointF(280, 150) }, root.Points);
            });
        }

        [Fact]
        public void SnapToRootMovesPointToCentreWithLineWidth()
        {
            Setup();
            ProgramFixture.Ui(() =>
            {
                // This setting is static, so it is switched on for this drag only and off again
                // below so that it does not carry into later tests.
                AppEnvironment.SnapToRoot = true;
                TestHelpers.Drag(new PointF(40, 150), new PointF(160, 147));
            });
            // Snapping runs as pending gradient tasks; the test waits for them to finish, then
            // pumps so their results reach the root before it is read.
            ProgramFixture.WaitFor(() => GradientDistribution.PendingTasks.Count == 0, 30);
            ProgramFixture.Pump(300);
            ProgramFixture.Ui(() =>
            {
                AppEnvironment.SnapToRoot = false;
                Root root = Form.Roots.Single();
                // Index 1 was dropped at (160, 147); a Y within 1.5 of 150 shows it moved onto the
                // line centre.
                PointF snapped = root.Points[1];
                Assert.InRange(snapped.Y, 148.5f, 151.5f);
                PointData data = PointData.FindPointData(snapped, root.PointData);
                Assert.NotNull(data);
                // The recorded diameter should be near the 8 pixel line width.
                Assert.InRange(data.Diameter, 6f, 10f);
            });
        }

        [Fact]
        public void ColourConversionsAndRootColourRule()
        {
            CIELab white = ColorSpaceHelper.RGBtoLab(Color.White);
            CIELab black = ColorSpaceHelper.RGBtoLab(Color.Black);
            CIELab red = ColorSpaceHelper.RGBtoLab(Color.FromArgb(255, 0, 0));
            // A precision of 1 rounds both sides to one decimal; the red values are the usual
            // sRGB-to-Lab ones.
            Assert.Equal(100, white.L, 1);
            Assert.Equal(0, white.A, 1);
            Assert.Equal(0, white.B, 1);
            Assert.Equal(0, black.L, 1);
            Assert.Equal(53.24, red.L, 1);
            Assert.Equal(80.09, red.A, 1);
            Assert.Equal(67.20, red.B, 1);
            // Converting red's Lab value back returns its exact ARGB.
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), ColorSpaceHelper.LabtoColor(red).ToArgb());

            // Detection takes a pixel as root when it lies within 15 Lab units of the mixed root
            // colour: a shade of the root does, the soil does not.
            CIELab root = ColorSpaceHelper.MixColors(new List<CIELab> { ColorSpaceHelper.RGBtoLab(Color.FromArgb(60, 40, 25)), ColorSpaceHelper.RGBtoLab(Color.FromArgb(64, 44, 29)) });
            Assert.True(GraphicsUtil.GetEuclideanNumberForColor(root, ColorSpaceHelper.RGBtoLab(Color.FromArgb(66, 45, 30))) < 15);
            Assert.True(GraphicsUtil.GetEuclideanNumberForColor(root, ColorSpaceHelper.RGBtoLab(Color.FromArgb(205, 180, 140))) > 15);

            // Pure red is hue 0, saturation 1 and lightness 0.5 to three decimals, and it converts
            // back unchanged.
            RGBHSL.HSL hsl = RGBHSL.RGB_to_HSL(Color.FromArgb(255, 0, 0));
            Assert.Equal(0, hsl.H, 3);
            Assert.Equal(1, hsl.S, 3);
            Assert.Equal(0.5, hsl.L, 3);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), RGBHSL.HSL_to_RGB(hsl).ToArgb());
        }
    }
}
