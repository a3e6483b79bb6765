/*
 * Computes per-column error statistics the same way as ErrorCalculators, through its own private
 * InitErrorCalculator. The first matrix is reduced to a reference vector, each row of the second
 * matrix is compared with it, and the errors are regrouped by column into ResultAnalyzerOutput
 * objects. Its public methods pass actualVector first, so the reference is derived from
 * actualVector. It offers no one-axis, range-count or delta helpers.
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
    public static  class ErrorCalculatorsForAverageExpected
    {
        #region public methods

        private static List<ResultAnalyzerOutput> InitErrorCalculator(List<List<double>> expectedVector, List<List<double>> actualVector,bool isCalculateActualError=false)
        {
            List<List<double>> expectedVectorTransposed = expectedVector.ListTranspose();
            
            // CalculateAvargeVector takes the transposed matrix and the length of its first row,
            // and yields the single reference row used for every comparison.
            List<double> averageVector = AnalyzerActions.CalculateAvargeVector(expectedVectorTransposed, 0, expectedVectorTransposed[0].Count);
            // With isCalculateActualError set, errors keep their sign (actual minus reference);
            // otherwise they are absolute. Transposing the row-wise result makes each
            // ResultAnalyzerOutput cover one column.
            List<ResultAnalyzerOutput> resultVector = new List<ResultAnalyzerOutput>();
            (isCalculateActualError?ErrorCalculator.GetActualErrorAgainstReferenceVector(averageVector, actualVector):ErrorCalculator.GetErrorAgainstReferenceVector(averageVector, actualVector)).ListTranspose().ForEach(x => { resultVector.Add(new ResultAnalyzerOutput(x)); });


            return resultVector;

        }

        



        public static List<double> CalculateStandardDeviation(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false)
        {
            // Each statistic method returns one value per column, in column order.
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
            // The expected matrix is not transposed here, and the null check above guards only
            // expectedVector; actualVector reaches ErrorVector3D unchanged.
            List<double> averageVector = AnalyzerActions.CalculateAvargeVector(expectedList, 0, expectedVector[0].Count);
            ErrorVector3D vec = new ErrorVector3D(averageVector, actualVectorTransposed, 0, isCalculateActualError);
            return vec.Angle.AverageError;
        }

      
        #endregion


    }
}
