using System;
using System.Collections.Generic;
using System.Drawing;

namespace RootSnap.Utilities.Colorimetry
{
    /// <summary>
    /// Conversions between sRGB and CIE L*a*b* under the D65 white point.
    /// </summary>
    public static class ColorSpaceHelper
    {
        /// <summary>
        /// The D65 reference white in XYZ, scaled so that Y is 100; RGBtoLab scales XYZ by 100 to
        /// match.
        /// </summary>
        private const double WhiteX = 95.047;
        private const double WhiteY = 100.0;
        private const double WhiteZ = 108.883;

        public static CIELab RGBtoLab(Color aColor)
        {
            double r = ToLinear(aColor.R / 255.0);
            double g = ToLinear(aColor.G / 255.0);
            double b = ToLinear(aColor.B / 255.0);

            // Linear sRGB to XYZ for D65. White (255, 255, 255) gives 95.047, 100, 108.883, so fx
            // = fy = fz = 1 and Lab is (100, 0, 0).
            double x = (r * 0.4124564 + g * 0.3575761 + b * 0.1804375) * 100.0;
            double y = (r * 0.2126729 + g * 0.7151522 + b * 0.0721750) * 100.0;
            double z = (r * 0.0193339 + g * 0.1191920 + b * 0.9503041) * 100.0;

            double fx = LabF(x / WhiteX);
            double fy = LabF(y / WhiteY);
            double fz = LabF(z / WhiteZ);

            return new CIELab(116.0 * fy - 16.0, 500.0 * (fx - fy), 200.0 * (fy - fz));
        }

        public static RGB LabtoRGB(CIELab aLab)
        {
            double fy = (aLab.L + 16.0) / 116.0;
            double fx = fy + aLab.A / 500.0;
            double fz = fy - aLab.B / 200.0;

            // Dividing by 100 brings XYZ back to 0..1, the range the inverse matrix expects.
            double x = LabFInverse(fx) * WhiteX / 100.0;
            double y = LabFInverse(fy) * WhiteY / 100.0;
            double z = LabFInverse(fz) * WhiteZ / 100.0;

            double r = x * 3.2404542 + y * -1.5371385 + z * -0.4985314;
            double g = x * -0.9692660 + y * 1.8760108 + z * 0.0415560;
            double b = x * 0.0556434 + y * -0.2040259 + z * 1.0572252;

            return new RGB(ToByte(r), ToByte(g), ToByte(b));
        }

        public static Color LabtoColor(CIELab aLab)
        {
            RGB rgb = LabtoRGB(aLab);
            return Color.FromArgb(rgb.Red, rgb.Green, rgb.Blue);
        }

        /// <summary>
        /// The mean of the colours, component by component; an empty list gives CIELab.Empty.
        /// </summary>
        public static CIELab MixColors(List<CIELab> aColors)
        {
            if (aColors == null || aColors.Count == 0)
            {
                return CIELab.Empty;
            }

            double l = 0, a = 0, b = 0;
            foreach (CIELab lab in aColors)
            {
                l += lab.L;
                a += lab.A;
                b += lab.B;
            }
            return new CIELab(l / aColors.Count, a / aColors.Count, b / aColors.Count);
        }

        private static double ToLinear(double aChannel)
        {
            return aChannel <= 0.04045 ? aChannel / 12.92 : Math.Pow((aChannel + 0.055) / 1.055, 2.4);
        }

        private static int ToByte(double aLinear)
        {
            double c = aLinear <= 0.0031308 ? aLinear * 12.92 : 1.055 * Math.Pow(aLinear, 1 / 2.4) - 0.055;
            // Colours outside the sRGB gamut are clamped channel by channel to 0..255.
            return (int)Math.Round(Math.Max(0, Math.Min(1, c)) * 255.0);
        }

        private static double LabF(double t)
        {
            // 216/24389 is about 0.008856 and 24389/27 about 903.3. Below the threshold a straight
            // line replaces the cube root and meets it at the threshold.
            return t > 216.0 / 24389.0 ? Math.Pow(t, 1.0 / 3.0) : (24389.0 / 27.0 * t + 16.0) / 116.0;
        }

        private static double LabFInverse(double t)
        {
            double t3 = t * t * t;
            // Compares t³ with the same threshold, so both pieces of LabF are inverted.
            return t3 > 216.0 / 24389.0 ? t3 : (116.0 * t - 16.0) / (24389.0 / 27.0);
        }
    }
}
