/*
 * Computes element-wise differences between expected and actual data. It offers absolute or signed
 * differences for lists of doubles, row-by-row versions of these for matrices, angles in degrees
 * between 3D vectors, and component-wise subtraction for WPF Quaternion values. The list overloads
 * go through PreValidate, which rejects lists of unequal length before the element-wise Select
 * indexes into the other list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;

namespace ResultAnalyzers
{
    public class ErrorCalculator
    {
        public static List<double> GetError(List<double> expected, List<double> actual)
        {
            if (expected == null || actual == null)
            {
                throw new ArgumentNullException("expected");
            }

            // Here PreValidate binds to the IList overload, so the two lists must have equal Count
            // or an ArgumentException is thrown.
            PreValidate(expected, actual);

            // Example: expected [1, 2] and actual [3, 1] give [2, 1].
            return actual?.Select((t, index) => Math.Abs(t - expected[index])).ToList();
        }

        public static List<double> GetActualError(List<double> expected, List<double> actual)
        {
            if (actual == null || expected == null)
            {
                throw new ArgumentNullException("expected");

            }
            PreValidate(expected, actual);

            // Signed actual minus expected: the same inputs, [1, 2] and [3, 1], give [2, -1].
            return actual.Select((t, index) => (t - expected[index])).ToList();
        }

        public static List<List<double>> GetError(List<List<double>> expected, List<List<double>> actual)
        {
            if (expected == null || actual == null)
            {
                throw new ArgumentNullException("expected");

            }
            // Checks only that the row counts match; the single-list GetError checks the length of
            // each row pair.
            PreValidate(expected, actual);
            return expected.Select((t, index) => GetError(t, actual[index])).ToList();
        }

        public static List<List<double>> GetErrorAgainstReferenceVector(List<double> expected, List<List<double>> actual)
        {
            // The one expected row is compared with every actual row, so each actual row must have
            // the same length as expected.
            return actual.Select((t, index) => GetError(expected, actual[index])).ToList();
        }

        public static List<List<double>> GetActualErrorAgainstReferenceVector(List<double> expected, List<List<double>> actual)
        {
            return actual.Select((t, index) => GetActualError(expected, actual[index])).ToList();
        }

        public static List<double> Get3DErrorAngleInDeg(List<double> expected, List<List<double>> actual)
        {
            // Returns one angle per actual row; Vector3D.AngleBetween reports the angle in
            // degrees.
            return actual.Select((t, index) => GetSingle3DErrorAngleInDeg(expected, actual[index])).ToList();
        }

        private static double GetSingle3DErrorAngleInDeg(List<double> expected, List<double> actual)
        {
            if (expected.Count != 3)
            {
                throw new ArgumentException("Argument must be a 3D Vector");
            }

            if (actual.Count != 3)
            {
                throw new ArgumentException("Argument must be a 3D Vector");
            }

            Vector3D expectedVector = new Vector3D(expected[0], expected[1], expected[2]);
            Vector3D actualVector = new Vector3D(actual[0], actual[1], actual[2]);
            return Vector3D.AngleBetween(expectedVector, actualVector);
        }

        private double GetSingleErrorVectorSize(List<double> expected, List<double> actual)
        {
            var errorVector = GetError(expected, actual);

            // Euclidean length of the absolute error vector: expected [0, 0] and actual [3, 4]
            // give errors [3, 4] and a size of 5.
            return Math.Sqrt(errorVector.Sum(d => Math.Pow(d, 2)));
        }
        /// <summary>
        /// This error calculation uses the following formula : Error = Expected value - Actual value;
        /// </summary>
        /// <param name="expected"></param>
        /// <param name="actual"></param>
        /// <returns></returns>
        public static Quaternion GetError(Quaternion expected, Quaternion actual)
        {
            // Quaternion is a struct, so this call binds to the object overload of PreValidate and
            // no length check applies.
            PreValidate(actual, expected);
            
            return  Quaternion.Subtract(expected, actual);
        
        }
        /// <summary>
        /// This error calculation uses the following formula : Error = Expected value - Actual value;
        /// </summary>
        /// <param name="expected"></param>
        /// <param name="actual"></param>
        /// <returns></returns>
        public static Quaternion GetReletiveError (Quaternion expected, Quaternion actual)
        {
            // Gives exactly the same result as GetError.
            return GetError(expected, actual);
            
        }
        /// <summary>
        /// This error calculation uses the following formula : Error = Expected value - Actual value;
        /// </summary>
        /// <param name="expected"></param>
        /// <param name="actual"></param>
        /// <returns></returns>
        public static List<Quaternion> GetError(List<Quaternion> expected, List<Quaternion> actual)
        {
            if (expected == null || actual == null)
            {
                throw new ArgumentNullException("expected");

            }
            // Lists reach the IList overload, so both must hold the same number of quaternions.
            PreValidate(actual, expected);

            return expected.Select((t, index) => GetError(t, actual[index])).ToList();
        }
        /// <summary>
        /// This error calculation uses the following formula : Error = Expected value - Actual value;
        /// </summary>
        /// <param name="expected"></param>
        /// <param name="actual"></param>
        /// <returns></returns>
        public static List<Quaternion> GetReletiveError (List<Quaternion> expected, List<Quaternion> actual)
        {
            return GetError(expected, actual);
        }

        private static void PreValidate(object expected, object actual)
        {
            if (expected == null)
            {
                throw new ArgumentNullException("expected");
        
            }
            if (actual == null)
            {
                throw new ArgumentNullException("expected");
       
            }
        }

        private static void PreValidate(System.Collections.IList  expected, System.Collections.IList  actual)
        {
            // The length check runs before the null check, so this overload depends on callers
            // having already rejected null lists.
            if (expected.Count != actual.Count)
            {
                throw new ArgumentException("The Expected and Actual list should have the same count");
            }
            PreValidate((object)expected, (object)actual);
        }
        
        private double CalcReletiveError(double expected, double actual, double maxReletiveError)
        {
            // The divisor is expected only when expected is above 0.00001, and 0.00001 otherwise:
            // expected 2 with actual 3 gives 0.5, while expected -2 with actual -1 gives 100000.
            var relativeError = Math.Abs((actual - expected) / (expected > 0.00001 ? expected : 0.00001));

            // Caps the result: with a cap of 0.3, the 0.5 above becomes 0.3.
            if (relativeError >= maxReletiveError)
            {
                return maxReletiveError;
            }
            return relativeError;
            
        }
    }
}
