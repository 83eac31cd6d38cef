/*
 * Rescales a millimetre-based length, area or volume into a larger metric unit once it passes a
 * threshold, returning the new value and unit label through the ref parameters.
 */
using Ionic.Zip;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace RootSnap.Utilities
{
    public class StatUtil
    {
        #region ClassMethods
        public static void FixUOM(ref string aUOM, ref float aValue, bool aArea, bool aVolume)
        {
            // The incoming unit text is ignored; the result unit depends only on the flags, with
            // area checked before volume when both are set.
            aUOM = "mm";

            if (aArea == true) 
            {
                aUOM = "mm²";

                if (aValue > 10000000)
                {
                    aValue = aValue / 1000000;
                    aUOM = "m²";
                }
                else if (aValue > 1000)
                {
                    // For example an area of 2500 becomes 25 cm², while 1000 or less stays in mm².
                    aValue = aValue / 100;
                    aUOM = "cm²";
                }
            }
            else if (aVolume == true)
            {
                aUOM = "mm³";

                if (aValue > 1000000000)
                {
                    aValue = aValue / 1000000000;
                    aUOM = "m³";
                }
                else if (aValue > 1000)
                {
                    aValue = aValue / 1000;
                    aUOM = "cm³";
                }
            }
            else
            {
                aUOM = "mm";

                if (aValue > 10000)
                {
                    aValue = aValue / 1000;
                    aUOM = "m";
                }
                else if (aValue > 10)
                {
                    // For example a length of 25 becomes 2.5 cm.
                    aValue = aValue / 10;
                    aUOM = "cm";
                }
            }
        }
        #endregion
    }
}
