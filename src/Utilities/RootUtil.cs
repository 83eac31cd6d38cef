using System;
using System.Collections.Generic;
using System.Deployment.Application;
using System.Globalization;
using System.Text;
using System.Drawing;
using RootSnap.Data;

namespace RootSnap.Utilities
{
    /// <summary>
    /// This class implements utility methods for Root stuff
    /// </summary>
    public class RootUtil
    {
		#region Public Methods
		/// <summary>
		/// Move all roots by the given offset
		/// </summary>
		/// <param name="aRoots">the given roots to move</param>
		/// <param name="aPointOffset">the given offset</param>
		public static void OffsetPoints(List<Root> aRoots, PointF aPointOffset)
		{
			foreach (Root r in aRoots)
			{
				OffsetPoints(r, aPointOffset);
			}
		}

		/// <summary>
		/// Move the root by the given offset
		/// </summary>
		/// <param name="aRoot">the given root to move</param>
		/// <param name="aPointOffset">the given offset</param>
		public static void OffsetPoints(Root aRoot, PointF aPointOffset)
		{
			if (aRoot != null)
			{	
				for (int i = 0; i < aRoot.Points.Count; i++)
				{					
					// PointF is a struct, so this is a copy; it must be written back into the list
					// below or the move is lost.
					PointF point = aRoot.Points[i];
					// The point data is looked up by the old location before the offset is
					// applied, since after the move it would no longer match.
					PointData pointData = PointData.FindPointData(point, aRoot.PointData);
					point.X = point.X + aPointOffset.X;
					point.Y = point.Y + aPointOffset.Y;
					aRoot.Points[i] = point;

					if (pointData != null)
					{
						pointData.Location = point;
					}					
				}
			              
                // Child roots are offset recursively so every branch moves with its parent; a null
                // child is skipped by the null check above.
                for (int i = 0; i < aRoot.Roots.Count; i++)
				{
                    OffsetPoints(aRoot.Roots[i], aPointOffset);
                }
            }
		}

		/// <summary>
		/// Move all matching points to the given new location
		/// </summary>
		/// <param name="aRoots">to search for a point in</param>
		/// <param name="aCurrentPoint">to match</param>
		/// <param name="aNewPoint">to move to</param>
		public static void MovePoint(List<Root> aRoots, PointF aCurrentPoint, PointF aNewPoint)
		{
            foreach (Root r in aRoots)
            {
                MovePoint(r, aCurrentPoint, aNewPoint);
            }
		}

		/// <summary>
		/// Move a matching point to the given new location
		/// </summary>
		/// <param name="aRoot">to search for a point in</param>
		/// <param name="aCurrentPoint">to match</param>
		/// <param name="aNewPoint">to move to</param>
		public static void MovePoint(Root aRoot, PointF aCurrentPoint, PointF aNewPoint)
		{
            if (aRoot != null)
            {
                for (int i = 0; i < aRoot.Points.Count; i++)
                {
                    // Exact float equality: only a point with identical coordinates is moved, and
                    // every match in this root and all branches is replaced.
                    if (aRoot.Points[i] == aCurrentPoint)
                    {
                        aRoot.Points[i] = aNewPoint;

                        // Looked up by the old location, which still identifies the point data
                        // because only the list entry has changed so far.
                        PointData pointData = PointData.FindPointData(aCurrentPoint, aRoot.PointData);
                        if (pointData != null)
                        {
                            pointData.Location = aNewPoint;
                        }
                    }
                }

                for (int i = 0; i < aRoot.Roots.Count; i++)
                {
                    MovePoint(aRoot.Roots[i], aCurrentPoint, aNewPoint);
                }
            }
		}
		#endregion Public Methods

		#region Implementation
        private class PointFWithDistance
        {
            public PointF StartPoint = PointF.Empty;
            public PointF EndPoint = PointF.Empty;
            public double Angle = -1;
            public double Distance = -1;

            public PointFWithDistance(double aDistance, PointF aStartPoint, PointF aEndPoint)
            {
                this.Distance = aDistance;
                this.StartPoint = aStartPoint;
                this.EndPoint = aEndPoint;
                this.Angle = GeometryUtil.GetAngle(new PointF(StartPoint.X - EndPoint.X, StartPoint.Y - EndPoint.Y));
            }
        }

        private static int SortByDistance(PointFWithDistance p1, PointFWithDistance p2)
        {
            // Ascending order by Distance, for use with List.Sort.
            if (p1.Distance == p2.Distance)
            {
                return 0;
            }
            else if (p1.Distance > p2.Distance)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
		#endregion Implementation
    }

    public class StringUtil
    {
        public static int CountChar(string input, char c)
        {
            int charCount = 0;
            // Throws if input is null; an empty string gives 0.
            for (int i = 0; i < input.Length; i++)
            {
                if (c == input[i])
                {
                    charCount++;
                }
            }
            return charCount;
        }

        public static double GetNumber(string value)
        {
            bool isDecimalFound = false;
            char[] charArray = value.ToCharArray();
            StringBuilder newValue = new StringBuilder();

            foreach (char aChar in charArray)
            {
                // Char.IsNumber also accepts non-ASCII digits and other numeric characters, which
                // may then fail to parse and give 0.
                if (Char.IsNumber(aChar) || aChar == '.')
                {
                    if (aChar == '.')
                    {
                        // Only the first '.' is kept; later ones are dropped, so "1.2.3" becomes
                        // "1.23".
                        if (!isDecimalFound)
                        {
                            newValue.Append(aChar);
                            isDecimalFound = true;
                        }
                    }
                    else
                    {
                        newValue.Append(aChar);
                    }
                }
            }

            // No digits or dot at all gives 0 instead of a parse failure.
            if (newValue.Length == 0)
            {
                return 0;
            }

            // Stays 0 when parsing fails, for example when the text holds only ".".
            double x = 0;
            // Be sure it is a number
            try
            {
                // Invariant culture so '.' is always the decimal separator, whatever the user's
                // locale; signs and exponents were stripped, so "-2.5e3" gives 2.53.
                x = Double.Parse(newValue.ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }

            return x;
        }
    }
}
