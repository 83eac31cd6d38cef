/*
 * Tests the helpers directly, without driving the main window: peak finding, windowed medians,
 * image rotation and snap statistics, font sizing, gradient peak detection, culture-independent
 * crop text, reading the deprecated project format, and the point tile's zoom and painting. Each
 * test builds its own input, and Filled supplies solid bitmaps at a fixed resolution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using RootSnap;
using RootSnap.Data;
using RootSnap.UI.Controls;
using RootSnap.Utilities;
using RootSnap.Utilities.RootDetection.GradientDistribution;
using Windows7.Multitouch.Manipulation;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The rules of the helpers that tracing, detection, the point tile and the files rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The caller owns the returned bitmap and must dispose it.
        /// </summary>
        private static Bitmap Filled(int aWidth, int aHeight, Color aColor)
        {
            Bitmap bitmap = new Bitmap(aWidth, aHeight);
            // A new bitmap takes the screen's resolution, so fixing it at 96 dpi keeps the results
            // the same on every machine.
            bitmap.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(aColor);
            }
            return bitmap;
        }

        [Fact]
        public void PeakHelpersStayInRangeAndUseTheirThreshold()
        {
            GeometryUtil.FindPeaksResult ridge = GeometryUtil.FindLargestPositivePeak(new List<float> { 1, 3, 2, 0 });
            // For 1, 3, 2, 0 the ridge must start at index 0, peak at index 1, where the 3 is, and
            // end at index 3, the last valid index.
            Assert.Equal(new[] { 0, 1, 3 }, new[] { ridge.FirstIndex, ridge.MiddleIndex, ridge.LastIndex });

            GeometryUtil.FindPeaksResult valley = GeometryUtil.FindLargestNegativePeak(new List<float> { 1, 2, 3, 4 });
            Assert.Equal(0, valley.FirstIndex);
            // A list that only rises has no dip, yet the result must still start at 0 and span all
            // 4 values, staying inside the list.
            Assert.Equal(4, valley.Size());

            // The dip of 0.005 is larger than the 0.001 threshold, so 0.995 is the only value
            // returned.
            Assert.Equal(new List<float> { 0.995f }, GeometryUtil.FindPeaks(new List<float> { 1, 0.995f, 1, 1 }, 0.001f));
        }

        [Fact]
        public void WindowedMedianKeepsLastWindowAndSettlesOnMedianValue()
        {
            // Ten values with a window of 3 give 10 - 3 + 1 = 8 results, and the last window, 7,
            // 8, 9, must yield 8.
            List<float> medians = MathUtil.ApplyWindowingAverage(new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, 3);
            Assert.Equal(8, medians.Count);
            Assert.Equal(8, medians[7], 3);

            // The mean, 0, is a value of the window but not its median.
            Assert.Equal(1, MathUtil.GetGeometricMedianWindow(new float[] { -6, 0, 1, 2, 3 }, 0, 5), 3);
        }

        [Fact]
        public void ImageHelpersKeepPictureAndMeasureSmallSamples()
        {
            using (Bitmap red = Filled(5, 5, Color.Red))
            {
                // A rotation by 0 degrees must keep the picture, so the centre pixel is still red.
                Assert.Equal(Color.Red.ToArgb(), GraphicsUtil.RotateImageGDI(red, 0).GetPixel(2, 2).ToArgb());
                // 25 opaque pixels, fewer than the 40 that make 2.5% a whole pixel.
                GraphicsUtil.SnapToPointStatistics stats = GraphicsUtil.GetSnapToPointStatistics(red, new[] { Color.Red });
                // Even with such a small sample, the best match must be the centre pixel.
                Assert.Equal(new Point(2, 2), stats.MostSimilarToRootColorPoint);
            }
        }

        [Fact]
        public void ThreeCharacterValueGetsItsOwnFontSize()
        {
            Label value = new Label();
            value.Text = "abc";
            FontUtil.ResizeFont(value);
            // Three characters must get a 25 point font scaled by Program.scaleFactor, checked to
            // one decimal place.
            Assert.Equal(25 * Program.scaleFactor, value.Font.Size, 1);
        }

        [Fact]
        public void GradientPeaksFindDarkValleyAcrossRows()
        {
            // A dark valley down column 30, steeper on its right, and a little lighter further down.
            using (Bitmap sample = Filled(60, 60, Color.White))
            {
                for (int y = 0; y < 60; y++)
                    for (int x = 0; x < 60; x++)
                    {
                        // Traced at y 0: x 30 gives 40, x 25 gives 65 and x 35 gives 85. Going
                        // down a row adds 1, and the far right side is capped at 255.
                        int grey = Math.Min(255, 40 + y + (x < 30 ? (30 - x) * 5 : (x - 30) * 9));
                        sample.SetPixel(x, y, Color.FromArgb(grey, grey, grey));
                    }
                GradientPeakData data = GradientDistribution.GetGradientPeakData(sample, new PointF(30, 30), new Size(60, 60));
                Assert.NotNull(data);
                // The average centre found across the rows must lie within 5 pixels of the valley
                // at x 30.
                Assert.InRange(data.Stats.AvgCenter.X, 25, 35);
            }
        }

        [Fact]
        public void TextOfCropAndVersionReadsBackAsWritten()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // German culture writes 1.5 as "1,5", so the round trip only passes if ToString
                // and Parse agree whatever the culture; the finally block restores the thread's
                // culture for other tests.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                CropData crop = CropData.Parse(new CropData(1.5f, 2.25f, 3f, 4.75f).ToString());
                Assert.Equal(new[] { 1.5f, 2.25f, 3f, 4.75f }, new[] { crop.Left, crop.Top, crop.Right, crop.Bottom });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            RootSnap.Data.Deprecated.Project old = new RootSnap.Data.Deprecated.Project();
            old.RootSnapVersion = "1.2.3.4";
            MemoryStream stream = new MemoryStream();
            new XmlSerializer(typeof(RootSnap.Data.Deprecated.Project)).Serialize(stream, old);
            stream.Position = 0;
            // The old XML format must round-trip, so the version string read back matches the one
            // written.
            Assert.Equal("1.2.3.4", RootSnap.Data.Deprecated.Project.DeserializeProject(stream).RootSnapVersion);
        }

        [Fact]
        public void PointTileZoomSearchEndsPinchScalesOnceAndImageIsCentred()
        {
            PointImageTileBase searched = new PointImageTileBase();
            // Setting an image of this size on a worker thread must return within 30 seconds
            // rather than search for a zoom without end.
            Assert.True(Task.Run(() => searched.BackgroundImage = new Bitmap(402, 402)).Wait(30000));

            PointImageTileBase tile = new PointImageTileBase();
            tile.BackgroundImage = Filled(300, 300, Color.Red);
            // One pinch delta of 1.5 from zoom 1 must leave the zoom at exactly 1.5, so the scale
            // is applied once and not twice.
            TestHelpers.Call(tile, "ProcessManipulationDelta", tile, new ManipulationDeltaEventArgs { ScaleDelta = 1.5f });
            Assert.Equal(1.5, tile.Zoom, 3);
            // Zoom is reset to 1 so that both paints below draw at the same scale.
            tile.Zoom = 1;

            using (Bitmap whole = new Bitmap(tile.Width, tile.Height))
            using (Bitmap half = new Bitmap(tile.Width, tile.Height))
            {
                using (Graphics g = Graphics.FromImage(whole)) TestHelpers.Call(tile, "OnPaint", new PaintEventArgs(g, tile.ClientRectangle));
                // This paint's clip covers only the lower half of the tile, so the image must be
                // placed by the whole tile and not by the clip.
                using (Graphics g = Graphics.FromImage(half)) TestHelpers.Call(tile, "OnPaint", new PaintEventArgs(g, new Rectangle(0, tile.Height / 2, tile.Width, tile.Height - tile.Height / 2)));
                Assert.Equal(Color.Red.ToArgb(), whole.GetPixel(tile.Width / 2, tile.Height / 2).ToArgb());
                // The sample lies 60 pixels below the centre, inside the clipped half, and must
                // still be red.
                Assert.Equal(Color.Red.ToArgb(), half.GetPixel(tile.Width / 2, tile.Height / 2 + 60).ToArgb());
            }
        }
    }
}
