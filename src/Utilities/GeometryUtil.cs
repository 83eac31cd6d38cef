/*
 * Provides geometry and number-series helpers: offsets, distances, midpoints, angle conversions,
 * moving a point along an angle, cylinder area and volume, and fitting one rectangle inside
 * another. GetRelativePosition fills a RelativePosition by running the private distance and angle
 * helpers on the same stored offset. The peak finders scan a float list for the widest run that
 * strictly rises then falls, or falls then rises, and report its indices in a FindPeaksResult,
 * whose Size and IsValid read those indices. The angle methods use different zero directions and
 * ranges, so their results are not interchangeable. The methods share no state and work only on
 * their arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using RootSnap.Data;

namespace RootSnap.Utilities
{
    /// <summary>
    /// Plain holder for an offset from a reference point, plus its length and angle.
    /// GetRelativePosition fills in all three.
    /// </summary>
    public class RelativePosition
    {
        private PointF mPosition;
        public PointF Position
        {
            get { return this.mPosition; }
            set { this.mPosition = value; }
        }

        private double mDistance;
        public double Distance
        {
            get { return this.mDistance; }
            set { this.mDistance = value; }
        }

        private double mAngle;
        public double Angle
        {
            get { return this.mAngle; }
            set { this.mAngle = value; }
        }
    }

    public class GeometryUtil
    {
        /// <summary>
        /// Index triple for a run in a float list. A default instance with every index 0 is what
        /// the peak finders return when no run wider than zero is found.
        /// </summary>
        public class FindPeaksResult
        {
            /// <summary>
            /// return size of actual list of numbers ( max - min ) + 1
            /// </summary>
            /// <returns></returns>
            public int Size()
            {
                int iSize = 0;
                // A result with FirstIndex and LastIndex both 0 counts as empty and gives 0.
                // Otherwise the count is inclusive, so First 2 and Last 6 give 5.
                if (LastIndex + FirstIndex != 0)
                {
                    iSize = (LastIndex - FirstIndex) + 1;
                }
                return iSize;
            }

            /// <summary>
            /// Checks that the peak is not empty and has at least two values on each side of MiddleIndex.
            /// </summary>
            /// <returns></returns>
            public bool IsValid()
            {
                bool bValid = true;
                // The first test rejects results such as the default 0,0,0. The next two require
                // at least two steps on each side of MiddleIndex, so First 0, Middle 2, Last 4
                // passes, while First 1, Middle 2, Last 5 fails because only one step lies left of
                // the middle.
                if (FirstIndex < 1 && MiddleIndex < 3 && LastIndex < 1)
                {
                    bValid = false;
                }
                else if (LastIndex - MiddleIndex < 2)
                {
                    bValid = false;
                }
                else if (MiddleIndex - FirstIndex < 2)
                {
                    bValid = false;
                }
                return bValid;
            }

            public int FirstIndex = 0;
            public int MiddleIndex = 0; // Peak index
            public int LastIndex = 0;
        }

        /// <summary>
        /// Find a local peak in the list of values equal to values.Min, greater than values.Max * rangeOfPeaks
        /// </summary>
        /// <param name="values"></param>
        /// <param name="rangeOfPeaks"></param>
        /// <returns></returns>
        public static List<float> FindPeaks(List<float> values, float rangeOfPeaks)
        {
            List<float> peaks = new List<float>();


            // The last element is never examined. An element equal to the list minimum is added
            // whenever that minimum is more than rangeOfPeaks below the maximum, as a fraction of
            // the maximum. For example, [4,1,3,1,5] with 0.5 gives 1 - 1/5 = 0.8 > 0.5 and returns
            // [1,1]. An empty list skips the loop and returns an empty list.
            for (int i = 0; i < (values.Count - 1); i++)
            {
                float currentNum = values[i];
                if (currentNum == values.Min())
                {
                    if ((1 - (values.Min() / values.Max())) > rangeOfPeaks) // minimum % change for a peak to be accepted as a boundary for an outlier
                    {
                        peaks.Add(currentNum);
                    }
                }
            }

            return peaks;
        }

        /// <summary>
        /// Find the highest peak within a list of points.
        /// </summary>
        /// <param name="aNumbers"></param>
        /// <returns></returns>
        public static FindPeaksResult FindLargestPositivePeak(List<float> aNumbers)
        {
            float fLowestMinVal = -1f;
            float fLowestMaxVal = -1f;
            int iLongestPeak = 0;
            int iFirst = 0;
            int iLast = -1;
            bool bOnMin = false;
            FindPeaksResult returner = new FindPeaksResult();

            //
            // detect a starting employ line
            //
            for (int i = 1; i < aNumbers.Count - 1; i++)
            {
                int MinOffset = i - 3;
                if ((i - 3) < 0)
                {
                    MinOffset = 3 + (i - 3);
                }
                int maxOffset = Math.Min(aNumbers.Count - i - 1, 3);
                int asymmetricOffset = Math.Min(MinOffset, maxOffset);
                var range1 = aNumbers.GetRange(i - asymmetricOffset, (asymmetricOffset + 1));
                float minAverage = range1.Average( s=> s);
                var range2 = aNumbers.GetRange(i, (asymmetricOffset + 1));
                float maxAverage =  range2.Average( s=> s);
                if (bOnMin)
                {
                    if (minAverage >= maxAverage)
                    {
                        fLowestMaxVal += 1;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    if (minAverage <= maxAverage)
                    {
                        fLowestMinVal += 1;
                    }
                    else
                    {
                        bOnMin = true;
                        fLowestMaxVal += 1;
                    }
                }
            }
            // For each interior index i, the code walks left while values keep rising toward i and
            // right while they keep falling away from it. This yields the strictly
            // rising-then-falling run through i, with iFirst at its lowest left index and iLast at
            // its furthest right index.
            for (int i = 1; i < aNumbers.Count - 1; i++)
            {
                int index = i;
                while (index > 0)
                {
                    index--;

                    // Ignore index 0.
                    if (aNumbers[index] < aNumbers[index + 1])
                    {
                        // Moving down away from the current value.
                        iFirst = index;
                        fLowestMinVal = aNumbers[index + 1];
                    }
                    else
                    {
                        break;
                    }
                }

                index = i;
                while (index < aNumbers.Count - 1)
                {
                    // Ignore index 0.
                    if (aNumbers[index + 1] < aNumbers[index])
                    {
                        // Moving down away from the current value.
                        iLast = (index + 1);
                        fLowestMaxVal = aNumbers[index];
                    }
                    else
                    {
                        break;
                    }

                    index++;
                }

                // Only a strictly wider run replaces the stored one, so ties keep the earliest
                // middle. For [1,3,5,4,2], i = 2 reaches First 0 and Last 4 with width 4, and i =
                // 3 does not exceed that, so the result is First 0, Middle 2, Last 4. Lists
                // shorter than three items skip the loop and return the empty default.
                if (((iLast - iFirst) > iLongestPeak))
                {
                    returner = new FindPeaksResult();
                    returner.FirstIndex = iFirst;
                    returner.LastIndex = iLast;
                    returner.MiddleIndex = i;
                    iLongestPeak = iLast - iFirst;
                }
            }
            return returner;
        }


        /// <summary>
        /// Mirror of FindLargestPositivePeak with the comparisons reversed, so it finds the widest
        /// valley. For example, [5,3,1,2,4] gives First 0, Middle 2, Last 4.
        /// </summary>
        public static FindPeaksResult FindLargestNegativePeak(List<float> aNumbers)
        {
            float fLowestMinVal = -1f;
            float fLowestMaxVal = -1f;
            int iLongestPeak = 0;
            int iFirst = 0;
            int iLast = -1;
            FindPeaksResult returner = new FindPeaksResult();

            // Same two-sided walk as FindLargestPositivePeak, but each side continues while values
            // rise away from i. A list shorter than three items returns the empty default.
            for (int i = 1; i < aNumbers.Count - 1; i++)
            {
                int index = i;

                // Decending to the higher number on the left
                {
                    while (index > 0)
                    {
                        index--;

                        // Ignore index 0.
                        if (aNumbers[index] > aNumbers[index + 1])
                        {
                            // Moving down away from the current value.
                            iFirst = index;
                            fLowestMaxVal = aNumbers[index + 1];
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // Decending to the higher number on the right
                {
                    index = i;
                    while (index < aNumbers.Count - 1)
                    {
                        // Ignore index 0.
                        if (aNumbers[index + 1] > aNumbers[index])
                        {
                            // Moving down away from the current value.
                            iLast = (index + 1);
                            fLowestMinVal = aNumbers[index];
                        }
                        else
                        {
                            break;
                        }

                        index++;
                    }
                }


                // A valley of equal width does not replace the stored one, so ties keep the
                // earliest MiddleIndex.
                if (((iLast - iFirst) > iLongestPeak))
                {
                    returner = new FindPeaksResult();
                    returner.FirstIndex = iFirst;
                    returner.LastIndex = iLast;
                    returner.MiddleIndex = i;
                    iLongestPeak = iLast - iFirst;
                }
            }
            return returner;
        }

        /// <summary>
        /// Calculates the scale at which a rectangle fits inside of another rectangle while maintaining the aspect ratio.
        /// </summary>
        public static float GetAspectRatio(float canvasWidth, float canvasHeight, float originalWidth, float originalHeight)
        {
            // Returns the smaller of the width and height ratios so that both sides fit. For a
            // canvas of 800x600 and an original of 1600x900 the ratios are 0.5 and about 0.67,
            // giving 0.5. A zero original side with a nonzero canvas side yields an infinite ratio
            // for that side, so the other side decides.
            float scale = canvasWidth / originalWidth;
            float scaleY = canvasHeight / originalHeight;
            return (scale < scaleY) ? scale : scaleY; // whichever scale is less gets returned
        }

        public static double GetAspectRatio(int canvasWidth, int canvasHeight, int originalWidth, int originalHeight)
        {
            // Both operands are cast to double so the ratio is not truncated by integer division.
            // For example, 800 over 1600 gives 0.5 rather than 0.
            double scale = (double)canvasWidth / (double)originalWidth;
            double scaleY = (double)canvasHeight / (double)originalHeight;
            return (scale < scaleY) ? scale : scaleY; // whichever scale is less gets returned
        }

        public static Size ResizeMaintainAspectRatio(int canvasWidth, int canvasHeight, int originalWidth, int originalHeight)
        {
            double scale = GetAspectRatio(canvasWidth, canvasHeight, originalWidth, originalHeight);
            // The int casts truncate the scaled sizes. Fitting 1600x900 into 800x600 uses scale
            // 0.5 and gives 800x450.
            int newWidth = (int)((float)originalWidth * scale);
            int newHeight = (int)((float)originalHeight * scale);
            return new Size(newWidth, newHeight);
        }

        public static RelativePosition GetRelativePosition(PointF point, PointF relativeTo)
        {
            RelativePosition rel = new RelativePosition();
            // The offset is point minus relativeTo. The distance and angle helpers both read this
            // stored offset, so Position has to be set before they run.
            rel.Position = new PointF(point.X - relativeTo.X, point.Y - relativeTo.Y);
            rel.Distance = GetDistance(rel);
            rel.Angle = GetAngle(rel);
            return rel;
        }


        public static PointF GetCenterOfPoints(PointF point1, PointF point2)
        {
            float x = (point1.X + point2.X) / 2.0f;
            float y = (point1.Y + point2.Y) / 2.0f;
            return new PointF(x, y);
        }

        private static double GetDistance(RelativePosition position)
        {
            // Euclidean length of the offset. An offset of (3,4) gives 5.
            return System.Math.Sqrt(((position.Position.X * position.Position.X) + (position.Position.Y * position.Position.Y)));
        }

        public static double GetAngle0to90(PointF position)
        {
            // Computes an arctangent inside the point's quadrant, so the result always lies
            // between 0 and 90 degrees. For example, (-1,-1) gives 45 and (2,0) gives 0. At (0,0)
            // the float division 0/0 gives NaN, so the result is NaN.
            double _angle;
            if (position.X < 0)
            {
                if (position.Y < 0)
                    _angle = System.Math.Atan((-position.Y) / (-position.X));
                else
                    _angle = System.Math.Atan((-position.X) / position.Y);
            }
            else
            {
                if (position.Y < 0)
                    _angle = System.Math.Atan(position.X / (-position.Y));
                else
                    _angle = System.Math.Atan(position.Y / position.X);
            }

            return ToDegree(_angle);
        }

        ///<summary>
        /// Gets the angle in degrees.
        /// </summary>
        ///<remarks>
        /// Rotated counterclockwise with 0 degrees facing east
        /// </remarks>
        public static double GetAngle(PointF position)
        {
            // Traced on the code, (0,-1) gives 0, (1,0) gives 90, (0,1) gives 180 and (-1,0) gives
            // 270. Each quadrant adds a multiple of 90 degrees to its arctangent, so results run
            // from 0 up to just under 360. At (0,0) the branch divides 0 by 0 and returns NaN.
            double _angle;
            if (position.X < 0)
            {
                if (position.Y < 0)
                    _angle = System.Math.Atan((-position.Y) / (-position.X)) + ToRadian(270);
                else
                    _angle = System.Math.Atan((-position.X) / position.Y) + ToRadian(180);
            }
            else
            {
                if (position.Y < 0)
                    _angle = System.Math.Atan(position.X / (-position.Y));
                else
                    _angle = System.Math.Atan(position.Y / position.X) + ToRadian(90);
            }

            return ToDegree(_angle);
        }

        /// <summary>
        /// Applies the same quadrant mapping as GetAngle(PointF) to the offset stored in a
        /// RelativePosition.
        /// </summary>
        private static double GetAngle(RelativePosition position)
        {
            double _angle;
            if (position.Position.X < 0)
            {
                if (position.Position.Y < 0)
                    _angle = System.Math.Atan((-position.Position.Y) / (-position.Position.X)) + ToRadian(270);
                else
                    _angle = System.Math.Atan((-position.Position.X) / position.Position.Y) + ToRadian(180);
            }
            else
            {
                if (position.Position.Y < 0)
                    _angle = System.Math.Atan(position.Position.X / (-position.Position.Y));
                else
                    _angle = System.Math.Atan(position.Position.Y / position.Position.X) + ToRadian(90);
            }

            return ToDegree(_angle);
        }

        public static double ToDegree(double radians)
        {
            // Pi radians gives 180 degrees, and ToRadian below reverses the conversion.
            return radians * (180.0d / System.Math.PI);
        }

        public static double ToRadian(double degrees)
        {
            return degrees / 180.0d * System.Math.PI;
        }

        public static PointF FindTrueCenterFromRootPointAngle(double angle, float aDistance)
        {
            // Shifts the angle back by 90 and steps aDistance from the origin, so the result is an
            // offset rather than an absolute position. Angle 90 with distance 10 gives (10,0).
            return GeometryUtil.MoveDistanceTowardsAngle(new PointF(0, 0), angle - 90, aDistance);
        }

        /// <summary>
        /// Moves a points distance to angle.
        /// </summary>
        public static PointF MoveDistanceTowardsAngle(PointF pt, double angle, float aDistance)
        {
            PointF moved = pt;
            // Cosine is even, so negating the angle leaves X unchanged: X is cos times distance
            // and Y is sin times distance, with 0 pointing along +X and 90 along +Y. For example,
            // pt (5,5) with angle 90 and distance 10 gives about (5,15). PointF is a struct, so
            // the caller's point is not modified.
            moved.X = (float)Math.Cos(-GeometryUtil.ToRadian(angle)) * aDistance;
            moved.Y = (float)Math.Sin(GeometryUtil.ToRadian(angle)) * aDistance;
            moved.X = pt.X + moved.X;
            moved.Y = pt.Y + moved.Y;
            return moved;
        }

        public static float XYToDegrees(PointF xy, PointF origin)
        {
            // The int casts truncate toward zero, so a coordinate such as 2.9 becomes 2 before the
            // angle is computed.
            return XYToDegrees(new Point((int)xy.X, (int)xy.Y), new Point((int)origin.X, (int)origin.Y));
        }

        public static float XYToDegrees(Point xy, Point origin)
        {
            double result = 0.0;


            // Each quadrant first becomes a clockwise bearing from straight up on a Y-down screen:
            // offset (1,-1) gives 45, (1,1) gives 135, (-1,1) gives 225 and (-1,-1) gives 315. An
            // offset with zero X or zero Y matches no branch and leaves 0.
            if (xy.Y < origin.Y)
            {
                if (xy.X > origin.X)
                {
                    result = (double)(xy.X - origin.X) / (double)(origin.Y - xy.Y);
                    result = Math.Atan(result);
                    result = result * 180.0 / Math.PI;
                }
                else if (xy.X < origin.X)
                {
                    result = (double)(origin.X - xy.X) / (double)(origin.Y - xy.Y);
                    result = Math.Atan(-result);
                    result = 360 + result * 180.0 / Math.PI;
                }
            }
            else if (xy.Y > origin.Y)
            {
                if (xy.X > origin.X)
                {
                    result = (double)(xy.X - origin.X) / (double)(xy.Y - origin.Y);
                    result = Math.Atan(-result);
                    result = 180 + result * 180.0 / Math.PI;
                }
                else if (xy.X < origin.X)
                {
                    result = (double)(origin.X - xy.X) / (double)(xy.Y - origin.Y);
                    result = Math.Atan(result);
                    result = 180 + result * 180.0 / Math.PI;
                }
            }

            // After the 90-degree shift, negative values wrap past 360. The four examples become
            // 315, 45, 135 and 225, and any offset lying on an axis, including the origin itself,
            // becomes 270.
            result -= 90; // rotate counterclockwise by 90 degrees.

            if (result < 0)
            {
                result = 360 - Math.Abs(result);
            }

            return (float)result;
        }

        /// <summary>
        /// Calculates the direction in degrees from one point to another point.
        /// </summary>
        /// <param name="startingPoint">First point</param>
        /// <param name="endingPoint">Second point</param>
        public static float PointPairToBearingDegrees(PointF startingPoint, PointF endingPoint)
        {
            PointF direction = new PointF(endingPoint.X - startingPoint.X, endingPoint.Y - startingPoint.Y);
            // Atan2 returns values from -pi to pi, and anything not above 0 gets 2 pi added, so
            // results lie above 0 and up to 360. Direction (0,1) gives 90, (0,-1) gives 270 and
            // (-1,0) gives 180, while (1,0) or two identical points give 360 rather than 0.
            float radians = (float)Math.Atan2(direction.Y, direction.X);
            float result = (radians > 0 ? radians : (2 * (float)Math.PI) + radians) * 360 / (2 * (float)Math.PI);

            return result;
        }

        public static double GetDistance(PointF point1, PointF point2, Scan aScan)
        {
            // Each axis is converted through GraphicsUtil.PixelsToMM with its own DPI, so a scan
            // whose horizontal and vertical resolutions differ is still measured consistently
            // before the plain distance formula runs.
            PointF mm1 = new PointF(
                GraphicsUtil.PixelsToMM(point1.X, aScan.ActualDPI.Width),
                GraphicsUtil.PixelsToMM(point1.Y, aScan.ActualDPI.Height)
                );
            PointF mm2 = new PointF(
                GraphicsUtil.PixelsToMM(point2.X, aScan.ActualDPI.Width),
                GraphicsUtil.PixelsToMM(point2.Y, aScan.ActualDPI.Height)
                );
            return GetDistance(mm1, mm2);
        }

        public static double GetDistance(PointF point1, PointF point2)
        {
            // Computed in double. The points (0,0) and (3,4) give 5.
            double deltaX = point2.X - point1.X;
            double deltaY = point2.Y - point1.Y;
            return System.Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        }

        public static PointF GetPointBetween(PointF point1, PointF point2)
        {
            // Gives the same result as GetCenterOfPoints. For example, (0,0) and (4,2) give (2,1).
            float x = (point1.X + point2.X) / 2.0f;
            float y = (point1.Y + point2.Y) / 2.0f;
            return new PointF(x, y);
        }

        public static float CylinderArea(float radius, float height)
        {
            // Side surface only, 2 pi r h, with no end caps. Radius 1 and height 2 give about
            // 12.57.
            return height * (2f * (float)Math.PI * radius);
        }

        public static double CylinderVolume(double radius, double height)
        {
            // Pi r squared times h. Radius 2 and height 3 give about 37.70. The float overload
            // below uses the same formula.
            return (Math.PI * (radius * radius) * height);
        }

        public static float CylinderVolume(float radius, float height)
        {
            return (float)Math.PI * (radius * radius) * height;
        }

        public static float CalculateDifferenceBetweenAngles(float firstAngle, float secondAngle)
        {
            // Shortest separation around a circle: 350 and 10 give 180 - |180 - 340| = 20. When
            // the two angles differ by at most 360 the result lies between 0 and 180, but larger
            // differences can go negative; for example, 0 and 400 give -40.
            return 180 - Math.Abs(180 - Math.Abs(firstAngle - secondAngle));
        }
    }

}
