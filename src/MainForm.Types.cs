/*
 * Holds the main form's shared nested types: an event argument carrying a changed root and its
 * point, a container grouping point lists with their root, and enumerations for picking an image
 * adjustment or a point position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using RootSnap.Data;
using RootSnap.Plugins;
using RootSnap.Utilities;
using Ionic.Zip;
using System.Deployment.Application;


namespace RootSnap
{
    public partial class MainForm : Form
    {
        #region ClassVariables
        private static int lastGetUltimateParentRootCount = 0;
        
        #region nested classes
        public class RootDataChangedEventArgs : EventArgs
        {
            public Root RootUpdated = null;
            public PointF PointUpdated = PointF.Empty;

            /// <summary>
            /// The constructor does no checking, so a null root or an empty point is stored
            /// unchanged.
            /// </summary>
            public RootDataChangedEventArgs( Root aRoot, PointF aPoint )
            {
                RootUpdated = aRoot;
                PointUpdated = aPoint;
            }
        }

        private class PointPile
        {
            public List<PointF> Points = null;
            public List<Data.PointData> PointData = null;
            public Root Root = null;

            /// <summary>
            /// The constructor leaves Points, PointData and Root null, so callers must assign the
            /// lists before adding to them.
            /// </summary>
            public PointPile( )
            {
            }
           
        }
        #endregion
        #endregion

        #region Enumerations
        public enum ImageAdjustmentType
        {
            Unknown = 0,
            Brightness = 1,
            Contrast = 2,
            Gamma = 3,
            Threshold = 4,
        }

        private enum PointLocation
        {
            Unknown = 0,
            NW = 1,
            SW = 2,
            SE = 4,
            NE = 5,
        }
        #endregion
    }
}
