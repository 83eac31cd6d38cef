using System;

namespace RootSnap.Utilities.Colorimetry
{
    /// <summary>
    /// A colour in CIE L*a*b* (D65 white): L runs from 0 (black) to 100 (white), A from green to
    /// red and B from blue to yellow.
    /// </summary>
    public struct CIELab
    {
        public static readonly CIELab Empty = new CIELab(0, 0, 0);

        public double L;
        public double A;
        public double B;

        public CIELab(double aL, double aA, double aB)
        {
            L = aL;
            A = aA;
            B = aB;
        }
    }

    /// <summary>
    /// An sRGB colour with 0 to 255 channels.
    /// </summary>
    public struct RGB
    {
        public int Red;
        public int Green;
        public int Blue;

        public RGB(int aRed, int aGreen, int aBlue)
        {
            Red = aRed;
            Green = aGreen;
            Blue = aBlue;
        }
    }
}
