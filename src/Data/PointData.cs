using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;

namespace RootSnap.Data
{
    /// <summary>
    /// This class stores information about points that are influenced by the brightness of the image.  This is a selected group of points.
    /// </summary>
    [Serializable]
    [XmlRoot("PointDataXML")]
    public class PointData : ICloneable
    {
        /// <summary>
        /// The Logic Version to make sure that the XML serialized files are used with the correct version of code
        /// </summary>
        [XmlElement("LogicVersion")]
        public int FormatVersion = 1;

        /// <summary>
        /// Method Some were automatically Measured; 0, All were automatically, 1
        /// </summary>
        [XmlElement("MappingMethod")]
        public int MappingMethod = 0;

        /// <summary>
        /// The values MappingMethod holds: 0 when the user placed or edited the point, 1 when it
        /// was measured automatically.
        /// </summary>
        public static class MappingMethodEnum
        {
            public const int User = 0;
            public const int Automatic = 1;
        }

        /// <summary>
        /// The location of the data Set in Screen Space 
        /// </summary>
        [XmlElement("Location")]
        public PointF Location = Point.Empty;

        /// <summary>
        /// The best angle found for this point and if necessary the graph
        /// </summary>
        [XmlElement("Angle")]
        public float Angle = -1;

        /// <summary>
        /// How confident is the auto root finder with Angle
        /// </summary>
        [XmlElement("RootCrawlConfidence")]
        public float RootCrawlConfidence = -1;

        /// <summary>
        /// The angle at which this point has been determined by the Brightness with confidence
        /// </summary>
        [XmlElement("BrightnessGradientConfidence")]
        public float BrightnessGradientConfidence = -1;

        /// <summary>
        /// The angle at which this point has been determined by the probability
        /// </summary>
        [XmlElement("BrightnessDistributionConfidence")]
        public float BrightnessDistributionConfidence = -1;

        /// <summary>
        /// This points seed size.
        /// </summary>
        [XmlElement("Size")]
        public Size Size = Size.Empty;

        /// <summary>
        /// This points seed offset.
        /// </summary>
        [XmlElement("Offset")]
        public Point Offset = Point.Empty;

        /// <summary>
        /// the diameter from surface at the location angle
        /// </summary>
        [XmlElement("Diameter")]
        public float Diameter = 0;

        /// <summary>
        /// if the Point is locked
        /// </summary>
        [XmlElement("Locked")]
        public bool Locked = false;

        /// <summary>
        /// Does the current point field contian the exported path...
        /// </summary>
        /// <returns></returns>
        public bool ContainsRootPath()
        {
            // A fresh point has Angle -1, so any other value means an angle was stored. This is an
            // exact float comparison, so only the literal -1 counts as unset.
            return !(Angle == -1);
        }

        /// <summary>
        /// Finds the point data within a referencing list of Point Data.
        /// </summary>
        /// <param name="aLocation">Location to find</param>
        /// <param name="aPointData">Data to search for the point</param>
        /// <returns></returns>
        public static PointData FindPointData(PointF aLocation, List<PointData> aPointData)
        {
            // Returns null when nothing matches, including on an empty list.
            PointData lPointData = null;
            for (int i = 0; i < aPointData.Count; i++)
            {
                PointData lPoint = aPointData[i];
                // Exact PointF equality, so a location that differs by any rounding will not
                // match. With duplicate locations the first one in the list wins.
                if (lPoint.Location == aLocation)
                {
                    lPointData = lPoint;
                    break;
                }
            }

            return lPointData;
        }

        /// <summary>
        /// Figures out which is the nearest 2 points from the list of points
        /// </summary>
        /// <param name="aPoints"></param>
        /// <returns></returns>
        public static List<Root.FindNearestPointResult> FindNeighborsFromPoint(List<Root.FindNearestPointResult> aPoints)
        {
            // Tracks the nearest (r1) and second nearest (r2) in one pass. When a new nearest is
            // found, the old nearest moves down to second place. For distances 5, 2, 3, r1 ends as
            // 2 and r2 as 3.
            Root.FindNearestPointResult r1 = null;
            Root.FindNearestPointResult r2 = null;
            foreach (var item in aPoints)
            {
                if (r1 == null || item.Distance < r1.Distance)
                {
                    r2 = r1;
                    r1 = item;
                }
                else if (r2 == null || item.Distance < r2.Distance)
                {
                    r2 = item;
                }
            }
            // The list always has two entries. Either can be null: both are null for an empty
            // input, and r2 is null for a single item.
            return new List<Root.FindNearestPointResult> { r1, r2 };
        }

        /// <summary>
        /// Does a linear search over the list of Points to Find a Point given a Location
        /// </summary>
        /// <param name="aLocation"></param>
        /// <param name="aPointData"></param>
        /// <returns></returns>
        public static int FindPointDataIndex(PointF aLocation, List<PointData> aPointData)
        {
            // Returns -1 when no location matches, so check for it before indexing. Matching
            // follows the same exact-equality, first-wins rule as FindPointData.
            int index = -1;
            for (int i = 0; i < aPointData.Count; i++)
            {

                PointData lPoint = aPointData[i];
                if (lPoint.Location == aLocation)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        #region ICloneable Members

        /// <summary>
        /// Every field is a value type, so the copy is fully independent of the original.
        /// FormatVersion is not copied and keeps its initializer of 1.
        /// </summary>
        public object Clone()
        {
            return new PointData
            {
                Angle = Angle,
                BrightnessDistributionConfidence = BrightnessDistributionConfidence,
                BrightnessGradientConfidence = BrightnessGradientConfidence,
                Diameter = Diameter,
                Location = Location,
                Locked = Locked,
                MappingMethod = MappingMethod,
                Offset = Offset,
                RootCrawlConfidence = RootCrawlConfidence,
                Size = Size
            };
        }

        #endregion
    }

    /// <summary>
    /// The mapping method of a point set by hand; the same value as MappingMethodEnum.User.
    /// </summary>
    public static class MappingMethod
    {
        public const int Manual = PointData.MappingMethodEnum.User;
    }
}
