using System;
using System.Reflection;

namespace RootSnap.Utilities
{
    public static class AppUtil
    {
        /// <summary>
        /// The version of the program's own assembly.
        /// </summary>
        public static Version AssemblyVersion
        {
            get { return typeof(AppUtil).Assembly.GetName().Version; }
        }

        /// <summary>
        /// Opens a file or folder with the desktop's default application. Mono starts no document
        /// by shell execute, so on Unix it is handed to xdg-open.
        /// </summary>
        public static void OpenFile(string aPath)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                System.Diagnostics.Process.Start("xdg-open", "\"" + aPath + "\"");
            }
            else
            {
                System.Diagnostics.Process.Start(aPath);
            }
        }
    }
}
