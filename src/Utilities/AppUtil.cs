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
    }
}
