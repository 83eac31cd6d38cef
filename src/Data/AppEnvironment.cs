using System;
using System.Xml.Serialization;
using System.IO;

namespace RootSnap.Data
{
    /// <summary>
    /// Holds app-wide settings as static fields. XmlSerializer only writes instance members, so
    /// none of these statics are serialized, with or without XmlIgnore.
    /// </summary>
    public class AppEnvironment
    {
        #region Properties

        [XmlIgnore]
        public static bool Debug = false;

        [XmlIgnore]
        public static object[] DebugData = new object[] { };

        #endregion

        #region Static Variables

        [XmlIgnore]
        public static Project CurrentProject = null;

        #endregion

        #region App Variables

        public static bool SplitRoots = false;
        public static float SelectPointRange = 2.0f; // used to determine if user clicked on a point.
        public static float DockPointRange = 3.0f; // used to determine how far away the root points can be to auto snap together
        public static float MinimumPointSpacing = 1.0f; // used when removing points due to too much interval storage on the path
        public static float AutoMeasureCertaintyTollerance = 90.0f;  // at what percentage of confidence should we stop measuring the system.
        public static bool AutoMeasure = true;  // should we measure the system automatically
        /// <summary>
        /// Starts at -1 and is never read or written in this class; SnapPointRange holds the value
        /// actually used.
        /// </summary>
        private static float mSnapPointRange = -1f;
        /// <summary>
        /// The three ranges below start at the same default of 3.0 in image units.
        /// </summary>
        public static bool SnapRangeAutomatic = true;  // automatically update the range based on the size of the image
        public static bool DeletePointRangeAutomatic = true;  // automatically update the range based on the size of the image
        public static bool LockPointRangeAutomatic = true;  // automatically update the range based on the size of the image
        public static float SnapPointRange = 3.0f; // used to find points to snap the drag point to
        public static float DeletePointRange = 3.0f; // used to find points to delete
        public static float LockPointRange = 3.0f; // used to find points to lock
        public static bool SnapToRoot = true;
        public static bool FullScreen = false;
        #endregion
        #region methods

        /// <summary>
        /// Returns the RootSnap folder under the user's documents, with a trailing backslash so a
        /// file name can be appended directly. Creates the folder on first use; CreateDirectory
        /// throws if it cannot.
        /// </summary>
        public static String GetDefaultFolder()
        {
            String lFolder = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RootSnap") + Path.DirectorySeparatorChar;
            if (!Directory.Exists(lFolder))
            {
                Directory.CreateDirectory(lFolder);
            }
            return lFolder;
        }


        #endregion

    }
}
