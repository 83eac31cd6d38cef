using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace RootSnap.Utilities
{
    public static class FontUtil
    {
        /// <summary>
        /// Picks a font size from the text length, scaled by Program.scaleFactor. For example,
        /// length 2 gives 32, length 3 gives 25, length 4 gives 22, length 7 gives 16, and 10 or more gives 8. At
        /// scaleFactor 1.5, the 16 case becomes 24. A new Font is created on every call.
        /// </summary>
        public static void ResizeFont(Control aControl)
        {
            if (aControl.Text.Length < 3)
            {
                aControl.Font = new Font(aControl.Font.FontFamily, 32 * Program.scaleFactor);
            }
            else if (aControl.Text.Length < 4)
            {
                aControl.Font = new Font(aControl.Font.FontFamily, 25 * Program.scaleFactor);
            }
            else if (aControl.Text.Length < 5)
            {
                aControl.Font = new Font(aControl.Font.FontFamily, 22 * Program.scaleFactor);
            }
            else if (aControl.Text.Length < 10)
            {
                aControl.Font = new Font(aControl.Font.FontFamily, 16 * Program.scaleFactor);
            }
            else
            {
                aControl.Font = new Font(aControl.Font.FontFamily, 8 * Program.scaleFactor);
            }
        }
    }
}
