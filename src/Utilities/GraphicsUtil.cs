/*
 * Provides static image helpers. Copying, rotating, clipping, resizing and colour adjustment are
 * done by drawing through GDI+ with transforms, clips, colour matrices and gamma settings.
 * Brightness thresholds and colour statistics are read pixel by pixel, either through LockBits
 * pointers or through GetPixel. Colour likeness is plain Euclidean distance in RGB or CIELab, and
 * the root-colour searches convert both the opaque sample pixels and the first given root colour
 * to Lab before comparing them. GetBinaryOfRoots depends on the shared static RootBrightnessLevels
 * list holding the known levels before it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using RootSnap.Utilities.Colorimetry;
using RootSnap.Dialogs.Controls;

namespace RootSnap.Utilities
{
    /// <summary>
    /// Holds only static members and nested data classes; its one piece of shared state is
    /// RootBrightnessLevels.
    /// </summary>
    public class GraphicsUtil
    {
        /// <summary>
        /// Result of ColorToHSV: Hue in degrees as returned by Color.GetHue, Saturation and Value
        /// in the range 0 to 1.
        /// </summary>
        public class HSV
        {
            public double Hue = 0;
            public double Saturation = 0;
            public double Value = 0;
        }

        /// <summary>
        /// Filled by GetThresholdStats with brightness values on the 0 to 1 scale of
        /// Color.GetBrightness.
        /// </summary>
        public class ThresholdStats
        {
            public float Brightest = 0;
            public float AverageBrightness = 0;
            public float Darkest = 0;
        }

        /// <summary>
        /// GetSnapToPointStatistics sets only Wonder and MostSimilarToRootColorPoint; the other
        /// fields keep the defaults given here.
        /// </summary>
        public class SnapToPointStatistics
        {
            public Point BrightestPoint = Point.Empty;
            public Point DarkestPoint = Point.Empty;
            public Point MostSimilarToRootColorPoint = Point.Empty;
            public bool DarkSoil = false;
            /// <summary>
            /// Colour radius in Lab units reached by the search in GetSnapToPointStatistics, always
            /// a whole number there because it grows in steps of 1.
            /// </summary>
            public double Wonder = 0;
        }

        /// <summary>
        /// Pairs a pixel's Lab colour with its position, so the searches can filter by colour and
        /// then average the positions of the matches.
        /// </summary>
        private class PixelAndColor
        {
            public CIELab Color = CIELab.Empty;
            public Point Point = Point.Empty;

            public PixelAndColor(CIELab aColor, Point aPoint)
            {
                Color = aColor;
                Point = aPoint;
            }
        }

        /// <summary>
        /// Window message that turns a window's redrawing off when wParam is false and back on when
        /// it is true.
        /// </summary>
        const int WM_SETREDRAW = 0x0B;

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Stops the control from repainting. Each call should be paired with ResumeDrawing on the
        /// same control, or the control keeps showing stale content.
        /// </summary>
        public static void SuspendDrawing(Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeDrawing(Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            // Turning redraw back on does not repaint what changed in the meantime, so Refresh
            // forces the control and its children to redraw at once.
            parent.Refresh();
        }

        /// <summary>
        /// Opens the file read-only and decodes it. The stream is left open because GDI+ may read
        /// from the stream for as long as the image is in use.
        /// </summary>
        public static Image FromFile(string aPath)
        {
            FileStream fs = new FileStream(aPath, FileMode.Open, FileAccess.Read);
            Image img = Image.FromStream(fs);
            return img;
        }

        /// <summary>
        /// Straight-line distance between two colours in RGB space, with alpha ignored. The result
        /// is 0 for identical colours and at most about 441.7, the distance from black to white,
        /// sqrt(3 × 255²).
        /// </summary>
        public static double GetEuclideanNumberForColor(Color aFirstColor, Color aSecondColor)
        {
            double returnValue = 0;
            double power2R = Math.Pow(Convert.ToDouble(aFirstColor.R) - Convert.ToDouble(aSecondColor.R), 2);
            double power2G = Math.Pow(Convert.ToDouble(aFirstColor.G) - Convert.ToDouble(aSecondColor.G), 2);
            double power2B = Math.Pow(Convert.ToDouble(aFirstColor.B) - Convert.ToDouble(aSecondColor.B), 2);

            returnValue = Math.Sqrt(power2R + power2G + power2B);

            return returnValue;
        }

        /// <summary>
        /// Same straight-line distance in CIELab, the CIE76 colour difference. Example: L 50, a 0,
        /// b 0 against L 53, a 4, b 0 gives sqrt(9 + 16 + 0) = 5.
        /// </summary>
        public static double GetEuclideanNumberForColor(CIELab aFirstColor, CIELab aSecondColor)
        {
            double returnValue = 0;
            double power2A = Math.Pow(Convert.ToDouble(aFirstColor.A) - Convert.ToDouble(aSecondColor.A), 2);
            double power2B = Math.Pow(Convert.ToDouble(aFirstColor.B) - Convert.ToDouble(aSecondColor.B), 2);
            double power2L = Math.Pow(Convert.ToDouble(aFirstColor.L) - Convert.ToDouble(aSecondColor.L), 2);

            returnValue = Math.Sqrt(power2A + power2B + power2L);

            return returnValue;
        }

        /// <summary>
        /// Turns the image by aAngle degrees clockwise about its centre onto a 32bpp ARGB canvas of
        /// the same size. Rotated corners that pass the edges are cut off.
        /// </summary>
        public static Bitmap RotateImageGDI(Bitmap aOriginalImage, int aAngle)
        {
            Bitmap returnValue = new Bitmap(aOriginalImage.Width, aOriginalImage.Height, PixelFormat.Format32bppArgb);
            // Copying the DPI keeps the physical size unchanged, which matters for pixel-to-unit
            // conversions such as PixelToUOM that read HorizontalResolution.
            returnValue.SetResolution(aOriginalImage.HorizontalResolution, aOriginalImage.VerticalResolution);

            // An angle of 0 returns the source image drawn unturned on the canvas.
            if (aAngle == 0)
            {
                using (Graphics g0 = Graphics.FromImage(returnValue))
                {
                    g0.DrawImage(aOriginalImage, new Rectangle(0, 0, aOriginalImage.Width, aOriginalImage.Height));
                }
                return returnValue;
            }

            Graphics g = Graphics.FromImage(returnValue);

            // Clearing to transparent leaves the areas the rotated image does not reach
            // see-through.
            g.Clear(Color.Transparent);
            g.InterpolationMode = InterpolationMode.High;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            // The translate, rotate and translate-back sequence turns about the image centre
            // rather than the top-left corner. Example: a 200 by 100 image pivots on (100, 50).
            g.TranslateTransform(aOriginalImage.Width / 2.0F, aOriginalImage.Height / 2.0F);
            g.RotateTransform(aAngle);
            g.TranslateTransform(-(aOriginalImage.Width / 2.0F), -(aOriginalImage.Height / 2.0F));
            // Drawing at a point sizes the image by its own DPI relative to the canvas DPI; the
            // two match because the resolution was copied above.
            g.DrawImage(aOriginalImage, new PointF(0, 0));
            g.Flush();
            g.Dispose();
            return returnValue;
        }

        /// <summary>
        /// Copies a rectangle of aSize centred on aPoint out of the source into a new 32bpp ARGB
        /// bitmap with the source's resolution.
        /// </summary>
        public static Bitmap getBitmapClip(Bitmap aSourceImage, Size aSize, PointF aPoint)
        {
            Bitmap returnValue = new Bitmap(aSize.Width, aSize.Height, PixelFormat.Format32bppArgb);
            returnValue.SetResolution(aSourceImage.HorizontalResolution, aSourceImage.VerticalResolution);

            Graphics g = Graphics.FromImage(returnValue);
            RectangleF sourceRect = new RectangleF(0, 0, aSize.Width, aSize.Height);
            // Half sizes use integer division. Example: a size of 40 by 30 at point (100, 80)
            // starts the source area at (80, 65).
            RectangleF clipRect = new RectangleF((aPoint.X - (aSize.Width / 2)), (aPoint.Y - (aSize.Height / 2)), aSize.Width, aSize.Height);

            g.DrawImage(aSourceImage, sourceRect, clipRect, GraphicsUnit.Pixel);
            g.Flush();
            g.Dispose();
            return returnValue;
        }

        /// <summary>
        /// Works like getBitmapClip, but only the inside of a circle whose diameter is aSize.Width
        /// is drawn. Any exception is written to the console instead of thrown, and the bitmap is
        /// returned as far as it was built, or null if creating it failed.
        /// </summary>
        public static Bitmap getRoundBitmapClip(Bitmap aSourceImage, Size aSize, PointF aPoint)
        {
            Bitmap returnValue = null;
            try
            {
                returnValue = new Bitmap(aSize.Width, aSize.Height, PixelFormat.Format32bppArgb);
                returnValue.SetResolution(aSourceImage.HorizontalResolution, aSourceImage.VerticalResolution);

                Graphics g = Graphics.FromImage(returnValue);
                RectangleF clipRect = new RectangleF((aPoint.X - (aSize.Width / 2)), (aPoint.Y - (aSize.Height / 2)), aSize.Width, aSize.Height);
                RectangleF sourceRect = new RectangleF(0, 0, aSize.Width, aSize.Height);

                GraphicsPath p = new GraphicsPath();
                p.AddEllipse(-.5f, -.5f, aSize.Width, aSize.Width);
                // SetClip limits the draw to the ellipse, so pixels outside it keep the new
                // bitmap's initial transparent value.
                g.SetClip(p);

                g.DrawImage(aSourceImage, sourceRect, clipRect, GraphicsUnit.Pixel);
                g.Flush();
                g.Dispose();
            }
            catch (Exception)
            {
                // The exception is swallowed here. A caller gets null if the Bitmap constructor
                // itself failed, for example for a zero size.
                Console.WriteLine("Error getting bitmap clip");
            }
            return returnValue;
        }

        /// <summary>
        /// Encodes the bitmap in the given format and returns it as Base64 text, which
        /// Base64ToImage turns back into an image. The text is about a third longer than the
        /// encoded bytes, 4 characters for every 3 bytes.
        /// </summary>
        public static string ImageToBase64(Bitmap image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert Image to byte[]
                image.Save(ms, format);
                byte[] imageBytes = ms.ToArray();

                // Convert byte[] to Base64 String
                string base64String = Convert.ToBase64String(imageBytes);
                return base64String;
            }
        }

        /// <summary>
        /// Decodes Base64 text back into an image. Text that is not valid Base64 makes
        /// Convert.FromBase64String throw FormatException.
        /// </summary>
        public static Image Base64ToImage(string base64String)
        {
            // Convert Base64 String to byte[]
            byte[] imageBytes = Convert.FromBase64String(base64String);
            // The stream wraps the decoded bytes and is not disposed, since GDI+ reads from it for
            // the image's lifetime.
            MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);

            // Convert byte[] to Image
            ms.Write(imageBytes, 0, imageBytes.Length);
            // The true argument tells GDI+ to apply any colour management embedded in the file.
            Image image = Image.FromStream(ms, true);
            return image;
        }

        /// <summary>
        /// Total surface of a closed cylinder: two end discs (2πr²) plus the side (2πrh). Example:
        /// r 1 and h 2 give 2π + 4π = 6π, about 18.85.
        /// </summary>
        public static double CylinderArea(double aRadius, double aHeight)
        {
            return 2 * Math.PI * aRadius * aRadius + 2 * Math.PI * aRadius * aHeight;
        }

        /// <summary>
        /// Clones the crop from a fresh copy of the source, then disposes the copy, so the caller's
        /// bitmap is left alone. A cropArea that reaches outside the image makes Clone throw.
        /// </summary>
        public static Bitmap CropImage(Bitmap img, Rectangle cropArea)
        {
            Bitmap bmpImage = new Bitmap(img);
            Bitmap bmpCrop = bmpImage.Clone(cropArea, bmpImage.PixelFormat);
            bmpImage.Dispose();
            return bmpCrop;
        }

        /// <summary>
        /// Dims lightness and saturation by 20% for each count step, never below half, and returns
        /// the colour at alpha 140, which is partly transparent.
        /// </summary>
        public static Color SetSaturation(Color aColor, int lastGetUltimateParentRootCount)
        {
            RGBHSL.HSL l = RGBHSL.RGB_to_HSL(aColor);
            // Example: a count of 0 keeps the factor at 1; 1 gives 0.8; 3 gives 1 - 0.6 = 0.4,
            // which is raised to the 0.5 floor, as is every larger count.
            l.L *= Math.Max(1 - ((float)lastGetUltimateParentRootCount * 20 / 100), 0.5);
            l.S *= Math.Max(1 - ((float)lastGetUltimateParentRootCount * 20 / 100), 0.5);
            return Color.FromArgb(140, RGBHSL.HSL_to_RGB(l));
        }

        /// <summary>
        /// Stretches the whole image to exactly width by height with bicubic sampling and ignores
        /// the aspect ratio. The result uses the default 32bpp ARGB format.
        /// </summary>
        public static Bitmap ResizeImage(System.Drawing.Image image, int width, int height)
        {
            var destImage = new Bitmap(width, height);

            using (var graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;

                graphics.DrawImage(image, 0, 0, destImage.Width, destImage.Height);
            }

            return destImage;
        }

        /// <summary>
        /// Scans every pixel and returns { brightest, darkest } as Color.GetBrightness values
        /// between 0 and 1. The -1 start values are always replaced before returning.
        /// </summary>
        public static float[] getBrightestAndDarkest(Bitmap aBitmap)
        {
            float[] returnValue = new float[2] { -1, -1 };
            float brightest = 0;
            float darkest = 1;

            // Lock the bitmap's bits.  
            BitmapData bmpData = aBitmap.LockBits(new Rectangle(0, 0, aBitmap.Width, aBitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);

            // A lock as Format32bppRgb gives 4 bytes per pixel ordered blue, green, red and one
            // unused byte, so red sits at offset 2 and blue at offset 0.
            int bytesPerPixel = 4;
            int heightInPixels = bmpData.Height;

            for (int y = 0; y < heightInPixels; y++)
            {
                unsafe
                {
                    // Each row is found through Stride, the byte length of a locked row, rather
                    // than through Width × 4.
                    byte* currentLine = ((byte*)bmpData.Scan0 + (y * bmpData.Stride));
                    for (int x = 0; x < bmpData.Width; x++)
                    {
                        int xOffset = x * bytesPerPixel;
                        Color lColor = Color.FromArgb(currentLine[xOffset + 2], currentLine[xOffset + 1], currentLine[xOffset]);

                        // GetBrightness is (max + min) / 2 of the channels on a 0 to 1 scale.
                        // Example: RGB (200, 100, 50) gives (200 + 50) / 510 ≈ 0.49.
                        float bright = lColor.GetBrightness();
                        if (bright < darkest)
                        {
                            darkest = bright;
                        }
                        if (bright > brightest)
                        {
                            brightest = bright;
                        }
                    }
                }
            }
            // Releases the locked buffer; the bitmap cannot be drawn or locked again until this
            // runs.
            aBitmap.UnlockBits(bmpData);
            returnValue[0] = brightest;
            returnValue[1] = darkest;
            return returnValue;
        }

        /// <summary>
        /// Works like ResizeImage, but each target dimension is raised to at least 1 pixel and a
        /// null source returns null. Example: a request of 0 by 50 becomes 1 by 50.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            if (nWidth < 1)
            {
                nWidth = 1;
            }
            if (nHeight < 1)
            {
                nHeight = 1;
            }
            Bitmap returnValue = null;
            if (b != null)
            {
                returnValue = new Bitmap(nWidth, nHeight);

                Graphics g = Graphics.FromImage(returnValue);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(b, 0, 0, nWidth, nHeight);
                g.Flush();
                g.Dispose();
            }
            return returnValue;
        }

        /// <summary>
        /// Applies contrast, brightness and gamma in a single draw and returns a new bitmap, or
        /// null for a null source. Contrast multiplies each RGB channel and brightness minus 1 is
        /// added to it, so the arguments 1, 1, 1 leave the image unchanged.
        /// </summary>
        public static Bitmap AdjustGamma(Bitmap originalImage, float brightness, float contrast, float gamma)
        {
            Bitmap returnValue = null;

            if (originalImage != null)
            {
                // Mono's libgdiplus wraps a channel that the offset pushes below 0 round to the top
                // instead of stopping it at 0, as Windows' GDI+ does. Darkening therefore adds the
                // amount to the inverted image, where a channel stops at 255, and inverts back.
                if (brightness < 1)
                {
                    // Example: brightness 0.8 first applies contrast and gamma, then brightens the
                    // inverse by 2 - 0.8 - 1 = 0.2. Inverting back turns a channel c into c - 0.2.
                    return InvertImage(AdjustGamma(InvertImage(AdjustGamma(originalImage, 1, contrast, gamma)), 2 - brightness, 1, 1));
                }
                // The clone gives a canvas with the same size, pixel format and resolution to draw
                // the adjusted copy onto.
                returnValue = (Bitmap)originalImage.Clone();
                // GDI+ colour matrices act on the row vector (R, G, B, A, 1) with channels from 0
                // to 1. Example: contrast 1.2 and brightness 1.1 turn a channel of 0.5 into 0.5 ×
                // 1.2 + 0.1 = 0.7.
                float[][] ptsArray ={
                        new float[] {contrast, 0, 0, 0, 0},
                        new float[] {0, contrast, 0, 0, 0},
                        new float[] {0, 0, contrast, 0, 0},
                        new float[] {0, 0, 0, 1, 0},
                        new float[] {brightness - 1, brightness - 1, brightness - 1, 0, 1}};

                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.ClearColorMatrix();
                imageAttributes.SetColorMatrix(new ColorMatrix(ptsArray), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                // Gamma is mirrored around 1, so the neutral 1 stays neutral and a gamma argument
                // of 1.1 gives an effective gamma of 0.9, a brighter image.
                imageAttributes.SetGamma((2.0F - gamma), ColorAdjustType.Bitmap);

                Graphics g = Graphics.FromImage(returnValue);
                // Drawing the original through imageAttributes is the step that applies the matrix
                // and gamma. The source and destination cover the full image, so nothing is
                // scaled.
                g.DrawImage(originalImage, new Rectangle(0, 0, returnValue.Width, returnValue.Height), 0, 0, originalImage.Width, originalImage.Height, GraphicsUnit.Pixel, imageAttributes);
                g.Flush();
                g.Dispose();

                imageAttributes.Dispose();
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a negative, or null for a null source. The matrix maps each colour channel c to
        /// 1 - c, so red 0.2 becomes 0.8. The 1 in the alpha column of the last row adds 1 to
        /// alpha, which saturates it, so every drawn pixel comes out fully opaque.
        /// </summary>
        public static Bitmap InvertImage(Bitmap originalImage)
        {
            Bitmap returnValue = null;

            if (originalImage != null)
            {
                returnValue = (Bitmap)originalImage.Clone();
                ColorMatrix ptsArray = new ColorMatrix(new float[][]
                {
                        new float[] {-1,0,0,0,0},
                        new float[] {0,-1,0,0,0},
                        new float[] {0,0,-1,0,0},
                        new float[] {0,0,0,1,0},
                        new float[] {1,1,1,1,1}
                });

                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.ClearColorMatrix();
                imageAttributes.SetColorMatrix(ptsArray, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                Graphics g = Graphics.FromImage(returnValue);
                g.DrawImage(originalImage, new Rectangle(0, 0, returnValue.Width, returnValue.Height), 0, 0, originalImage.Width, originalImage.Height, GraphicsUnit.Pixel, imageAttributes);
                g.Dispose();
            }
            return returnValue;
        }

        // Convert RGB color to HSV (Hue, Saturation and Value)
        public static HSV ColorToHSV(Color color)
        {
            HSV returnValue = new HSV();
            int max = Math.Max(color.R, Math.Max(color.G, color.B));
            int min = Math.Min(color.R, Math.Min(color.G, color.B));

            // GetHue returns degrees from 0 up to but not including 360, and 0 for greys.
            returnValue.Hue = color.GetHue();
            // Saturation is (max - min) / max, taken as 0 for black to avoid dividing by zero.
            // Example: RGB (200, 100, 50) gives hue 20, saturation 1 - 50/200 = 0.75 and value
            // 200/255 ≈ 0.78.
            returnValue.Saturation = max == 0 ? 0 : 1d - (1d * min / max);
            returnValue.Value = max / 255d;

            return returnValue;
        }

        // Convert HSV to RGB Color (Hue, Saturation and Value)
        // We need to give Hue value from 0 to 360, and Saturation and Value from 0 to 1.0
        public static Color ColorFromHSV(double hue, double saturation, double value)
        {
            // hi picks the 60-degree sector of the hue wheel and f is the position within that
            // sector; the modulo folds a hue of 360 back to sector 0. Example: hue 90 gives sector
            // 1 and f 0.5.
            int hi = Convert.ToInt32(Math.Floor(hue / 60)) % 6;
            double f = hue / 60 - Math.Floor(hue / 60);

            // With value scaled to 0 to 255, p is the lowest channel, q falls and t rises across
            // the sector. Example: hue 90, saturation 1 and value 1 give v 255, p 0, and q and t
            // both 127.5, which rounds to the even 128. Sector 1 then returns (128, 255, 0).
            value = value * 255;
            int v = Convert.ToInt32(value);
            int p = Convert.ToInt32(value * (1 - saturation));
            int q = Convert.ToInt32(value * (1 - f * saturation));
            int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));

            switch (hi)
            {
                case 0:
                    return Color.FromArgb(255, v, t, p);
                case 1:
                    return Color.FromArgb(255, q, v, p);
                case 2:
                    return Color.FromArgb(255, p, v, t);
                case 3:
                    return Color.FromArgb(255, p, q, v);
                case 4:
                    return Color.FromArgb(255, t, p, v);
                // Sector 5, hues from 300 up to 360, ends here, as does any other value of hi.
                default:
                    return Color.FromArgb(255, v, p, q);
            }
        }
        /// <summary>
        /// Copies the bitmap and overwrites the pixels on one side of aThreshold with one fixed
        /// marker colour, leaving the rest unchanged. Without aFlipLogic, pixels darker than the
        /// threshold are marked; with it, brighter ones are.
        /// </summary>
        public static Bitmap GetBinary(Bitmap aBitmap, float aThreshold, bool aFlipLogic)
        {
            // The Bitmap(Image) constructor makes a separate bitmap, so the caller's image is not
            // written to.
            Bitmap returnValue = new Bitmap(aBitmap);
            // Lock the bitmap's bits.  
            BitmapData bmpData = returnValue.LockBits(new Rectangle(0, 0, returnValue.Width, returnValue.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);

            int bytesPerPixel = 4;
            float brightness = 0;
            unsafe
            {
                byte* currentLine = null;
                for (int y = 0; y < bmpData.Height; y++)
                {
                    currentLine = ((byte*)bmpData.Scan0 + (y * bmpData.Stride));
                    for (int x = 0; x < bmpData.Width; x++)
                    {
                        int xOffset = x * bytesPerPixel;

                        Color lColor = Color.FromArgb(currentLine[xOffset + 2], currentLine[xOffset + 1], currentLine[xOffset]);
                        brightness = lColor.GetBrightness();

                        // Both comparisons are strict, so a pixel whose brightness equals the
                        // threshold is never marked.
                        if (!aFlipLogic)
                        {
                            if (brightness < aThreshold)
                            {
                                currentLine[xOffset + 3] = 0;
                                currentLine[xOffset + 2] = 11;
                                currentLine[xOffset + 1] = 255;
                                currentLine[xOffset] = 3;
                            }
                        }
                        else
                        {
                            if (brightness > aThreshold)
                            {
                                currentLine[xOffset + 3] = 0;
                                currentLine[xOffset + 2] = 11;
                                currentLine[xOffset + 1] = 255;
                                currentLine[xOffset] = 3;
                            }
                        }
                    }
                }
            }
            returnValue.UnlockBits(bmpData);

            return returnValue;
        }

        /// <summary>
        /// Marks, with the same colour as GetBinary, every pixel whose brightness lies within 33.3%
        /// of the nearest level in RootBrightnessLevels. If that list is empty every pixel is
        /// marked, because PercentageFromKnownRootLevel then returns 0.
        /// </summary>
        public static Bitmap GetBinaryOfRoots(Bitmap aBitmap)
        {
            Bitmap returnValue = new Bitmap(aBitmap, aBitmap.Width, aBitmap.Height);
            // Lock the bitmap's bits.  
            BitmapData bmpData = returnValue.LockBits(new Rectangle(0, 0, returnValue.Width, returnValue.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);

            int bytesPerPixel = 4;
            float brightness = 0;
            unsafe
            {
                byte* currentLine = null;
                for (int y = 0; y < bmpData.Height; y++)
                {
                    currentLine = ((byte*)bmpData.Scan0 + (y * bmpData.Stride));
                    for (int x = 0; x < bmpData.Width; x++)
                    {
                        int xOffset = x * bytesPerPixel;

                        Color lColor = Color.FromArgb(currentLine[xOffset + 2], currentLine[xOffset + 1], currentLine[xOffset]);
                        brightness = lColor.GetBrightness();

                        // Example: with the single level 0.3, a brightness between about 0.2 and
                        // 0.4 gives a relative distance under 0.333 and is marked.
                        if (PercentageFromKnownRootLevel(brightness) < 0.333f)
                        {
                            currentLine[xOffset + 3] = 0;
                            currentLine[xOffset + 2] = 11;
                            currentLine[xOffset + 1] = 255;
                            currentLine[xOffset] = 3;
                        }
                    }
                }
            }
            returnValue.UnlockBits(bmpData);

            return returnValue;
        }

        /// <summary>
        /// Starts empty. Its contents decide what GetBinaryOfRoots marks, and being static it is
        /// shared by every caller.
        /// </summary>
        public static List<float> RootBrightnessLevels = new List<float>() { };

        /// <summary>
        /// Returns the smallest relative distance |aValue / level - 1| to any known level, as a
        /// fraction. Example: levels 0.4 and 0.6 with aValue 0.5 give 0.25 and about 0.167, so
        /// 0.167 is returned.
        /// </summary>
        public static float PercentageFromKnownRootLevel(float aValue)
        {
            float returnValue = float.MaxValue;
            foreach (float i in RootBrightnessLevels)
            {
                float knowLevel = i;
                float percentFrom = Math.Abs(aValue / knowLevel - 1);
                if (percentFrom < returnValue)
                {
                    returnValue = percentFrom;
                }
            }
            // A result still at the sentinel means the list had no levels, which is reported as 0,
            // an exact match.
            if (returnValue == float.MaxValue)
            {
                returnValue = 0;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the fraction of pixels, from 0 to 1, on one side of aThreshold. aUseOldMethod
        /// true counts darker pixels, matching GetBinary with aFlipLogic false; false counts
        /// brighter ones. Example: 2500 counted pixels in a 100 by 100 bitmap give 0.25.
        /// </summary>
        public static float GetBinaryPercStat(Bitmap aBitmap, float aThreshold, bool aUseOldMethod)
        {
            float returnValue = 0;
            int whitePixels = 0;
            int totalPixels = 0;

            // Lock the bitmap's bits.  
            BitmapData bmpData = aBitmap.LockBits(new Rectangle(0, 0, aBitmap.Width, aBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);

            int bytesPerPixel = 4;
            int heightInPixels = bmpData.Height;
            float brightness = 0;

            unsafe
            {
                byte* currentLine = null;
                for (int y = 0; y < heightInPixels; y++)
                {
                    currentLine = ((byte*)bmpData.Scan0 + (y * bmpData.Stride));
                    for (int x = 0; x < bmpData.Width; x++)
                    {
                        int xOffset = x * bytesPerPixel;
                        Color lColor = Color.FromArgb(currentLine[xOffset + 2], currentLine[xOffset + 1], currentLine[xOffset]);
                        brightness = lColor.GetBrightness();

                        if (aUseOldMethod)
                        {
                            if (brightness < aThreshold)
                            {
                                whitePixels += 1;
                            }
                        }
                        else
                        {
                            if (brightness > aThreshold)
                            {
                                whitePixels += 1;
                            }
                        }
                    }
                }
                totalPixels = (bmpData.Height * bmpData.Width);
            }
            aBitmap.UnlockBits(bmpData);
            bmpData = null;
            returnValue = (float)whitePixels / (float)totalPixels;

            return returnValue;
        }

        /// <summary>
        /// Builds a histogram keyed by packed ARGB value that counts how often each colour occurs,
        /// read through GetPixel. Pixels with both red and blue at 255, such as white or magenta,
        /// are left out.
        /// </summary>
        public static SortedList<int, int> GetPalleteStats(Bitmap aSampleArea)
        {
            SortedList<int, int> returnValue = new SortedList<int, int>();

            float test = 0;

            for (int y = 0; y < aSampleArea.Height; y++)
            {
                for (int x = 0; x < aSampleArea.Width; x++)
                {
                    Color g = aSampleArea.GetPixel(x, y);
                    if (g.R != 255 || g.B != 255)
                    {
                        test += g.GetBrightness();
                        int argb = g.ToArgb();
                        if (!returnValue.ContainsKey(argb))
                        {
                            returnValue.Add(argb, 1);
                        }
                        else
                        {
                            returnValue[argb] = returnValue[argb] + 1;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Reduces a histogram from GetPalleteStats to the brightest, darkest and count-weighted
        /// mean brightness. Example: 3 pixels of brightness 0.4 and 1 of 0.8 give a mean of (1.2 +
        /// 0.8) / 4 = 0.5.
        /// </summary>
        public static ThresholdStats GetThresholdStats(SortedList<int, int> aColorStats)
        {
            ThresholdStats returnValue = new ThresholdStats();
            float addedBrightness = 0;
            int brightnessValues = 0;
            // Darkest starts high so the first qualifying colour replaces it; if no colour
            // qualifies it stays float.MaxValue and Brightest stays 0.
            returnValue.Darkest = float.MaxValue;
            // The non-generic enumerator returns Key and Value as objects, hence the casts below.
            IDictionaryEnumerator x = (IDictionaryEnumerator)aColorStats.GetEnumerator();
            while (x.MoveNext())
            {
                Color y = Color.FromArgb((int)x.Key);
                // Both tests must pass, so a colour is used only if none of R, G and B is exactly
                // 0 or exactly 255; black, white and pure primaries are left out.
                if (y.R != 0 && y.B != 0 && y.G != 0)
                {
                    if (y.R != 255 && y.B != 255 && y.G != 255)
                    {
                        if (y.GetBrightness() > returnValue.Brightest)
                        {
                            returnValue.Brightest = y.GetBrightness();
                        }
                        if (y.GetBrightness() < returnValue.Darkest)
                        {
                            returnValue.Darkest = y.GetBrightness();
                        }
                        addedBrightness = addedBrightness + (y.GetBrightness() * (int)x.Value);
                        brightnessValues = brightnessValues + (int)x.Value;
                    }
                }
            }
            // With every colour skipped this is 0 / 0 in float arithmetic, giving NaN.
            returnValue.AverageBrightness = addedBrightness / brightnessValues;

            return returnValue;
        }

        /// <summary>
        /// Divides by the background image's horizontal DPI to get inches, then multiplies by the
        /// canvas's scaleText and divides by its Zoom. Example: 300 pixels at 150 DPI with
        /// scaleText 1 and Zoom 2 give 2 × 0.5 = 1.
        /// </summary>
        public static float PixelToUOM(float aPixel, ScanCanvas aControl)
        {
            return (float)((aPixel / aControl.BackgroundImage.HorizontalResolution) * (aControl.scaleText / aControl.Zoom));
        }

        /// <summary>
        /// Computes mm × DPI / 25.4. Example: 25.4 mm at 100 DPI gives 100 pixels.
        /// </summary>
        public static float MMToPixels(float aMM, float aDPI)
        {
            return InchesToPixels(aMM, aDPI) / 25.4F;
        }

        public static float InchesToPixels(float aInches, float aDPI)
        {
            return aInches * aDPI;
        }

        /// <summary>
        /// Inverse of MMToPixels: 100 pixels at 100 DPI is 1 inch, or 25.4 mm. A DPI of 0 gives
        /// infinity or NaN rather than an exception, since this is float division.
        /// </summary>
        public static float PixelsToMM(float aPixels, float aDPI)
        {
            return PixelsToInches(aPixels, aDPI) * 25.4F;
        }

        public static float PixelsToInches(float aPixels, float aDPI)
        {
            return aPixels / aDPI;
        }

        /// <summary>
        /// Converts every fully opaque pixel to Lab and grows a radius around the first root colour
        /// until enough pixels fall inside it. It reports that radius as Wonder and the mean
        /// position of those pixels as MostSimilarToRootColorPoint. The area needs at least one
        /// opaque pixel: with none, the target is 0, the loop is skipped and Average throws
        /// InvalidOperationException.
        /// </summary>
        public static SnapToPointStatistics GetSnapToPointStatistics(Bitmap aSampleArea, Color[] aRootColors)
        {
            SnapToPointStatistics returnValue = new SnapToPointStatistics();

            int height = aSampleArea.Height;
            int width = aSampleArea.Width;

            CIELab[] rootColors = new CIELab[aRootColors.Length];
            for (int i = 0; i < rootColors.Length; i++)
            {
                rootColors[i] = ColorSpaceHelper.RGBtoLab(aRootColors[i]);
            }

            List<PixelAndColor> labPixelsInSampleArea = new List<PixelAndColor>();
            List<double> euclideanNumbers = new List<double>();

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color lColor = aSampleArea.GetPixel(x, y);
                    // Only pixels with alpha 255 count, so transparent parts are left out, such as
                    // the outside of a circle from getRoundBitmapClip.
                    if (lColor.A == 255)
                    {
                        CIELab labColor = ColorSpaceHelper.RGBtoLab(lColor);
                        labPixelsInSampleArea.Add(new PixelAndColor(labColor, new Point(x, y)));
                    }
                }
            }

            // Truncation to int means the target count rounds down, e.g. 119 opaque pixels gives
            // 2. It is at least one pixel where there is one, so the mean below has something to
            // average.
            int percentOfTotalForProcessing = Math.Min(labPixelsInSampleArea.Count, Math.Max(1, (int)((float)labPixelsInSampleArea.Count * .025)));
            int percentOfTotalForBackgrounProcessing = labPixelsInSampleArea.Count - percentOfTotalForProcessing;

            double FloatStep = 1;
            double wonder = 0;
            IEnumerable<PixelAndColor> temp = new List<PixelAndColor>();

            // Grows the colour radius one Lab unit at a time until at least 2.5% of the opaque
            // pixels fall inside it. Example: 4000 opaque pixels gives a target of 100, and fewer
            // than 40 give a target of 1.
            while (temp.Count() < percentOfTotalForProcessing)
            {
                // The radius only grows, so the loop stops the first time the target is met; each
                // step filters the whole pixel list again.
                wonder = wonder + FloatStep;
                // Only rootColors[0] is compared, and the test is strict, so a pixel exactly at
                // the radius is not counted until the next step.
                temp = labPixelsInSampleArea.FindAll(x => GetEuclideanNumberForColor(x.Color, rootColors[0]) < wonder).ToArray();
            }

            // The snap point is the centroid of the matches, truncated to whole pixels. Example:
            // matches at x 10, 11 and 13 give 34 / 3 ≈ 11.3, so 11.
            int mostSimilarX = (int)(temp.Average(x => x.Point.X));
            int mostSimilarY = (int)(temp.Average(x => x.Point.Y));
            returnValue.Wonder = wonder;
            returnValue.MostSimilarToRootColorPoint = new Point(mostSimilarX, mostSimilarY);

            return returnValue;
        }

        /// <summary>
        /// Measures how far root-coloured pixels reach left, right, up and down from
        /// aSuggestedCenter and builds a refined centre from the four edge points. It returns {
        /// PointF centre, float width }. Any exception is logged, and the values held at that
        /// moment are returned, with the centre still PointF.Empty.
        /// </summary>
        public static object[] findCenterOfRoot(Bitmap aSampleArea, Point aSuggestedCenter, Color[] aRootColors, double aWonder)
        {
            PointF returnPoint = PointF.Empty;
            float returnValue = 0;
            try
            {
                returnValue = 0;

                float leftRun = 0;
                float rightRun = 0;
                float upRun = 0;
                float downRun = 0;

                CIELab[] rootColors = new CIELab[aRootColors.Length];
                for (int i = 0; i < rootColors.Length; i++)
                {
                    rootColors[i] = ColorSpaceHelper.RGBtoLab(aRootColors[i]);
                }

                // Each call returns the run length of root-coloured pixels from the centre in one
                // direction.
                leftRun = GetSoilBoundry(aSampleArea, aSuggestedCenter, rootColors, 20, SoilBoundryDirection.Left);
                rightRun = GetSoilBoundry(aSampleArea, aSuggestedCenter, rootColors, 20, SoilBoundryDirection.Right);
                upRun = GetSoilBoundry(aSampleArea, aSuggestedCenter, rootColors, 20, SoilBoundryDirection.Up);
                downRun = GetSoilBoundry(aSampleArea, aSuggestedCenter, rootColors, 20, SoilBoundryDirection.Down);

                // P1 to P4 are the left, top, right and bottom points where the run of root colour
                // ends.
                PointF P1 = new PointF(aSuggestedCenter.X - leftRun, (float)aSuggestedCenter.Y);
                PointF P2 = new PointF((float)aSuggestedCenter.X, aSuggestedCenter.Y - upRun);
                PointF P3 = new PointF(aSuggestedCenter.X + rightRun, (float)aSuggestedCenter.Y);
                PointF P4 = new PointF((float)aSuggestedCenter.X, aSuggestedCenter.Y + downRun);

                // GetPointBetween combines the left and top edge points, and then the right and
                // bottom ones; those two results are combined again for the final centre.
                PointF newCenterPoint1 = GeometryUtil.GetPointBetween(P1, P2);
                PointF newCenterPoint2 = GeometryUtil.GetPointBetween(P3, P4);

                PointF newFinalCenterPoint = GeometryUtil.GetPointBetween(newCenterPoint2, newCenterPoint1);

                returnValue = (float)GeometryUtil.GetDistance(newCenterPoint1, newCenterPoint2);

                // distH1 spans from left to right and distV1 from top to bottom; distH2 joins the
                // left and top points and distV2 the right and bottom ones.
                float distH1 = (float)GeometryUtil.GetDistance(P1, P3);
                float distV1 = (float)GeometryUtil.GetDistance(P2, P4);

                float distH2 = (float)GeometryUtil.GetDistance(P1, P2);
                float distV2 = (float)GeometryUtil.GetDistance(P3, P4);

                List<float> allDistances = new List<float>();
                allDistances.Add(distH1);
                allDistances.Add(distV1);
                allDistances.Add(distH2);
                allDistances.Add(distV2);

                // The width is the smallest of the four
                // edge distances, so the narrower cross-section of the root is reported.
                returnValue = allDistances.Min();

                Console.WriteLine("FindCenterOfRoot: " + newFinalCenterPoint + ", " + aSuggestedCenter + " size: " + returnValue);

                returnPoint = new PointF(newFinalCenterPoint.X, newFinalCenterPoint.Y);
            }
            catch (Exception err)
            {
                Console.WriteLine("Error:" + err.ToString());
            }

            // The values are boxed, so callers cast element 0 to PointF and element 1 to float.
            return new object[] { returnPoint, returnValue };
        }

        /// <summary>
        /// Direction in which GetSoilBoundry walks from the centre.
        /// </summary>
        private enum SoilBoundryDirection
        {
            Up = 1,
            Down = 2,
            Left = 3,
            Right = 4
        }

        /// <summary>
        /// Reads Lab colours in a straight line from aSuggestedCenter, starting with the centre
        /// pixel, towards the edge of the sample area in the given direction. A centre outside the
        /// bitmap makes GetPixel throw, and findCenterOfRoot catches that.
        /// </summary>
        private static float GetSoilBoundry(Bitmap aSampleArea, Point aSuggestedCenter, CIELab[] aRootColors, double aColorWonder, SoilBoundryDirection aDirection)
        {
            List<CIELab> labColors = new List<CIELab>();
            if (aDirection == SoilBoundryDirection.Left)
            {
                for (int i = aSuggestedCenter.X; i > 0; i--)
                {
                    Color lColor = aSampleArea.GetPixel(i, aSuggestedCenter.Y);
                    CIELab labColor = ColorSpaceHelper.RGBtoLab(lColor);
                    labColors.Add(labColor);
                }
            }
            else if (aDirection == SoilBoundryDirection.Right)
            {
                for (int i = aSuggestedCenter.X; i < aSampleArea.Width; i++)
                {
                    Color lColor = aSampleArea.GetPixel(i, aSuggestedCenter.Y);
                    CIELab labColor = ColorSpaceHelper.RGBtoLab(lColor);
                    labColors.Add(labColor);
                }
            }
            else if (aDirection == SoilBoundryDirection.Down)
            {
                for (int i = aSuggestedCenter.Y; i < aSampleArea.Height; i++)
                {
                    Color lColor = aSampleArea.GetPixel(aSuggestedCenter.X, i);
                    CIELab labColor = ColorSpaceHelper.RGBtoLab(lColor);
                    labColors.Add(labColor);
                }
            }
            else if (aDirection == SoilBoundryDirection.Up)
            {
                for (int i = aSuggestedCenter.Y; i > 0; i--)
                {
                    Color lColor = aSampleArea.GetPixel(aSuggestedCenter.X, i);
                    CIELab labColor = ColorSpaceHelper.RGBtoLab(lColor);
                    labColors.Add(labColor);
                }
            }

            double average = labColors.Average(x => GetEuclideanNumberForColor(x, aRootColors[0]));

            // Counts only the leading run within aColorWonder of the first root colour. Example:
            // distances 5, 12, 18, 25 and 9 with a radius of 20 give 3, because counting stops at
            // the first miss even though a later pixel matches again.
            return labColors.TakeWhile(x => GetEuclideanNumberForColor(x, aRootColors[0]) < aColorWonder).Count();
        }

        /// <summary>
        /// Finds how wide a radius around the first root colour must be to cover 90% of the opaque
        /// pixels and returns that radius as a fraction of 450 Lab units, not as a pixel count.
        /// Example: if 90% of the pixels lie within 45 Lab units, the loop stops just past 0.1.
        /// </summary>
        public static double GetRootPixels(Bitmap aSampleArea, Color[] aRootColors)
        {
            GraphicsUtil.SnapToPointStatistics returnValue = new GraphicsUtil.SnapToPointStatistics();

            int height = aSampleArea.Height;
            int width = aSampleArea.Width;

            CIELab[] rootColors = new CIELab[aRootColors.Length];
            for (int i = 0; i < rootColors.Length; i++)
            {
                rootColors[i] = ColorSpaceHelper.RGBtoLab(aRootColors[i]);
            }

            List<PixelAndColor> labPixelsInSampleArea = new List<PixelAndColor>();
            List<double> euclideanNumbers = new List<double>();

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color lColor = aSampleArea.GetPixel(x, y);
                    if (lColor.A == 255)
                    {
                        CIELab labColor = ColorSpaceHelper.RGBtoLab(lColor);
                        labPixelsInSampleArea.Add(new PixelAndColor(labColor, new Point(x, y)));
                    }
                }
            }

            // The target is truncated, so 1000 opaque pixels give 900. Fewer than 2 opaque pixels
            // give 0; the loop is then skipped and Average below throws on the empty set.
            int percentOfTotalForProcessing = (int)((float)labPixelsInSampleArea.Count() * .9);

            double FloatStep = .001;
            double wonder = 0;
            IEnumerable<PixelAndColor> temp = new List<PixelAndColor>();

            while (temp.Count() < percentOfTotalForProcessing)
            {
                wonder = wonder + FloatStep;
                // Dividing by 450 makes each 0.001 step worth 0.45 Lab units. Every step filters
                // the whole list again, so reaching 0.2 takes 200 passes.
                temp = labPixelsInSampleArea.FindAll(x => GetEuclideanNumberForColor(x.Color, rootColors[0]) / 450 < wonder).ToArray();
            }

            int mostSimilarX = (int)(temp.Average(x => x.Point.X));
            int mostSimilarY = (int)(temp.Average(x => x.Point.Y));
            returnValue.MostSimilarToRootColorPoint = new Point(mostSimilarX, mostSimilarY);

            return wonder;
        }
    }
}
