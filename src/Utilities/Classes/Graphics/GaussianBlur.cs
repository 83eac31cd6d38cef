using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace RootSnap.Utilities.Classes.Graphics
{
    /// <summary>
    /// A Gaussian blur along both axes (BlurType.Both) with a kernel of 2 * Radius + 1 taps; edges repeat the border
    /// pixel.
    /// </summary>
    public class GaussianBlur
    {
        public int Radius = 1;

        public GaussianBlur(int aRadius)
        {
            Radius = aRadius;
        }

        /// <summary>
        /// Returns a new 32-bit blurred bitmap; the source is left unchanged.
        /// </summary>
        public Bitmap ProcessImage(Bitmap aImage)
        {
            int width = aImage.Width;
            int height = aImage.Height;
            // Drawing into a new 32bpp ARGB bitmap lets any source format be read as one int per
            // pixel. For this format the stride is width * 4, so a single copy covers all rows.
            Bitmap source = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(source))
            {
                g.DrawImage(aImage, new Rectangle(0, 0, width, height));
            }

            BitmapData data = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            int[] pixels = new int[width * height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);

            double[] kernel = BuildKernel();
            // Two one-dimensional passes, rows then columns, equal the two-dimensional Gaussian at
            // 2 * (2r + 1) taps per pixel instead of (2r + 1)².
            pixels = Convolve(pixels, width, height, kernel, 1, 0);
            pixels = Convolve(pixels, width, height, kernel, 0, 1);

            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            source.UnlockBits(data);
            return source;
        }

        private double[] BuildKernel()
        {
            // A negative radius counts as 0, so the kernel is [1] and the image is only copied.
            int radius = Math.Max(Radius, 0);
            // Sigma is half the radius and at least 0.5. Radius 1 gives weights e^-2, 1, e^-2,
            // which become about 0.107, 0.787, 0.107 after scaling.
            double sigma = Math.Max(radius / 2.0, 0.5);
            double[] kernel = new double[radius * 2 + 1];
            double sum = 0;
            for (int i = -radius; i <= radius; i++)
            {
                kernel[i + radius] = Math.Exp(-(i * i) / (2 * sigma * sigma));
                sum += kernel[i + radius];
            }
            for (int i = 0; i < kernel.Length; i++)
            {
                // The weights sum to 1, so brightness is kept and each channel stays within 0..255
                // before it is packed.
                kernel[i] /= sum;
            }
            return kernel;
        }

        private static int[] Convolve(int[] aPixels, int aWidth, int aHeight, double[] aKernel, int aStepX, int aStepY)
        {
            int radius = aKernel.Length / 2;
            int[] result = new int[aPixels.Length];
            for (int y = 0; y < aHeight; y++)
            {
                for (int x = 0; x < aWidth; x++)
                {
                    double a = 0, r = 0, g = 0, b = 0;
                    for (int k = -radius; k <= radius; k++)
                    {
                        // Taps beyond the edge read the nearest border pixel.
                        int sx = Math.Min(Math.Max(x + k * aStepX, 0), aWidth - 1);
                        int sy = Math.Min(Math.Max(y + k * aStepY, 0), aHeight - 1);
                        int argb = aPixels[sy * aWidth + sx];
                        double w = aKernel[k + radius];
                        a += ((argb >> 24) & 0xFF) * w;
                        r += ((argb >> 16) & 0xFF) * w;
                        g += ((argb >> 8) & 0xFF) * w;
                        b += (argb & 0xFF) * w;
                    }
                    // Alpha goes into the top byte, so the packed int is negative when alpha is
                    // 128 or more; Marshal.Copy writes it back bit for bit.
                    result[y * aWidth + x] = ((int)Math.Round(a) << 24) | ((int)Math.Round(r) << 16) | ((int)Math.Round(g) << 8) | (int)Math.Round(b);
                }
            }
            return result;
        }
    }
}
