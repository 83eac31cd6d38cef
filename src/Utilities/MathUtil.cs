using System;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using System.Windows.Forms;

namespace RootSnap.Utilities
{
    /// <summary>
    /// A class used for mathematical processing throughout RootSnap!.
    /// 
    /// </summary>
    public class MathUtil
    {
        #region ClassMethods
        /// <summary>
        /// A method that computes the windowing average of a 
        /// given set of floating point data values.  
        /// 
        /// This method applies a geometric median windowing filter to
        /// each in a series of given points (data values).
        /// </summary>
        /// <param name="aPoints">An array of floats containing values to be
        /// converted to an average value equivalent.</param>
        /// <param name="aWindowSize">An integer variable containing the 
        /// total number of given points (data values) to be used for 
        /// each windowing average calculation.  This value is typically
        /// an odd (greater than 0) value.</param>
        /// <returns>Returns a list of floats representing the windowed
        /// averages of the given aPoints (data values).</returns>
        public static List<float> ApplyWindowingAverage(float[] aPoints, int aWindowSize)
        {
            List<float> lPoints = new List<float>();

            // Each window starts at i minus half the window, e.g. 10 values with a window of 3
            // give windows starting at 0 through 7, so 8 outputs, one per window's geometric
            // median; the last window ends at the final value.
            for (int i = aWindowSize / 2; i < aPoints.Length; i++)
            {
                if (i >= aWindowSize / 2 && i - aWindowSize / 2 <= aPoints.Count() - aWindowSize)
                {
                    lPoints.Add(MathUtil.GetGeometricMedianWindow(aPoints.ToArray(), i - aWindowSize / 2, aWindowSize));
                }
            }

            return lPoints;
        }

        public static float GetGeometricMedianWindow(float[] aPoints, int aPosition, int aWindowSize)
        {
            var lPoints = aPoints.AsEnumerable();
            lPoints = lPoints.Skip(aPosition);
            lPoints = lPoints.Take(aWindowSize);
            return GetGeometricMedian(lPoints.ToArray());
        }
        /// <summary>
        /// Returns the mean average of a given float array.
        /// </summary>
        /// <param name="InputData">The average of the float array.
        /// </param>
        /// <returns>Returns the mean average of a given input.
        /// </returns>
        public static float GetMeanAverage(float[] InputData)
        {
            float lTotal = 0;

            foreach (float lPoint in InputData)
            {
                lTotal += lPoint;
            }

            // An empty array, or a zero total, yields 0 through SafeDivide rather than NaN.
            return SafeDivide(lTotal, InputData.Length);
        }
        /// <summary>
        /// A method that calculates the standard deviation of the given
        /// data set.  The method accommodates for an empty data set
        /// and shrouds the return value to zero if the input array
        /// is empty.
        /// </summary>
        /// <param name="InputData">An array of floats containing
        /// the data in which to compute a standard deviation
        /// on.</param>
        /// <returns>Returns the computed standard deviation of a
        /// given input.</returns>
        public static float MeanStandardDeviation(float[] InputData)
        {
            // One value has no spread, and the n - 1 divisor below would be zero.
            if (InputData.Length == 1)
            {
                return 0;
            }

            float lAverage = GetMeanAverage(InputData);
            float lStandardDeviation = 0;

            for (int i = 0; i < InputData.Length; i++)
            {
                lStandardDeviation += (float)System.Math.Pow((InputData[i] - lAverage), 2);
            }

            // Sample deviation with an n - 1 divisor, e.g. {2, 4} has mean 3, squared sum 2,
            // giving sqrt(2 / 1) ≈ 1.414.
            lStandardDeviation /= (InputData.Length - 1);

            return (float)System.Math.Sqrt(lStandardDeviation);
        }
        /// <summary>
        /// A method that uses basic statistical analysis to 
        /// compute the standard deviation of a given data
        /// set.  This method considers a data set that
        /// may also contain empty values.
        /// </summary>
        /// <param name="data">An array of floats containing
        /// data on which to compute the standard deviation
        /// for.</param>
        /// <returns>Returns a float value containing the
        /// standard deviation.</returns>
        public static float AverageStandardDeviation(float[] data)
        {
            var result = 0.0f;
            float sum = 0.0f;
            float avg = 0.0f;
            int number = 0;

            try
            {
                number = data.Length;
                // An empty set returns 0 instead of letting Average throw.
                if (number == 0)
                {
                    return result;
                }

                avg = data.Average();
                for (int i = 0; i < number; i++)
                {
                    sum = sum + (float)Math.Pow((data[i] - avg), 2.0);
                }

                // Population deviation with an n divisor, e.g. {2, 4} gives sqrt(2 / 2) = 1.
                result = (float)(Math.Sqrt(SafeDivide(sum, number)));
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }
        /// <summary>
        /// A method that protects a shared division method 
        /// from indeterminate values.
        /// </summary>
        /// <param name="aValue1">An float containing the 
        /// numerator of a division operation.</param>
        /// <param name="aValue2">An float containing the
        /// denominator in a division operation.</param>
        /// <returns>Returns a float value containing the
        /// result of the division operation.  If an
        /// indeterminate calculation is found, the
        /// operation checks for this and makes 
        /// sure a zero value is returned.</returns>
        public static float SafeDivide(float aValue1, float aValue2)
        {
            // Zero in either operand returns 0, so a 0/0 never produces NaN.
            if (aValue1 == 0 || aValue2 == 0)
            {
                return 0;
            }
            else
            {
                return aValue1 / aValue2;
            }
        }

        /// <summary>
        /// One weighted step toward the median: each value is weighted by the inverse of its
        /// distance from the current estimate m0.
        /// </summary>
        private static float CallRecursiveAverage(float m0, float[] X)
        {
            float m1 = 0;
            float d1 = 0;
            float d2 = 0;
            // Values at the estimate itself have no weight; they are counted, and the others'
            // pull is the count of values above less the count below.
            int atEstimate = 0;
            int pull = 0;
            for (int i = 0; i < X.Length; i++)
            {
                float d = System.Math.Abs(X[i] - m0);
                if (d == 0) { atEstimate++; continue; }
                pull += System.Math.Sign(X[i] - m0);
                d1 += X[i] / d;
                d2 += 1 / d;
            }
            // An estimate on a value that outweighs the others' pull is the median.
            if (atEstimate > 0 && System.Math.Abs(pull) <= atEstimate)
                return m0;
            // When no weights accumulate, the step returns 0.
            if (d2 != 0)
                m1 = d1 / d2;
            else
                m1 = 0;
            return m1;
        }

        private static float ComputeWeightedMean(float[] W, float[] InputData)
        {
            float lResult = 0;

            for (int i = 0; i < W.Length; i++)
            {
                lResult += (W[i] * InputData[i]);
            }

            return (lResult / W.Sum());
        }

        /// <summary>
        /// Starts from the mean and repeats the weighted step until the estimate moves by no more
        /// than 0.000001; an empty input returns 0.
        /// </summary>
        private static float GetGeometricMedian(float[] InputVector)
        {
            if (InputVector.Length == 0)
            {
                return 0;
            }

            float m0 = MathUtil.GetMeanAverage(InputVector);
            float m1 = CallRecursiveAverage(m0, InputVector);

            while (System.Math.Abs(m1 - m0) > 0.000001)
            {
                m0 = m1;
                m1 = CallRecursiveAverage(m0, InputVector);
            }

            // A NaN estimate falls back to the plain mean.
            if (Single.IsNaN(m1))
                return InputVector.Average();

            return m1;
        }
        #endregion
    }
}
