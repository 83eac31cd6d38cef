/*
 * Selects which axes a blur covers: both, horizontal, or vertical.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace RootSnap.Utilities.Classes.Graphics
{
    [Serializable]
    public enum BlurType { Both, HorizontalOnly, VerticalOnly };
}
