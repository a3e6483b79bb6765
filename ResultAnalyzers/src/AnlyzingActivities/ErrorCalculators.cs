/*
 * Turns matrices of measurements into per-column error statistics. InitErrorCalculator reduces its
 * first matrix to one reference vector, measures every row of the second matrix against it through
 * ErrorCalculator, then transposes the errors so that each column becomes one
 * ResultAnalyzerOutput; the public methods pick one statistic from each. The multi-column public
 * methods pass actualVector as that first matrix, so the reference is derived from actualVector
 * and the rows of expectedVector are the ones measured. The one-axis helpers pass the same matrix
 * twice and then index a single column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResultAnalyzer.Data_Types;

namespace ResultAnalyzers.AnlyzingActivities
{
    /// <summary>
    /// Calculates the average , min and max errors.
    /// It operetes on a matrix - Every column in the matrix represents data for one date element.
    /// every element could by vector or simetimes data from more than one sensor.
    /// </summary>
    public static class ErrorCalculators
    {
        #region public methods

        private static List<ResultAnalyzerOutput> InitErrorCalculator(List<List<double>> expectedVector, List<List<double>> actualVector,bool isCalculateActualError=false)
        {
            List<List<double>> expectedVectorTransposed = expectedVector.ListTranspose();
            
            // AnalyzerActions.CalculateAvargeVector receives the transposed matrix with a range
            // from 0 to the length of its first row, and yields the reference vector.
            List<double> averageVector = AnalyzerActions.CalculateAvargeVector(expectedVectorTransposed, 0, expectedVectorTransposed[0].Count);
            // The flag chooses signed differences (actual minus reference) or absolute ones. The
            // row-wise error matrix is transposed so each list holds one column's errors across
            // all rows, and ResultAnalyzerOutput then drops NaN and infinite entries.
            List<ResultAnalyzerOutput> resultVector = new List<ResultAnalyzerOutput>();
            (isCalculateActualError?ErrorCalculator.GetActualErrorAgainstReferenceVector(averageVector, actualVector):ErrorCalculator.GetErrorAgainstReferenceVector(averageVector, actualVector)).ListTranspose().ForEach(x => { resultVector.Add(new ResultAnalyzerOutput(x)); });


            return resultVector;

        }

        



        public static List<double> CalculateStandardDeviation(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false)
        {
            return InitErrorCalculator(actualVector, expectedVector, isCalculateActualError).Select(x => x.StandardDeviation).ToList();
        }
        public static List<double> CalculateAverage(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false)
        {
            return InitErrorCalculator(actualVector, expectedVector, isCalculateActualError).Select(x => x.AverageError).ToList();

        }
        public static List<double> CalculateMaxError(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false)
        {
            return InitErrorCalculator(actualVector, expectedVector, isCalculateActualError).Select(x => x.MaxError).ToList();
        }

        public static List<double> CalculateMaxOffset(List<List<double>> expectedVector,
            List<List<double>> actualVector, bool isCalculateActualError = false)
        {
            return
                InitErrorCalculator(actualVector, expectedVector, isCalculateActualError).Select(x => x.MaximumOffset)
                    .ToList();
        }
        public static double Calculate3DAverageAngle(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false)
        {

            List<List<double>> expectedList = expectedVector;
            List<List<double>> actualVectorTransposed = actualVector;

            if (expectedVector == null)
            {
                throw new ArgumentNullException("expectedVector");
            }
            // Unlike InitErrorCalculator, this passes the expected matrix to CalculateAvargeVector
            // without transposing it, and hands the actual matrix to ErrorVector3D as it is.
            List<double> averageVector = AnalyzerActions.CalculateAvargeVector(expectedList, 0, expectedVector[0].Count);
            ErrorVector3D vec = new ErrorVector3D(averageVector, actualVectorTransposed, 0, isCalculateActualError);
            return vec.Angle.AverageError;
        }

        public static List<KeyValuePair<double,double>> CalculateNumberOfDeltas(List<double> actualVector)
        {
            return AnalyzerActions.CalculateNumberOfDeltas(actualVector);
        }
        public static int CountDataInRange(List<double> actualVector, double minThreshold, double maxThreshold)
        {
            // Both bounds are inclusive: for [1, 2, 3, 4] with bounds 2 and 3 the count is 2, and
            // a minimum above the maximum always gives 0.
            return actualVector.Count(d => d >= minThreshold && d <= maxThreshold);
        }

        public static double CalculateMinOffsetOneAxis(List<List<double>> actualVector, int axis)
        {
            // ElementAt here, and the list indexers in the helpers below, throw
            // ArgumentOutOfRangeException when axis is not a valid column index.
            return InitErrorCalculator(actualVector, actualVector, false).Select(x => x.MinimumOffset).ElementAt(axis);
        }

        public static double CalculateMaxOffsetOneAxis(List<List<double>> actualVector, int axis)
        {
            return CalculateMaxOffset(actualVector, actualVector, false)[axis];
        }
        
        public static double CalculateAverageOneAxis(List<List<double>> actualVector, int axis)
        {
            return CalculateAverage(actualVector, actualVector, false)[axis];
        }
        public static double CalculateStandardDeviationOneAxis(List<List<double>> actualVector, int axis)
        {
            return CalculateStandardDeviation(actualVector, actualVector,false)[axis];
        }
        #endregion


    }
}
