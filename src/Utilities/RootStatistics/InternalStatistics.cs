/*
 * Computes per-root measurements for a scan (length, average diameter, surface area, volume and
 * four angles) and returns them as titled, formatted Statistic records. GetStatistics copies a
 * root's own points, totals length and diameter through GetRootDetailTotals, and derives cylinder
 * area and volume from those totals. It then measures angles through getRootAngle, which offsets a
 * segment bearing by the current tube angle and folds the result with NormalizeAngle. The angle
 * code reads the tube from AppEnvironment.CurrentProject, so a project with a current tube must be
 * loaded first.
 */
namespace RootSnap.Utilities.RootStatistics
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using RootSnap.Data;
    using System.Windows.Forms;

    public class InternalStatistics
    {
        #region Utility
        /// <summary>
        /// Walks a root and all its descendants depth-first, adding into the one RootDetailTotals
        /// object it is given, so every recursive call accumulates into the same totals.
        /// </summary>
        public static RootDetailTotals GetRootDetailTotals(RootDetailTotals aRootDetailTotals, Root aRoot, Scan aScan)
        {
            PointF lastPoint = PointF.Empty;
            PointData data;
            double distance;
            foreach (PointF p in aRoot.Points)
            {
                // Only points that have matching PointData contribute a diameter and raise Count,
                // so Count can be lower than the number of points.
                data = PointData.FindPointData(p, aRoot.PointData);
                if (data != null)
                {
                    // Diameter is converted with both the horizontal and vertical DPI and
                    // averaged. For example, 10 px at 100 and 200 DPI gives the mean of the two mm
                    // values.
                    aRootDetailTotals.Diameter += ((GraphicsUtil.PixelsToMM(data.Diameter, aScan.ActualDPI.Width)+GraphicsUtil.PixelsToMM(data.Diameter, aScan.ActualDPI.Height))/2);
                    aRootDetailTotals.Count++;
                }
                else
                {
                    aRootDetailTotals.Diameter += 0;
                }
                // The first point has no predecessor, so length starts from the second point as
                // the sum of consecutive segment distances.
                if (lastPoint != PointF.Empty)
                {
                    distance = GeometryUtil.GetDistance(p, lastPoint, aScan);
                    aRootDetailTotals.Length += (float)distance;
                }
                lastPoint = p;
            }

            // Each child adds its own points, and every root below the top one adds one branch, so
            // BranchCount counts all descendants, not just direct children.
            foreach (Root r in aRoot.Roots)
            {
                aRootDetailTotals = GetRootDetailTotals(aRootDetailTotals, r, aScan);
                aRootDetailTotals.BranchCount++;
            }
            return aRootDetailTotals;
        }

        /// <summary>
        /// Entry point that starts from zeroed totals. A null root yields all zeros, and any NaN
        /// sum is replaced with 0 before returning.
        /// </summary>
        public static RootDetailTotals GetRootDetailTotals(Root aRoot, Scan aScan)
        {           
            RootDetailTotals detailTotals = new RootDetailTotals();
            if (aRoot != null)
            {
                detailTotals = GetRootDetailTotals(detailTotals, aRoot, aScan);
            }
            if (Single.IsNaN(detailTotals.Diameter))
            {
                detailTotals.Diameter = 0;
            }
            if (Single.IsNaN(detailTotals.BranchCount))
            {
                detailTotals.BranchCount = 0;
            }
            if (Single.IsNaN(detailTotals.Count))
            {
                detailTotals.Count = 0;
            }
            if (Single.IsNaN(detailTotals.Length))
            {
                detailTotals.Length = 0;
            }

            return detailTotals;
        }

        /// <summary>
        /// Running sums only. Average diameter is Diameter / Count, which callers compute
        /// themselves.
        /// </summary>
        public class RootDetailTotals
        {
            public float Diameter = 0;
            public float Length = 0;
            public int Count = 0;
            public int BranchCount = 0;
        }

        #endregion
        /// <summary>
        /// Builds eight statistics in a fixed order: length, area, volume, average diameter, root
        /// angle, branch angle, start tip angle and end tip angle. aGetTotals changes only the
        /// titles of length, area and volume.
        /// </summary>
        public static List<Statistic> GetStatistics(Root aRoot, bool aGetTotals, Scan aScan)
        {
            List<Statistic> statistics = new List<Statistic>();
            RootDetailTotals totals = null;
            Root formattedRoot;
            float totalLength, averageDiameter;
            Statistic rl, ad, ra, rvol, angle, branchangle, startangle, endangle;
            int cutoffIndex;
            float parentStart;
            // get the points and data from the drawn root
            formattedRoot = new Root();
            // The copy takes this root's points and data but not its child Roots, so the totals
            // below cover this root alone, without branches.
            formattedRoot.PointData.AddRange(aRoot.PointData);
            formattedRoot.Points.AddRange(aRoot.Points);

            totals = GetRootDetailTotals(formattedRoot, aScan);
            totalLength = totals.Length;
            // When no point has diameter data, this is 0 / 0 in float arithmetic, which gives NaN.
            // The check below turns it into 0.
            averageDiameter = totals.Diameter / totals.Count;
            // make sure that the values are reasonable - should not be neccesary, but just in case
            if (Single.IsNaN(totalLength))
            {
                totalLength = 0;
            }
            if (Single.IsNaN(averageDiameter))
            {
                averageDiameter = 0;
            }
            rl = new Statistic();
            rl.Data = totalLength;
            // FixUOM may rescale Data and set the unit through the ref arguments. The two flags
            // differ per statistic (false/false here, true/false for area, false/true for volume).
            StatUtil.FixUOM(ref rl.UOM, ref rl.Data, false, false);
            if (aGetTotals)
            {
                rl.Title = "Total Root Length";
            }
            else
            {
                rl.Title = "Root Length";
            }
            // Picks one decimal only when the rounded value has a single character. For example,
            // 7.4 rounds to "7" and shows as "7.4", while 12.3 rounds to "12" and shows as "12".
            if (rl.Data.ToString("0").Length == 1)
            {
                rl.FormatMask = "0.0";
            }
            else
            {
                rl.FormatMask = "0";
            }
            ad = new Statistic();
            ad.Data = averageDiameter;
            ad.Title = "Avg Diameter";
            StatUtil.FixUOM(ref ad.UOM, ref ad.Data, false, false);
            if (ad.Data.ToString("0").Length == 1)
            {
                ad.FormatMask = "0.0";
            }
            else
            {
                ad.FormatMask = "0";
            }
            
            
            ra = new Statistic();
            // Uses the unconverted averageDiameter and totalLength, not the FixUOM-adjusted values
            // in ad and rl, so each statistic's unit is fixed independently.
            ra.Data = GeometryUtil.CylinderArea(averageDiameter / 2, totalLength);
            StatUtil.FixUOM(ref ra.UOM, ref ra.Data, true, false);
            if (aGetTotals)
            {
                ra.Title = "Total Root Area";
            }
            else
            {
                ra.Title = "Root Area";
            }
            if (ra.Data.ToString("0").Length == 1)
            {
                ra.FormatMask = "0.0";
            }
            else
            {
                ra.FormatMask = "0";
            }
            rvol = new Statistic();
            // Same cylinder model as area: radius is half the average diameter and height is the
            // total length.
            rvol.Data = GeometryUtil.CylinderVolume(averageDiameter / 2, totalLength);
            StatUtil.FixUOM(ref rvol.UOM, ref rvol.Data, false, true);
            if (aGetTotals)
            {
                rvol.Title = "Total Root Volume";
            }
            else
            {
                rvol.Title = "Root Volume";
            }
            if (rvol.Data.ToString("0").Length == 1)
            {
                rvol.FormatMask = "0.0";
            }
            else
            {
                rvol.FormatMask = "0";
            }
            angle = new Statistic();
            angle.Title = "Root Angle";
            angle.FormatMask = "0°";
            angle.Data = 0;
            if(aRoot.Points.Count > 1)
            {
                // Overall direction, from the first point straight to the last, ignoring any bends
                // in between.
                angle.Data = getRootAngle(AppEnvironment.CurrentProject.CurrentTube.Angle,
                                            aRoot.Points[0],
                                            aRoot.Points[aRoot.Points.Count() - 1]);
            }
            startangle = new Statistic();
            startangle.Title = "Start Tip Angle";
            startangle.FormatMask = "0°";
            startangle.Data = 0;
            if(aRoot.Points.Count >= 2)
            {
                // Start tip uses the first segment, from the second point back to the first, as
                // the export does.
                startangle.Data = getRootAngle(AppEnvironment.CurrentProject.CurrentTube.Angle, 
                                            aRoot.Points[1],  
                                            aRoot.Points[0]);   
            }
            endangle = new Statistic();
            endangle.Title = "End Tip Angle";
            endangle.FormatMask = "0°";
            endangle.Data = 0;
            // End tip direction runs from the second-to-last point to the last, the reverse of how
            // the start tip is taken.
            if(aRoot.Points.Count >= 2)
                endangle.Data = getRootAngle(AppEnvironment.CurrentProject.CurrentTube.Angle, 
                                            aRoot.Points[aRoot.Points.Count() - 2],  
                                            aRoot.Points[aRoot.Points.Count() - 1]);
           
            
            branchangle = new Statistic();
            branchangle.FormatMask = "0°";
            branchangle.Title = "Branch Angle";
            branchangle.Data = 0;
            // A parent with at least three points is required so that one of the three neighbour
            // cases below always has valid indices.
            if (aRoot.Parent != null && aRoot.Points.Count > 1 && aRoot.Parent.Points.Count > 2)
            {

                // The junction is located by exact PointF equality, so the child's first (or else
                // last) point must be a point stored in the parent.
                cutoffIndex = aRoot.Parent.Points.IndexOf(aRoot.Points[0]);
                if (cutoffIndex == -1)
                {
                    cutoffIndex = aRoot.Parent.Points.IndexOf(aRoot.Points[aRoot.Points.Count - 1]);
                }

                if (cutoffIndex == -1)
                {
                    // error
                    branchangle.Data = 0;
                    // Side effect on the caller's root: when neither end point is found in the
                    // parent, the parent link is cleared.
                    aRoot.Parent = null;
                }
                else
                {
                    parentStart = 0;
                    // The parent's local direction at the junction uses the last segment at the
                    // parent's end, the first segment at its start, and otherwise spans from the
                    // point before the junction to the point after it.
                    if (cutoffIndex == aRoot.Parent.Points.Count - 1)
                    {
                        parentStart = getRootAngle(
                                                AppEnvironment.CurrentProject.CurrentTube.Angle,
                                                aRoot.Parent.Points[cutoffIndex - 1],
                                                aRoot.Parent.Points[cutoffIndex]);
                    }
                    else if (cutoffIndex == 0)
                    {
                        parentStart = getRootAngle(
                                                AppEnvironment.CurrentProject.CurrentTube.Angle,
                                                aRoot.Parent.Points[cutoffIndex],
                                                aRoot.Parent.Points[cutoffIndex + 1]);
                    }
                    else
                    {
                        parentStart = getRootAngle(
                                                AppEnvironment.CurrentProject.CurrentTube.Angle,
                                                aRoot.Parent.Points[cutoffIndex - 1],
                                                aRoot.Parent.Points[cutoffIndex + 1]);

                    }
                    // Adding parentStart to the tube angle makes the child's first segment be
                    // measured relative to the parent's local direction rather than the tube
                    // alone.
                    branchangle.Data = getRootAngle(AppEnvironment.CurrentProject.CurrentTube.Angle + parentStart,
                                        aRoot.Points[0],
                                        aRoot.Points[1]);
                    branchangle.Data = Math.Abs(branchangle.Data);
                }
            }

            statistics.Add(rl);
            statistics.Add(ra);
            statistics.Add(rvol);
            statistics.Add(ad);
            statistics.Add(angle);
            statistics.Add(branchangle);
            statistics.Add(startangle);
            statistics.Add(endangle);
            return statistics;
        }
        /// <summary>
        /// Turns the bearing from aFirstPoint to aLastPoint into an angle against the tube. For
        /// example, with a tube angle of 45 and a bearing of 30, this gives 90 - 45 + 30 = 75,
        /// which is kept as 75.
        /// </summary>
        public static float getRootAngle(float aTubeAngle, PointF aFirstPoint, PointF aLastPoint)
        {
            float angle = GeometryUtil.PointPairToBearingDegrees(aFirstPoint, aLastPoint);
            angle = 90 - aTubeAngle + angle;
            angle = NormalizeAngle(angle);
            return angle;
        }

        /// <summary>
        /// Folds an angle into 0..90 for inputs between -90 and 360. For example, 300 becomes 60,
        /// 200 becomes -20 and then 20, and 120 becomes 60.
        /// </summary>
        private static float NormalizeAngle(float aAngle)
        {
            float angle = aAngle;
            
            // normalize the angle to something realistic
            if (angle > 270) // 4th quadrant
            {
                angle = 360 - angle;
            }
            else if (angle > 180) // 3rd quadrant
            {
                angle = 180 - angle;
            }
            else if (angle > 90) // 2nd quadrant
            {
                angle = 180 - angle;
            }
            // change the value to be nonnegative
            angle = Math.Abs(angle);
            return angle;
        }
    }
}
