// Strongly typed access to Properties/Resources.resx, in the form Visual Studio's resource
// generator writes.
using System;
using System.Globalization;
using System.Resources;

namespace RootSnap.Properties
{
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("RootSnap.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Background_Icon_Large
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Background_Icon_Large", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Background_Icon_Selected_Large
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Background_Icon_Selected_Large", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ColorPanel
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ColorPanel", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_AddPoint
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_AddPoint", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_AddPoint_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_AddPoint_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Brightness
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Brightness", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Brightness_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Brightness_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Color
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Color", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Color_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Color_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Contrast
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Contrast", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Contrast_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Contrast_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_FullScreen
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_FullScreen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Gamma
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Gamma", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Gamma_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Gamma_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_LockPoints
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_LockPoints", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_LockPoints_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_LockPoints_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_NormalizeScreen
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_NormalizeScreen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Redo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Redo", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Redo_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Redo_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Redo_Down
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Redo_Down", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_RemovePoint
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_RemovePoint", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_RemovePoint_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_RemovePoint_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Root_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Root_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Roots
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Roots", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_ShowPixels
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_ShowPixels", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_ShowPixels_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_ShowPixels_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Undo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Undo", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Undo_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Undo_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Undo_Down
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Undo_Down", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Wand
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Wand", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Icon_Wand_Disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Icon_Wand_Disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap RotateImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RotateImage", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SnapToPointEx3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SnapToPointEx3", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SnapToPointEx4
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SnapToPointEx4", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SnapToPointEx7
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SnapToPointEx7", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Transparency
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Transparency", resourceCulture); }
        }

        internal static System.Drawing.Bitmap checkbox_checked
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("checkbox_checked", resourceCulture); }
        }

        internal static System.Drawing.Bitmap checkbox_unchecked
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("checkbox_unchecked", resourceCulture); }
        }

        internal static System.Drawing.Bitmap checkbox_unchecked_disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("checkbox_unchecked_disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap crop
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("crop", resourceCulture); }
        }

        internal static System.Drawing.Bitmap dpad
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dpad", resourceCulture); }
        }

        internal static System.Drawing.Bitmap estimaterootsoilratio_icon
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("estimaterootsoilratio_icon", resourceCulture); }
        }

        internal static System.Drawing.Bitmap estimaterootsoilratio_icon_disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("estimaterootsoilratio_icon_disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap measure
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("measure", resourceCulture); }
        }

        internal static System.Drawing.Bitmap measure_disabled
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("measure_disabled", resourceCulture); }
        }

        internal static System.Drawing.Bitmap sessions_empty
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("sessions_empty", resourceCulture); }
        }

        internal static System.IO.UnmanagedMemoryStream Click3
        {
            get { return ResourceManager.GetStream("Click3", resourceCulture); }
        }

        internal static System.IO.UnmanagedMemoryStream OriginalClick
        {
            get { return ResourceManager.GetStream("OriginalClick", resourceCulture); }
        }

        internal static System.IO.UnmanagedMemoryStream Click5
        {
            get { return ResourceManager.GetStream("Click5", resourceCulture); }
        }

        internal static System.IO.UnmanagedMemoryStream Delete
        {
            get { return ResourceManager.GetStream("Delete", resourceCulture); }
        }

        internal static System.IO.UnmanagedMemoryStream DeleteLots
        {
            get { return ResourceManager.GetStream("DeleteLots", resourceCulture); }
        }
    }
}
