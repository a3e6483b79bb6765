/*
 * Measures how far a window of 3-axis samples strays from a reference vector, giving one
 * ResultAnalyzerOutput per axis plus one for the angle in degrees. All four results are computed
 * once in the constructor; the properties and GenerateReport only read them. Both helpers
 * transpose the axis-major input to one row per sample, cut the same sample window and pass it to
 * ErrorCalculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResultAnalyzers;

namespace ResultAnalyzer.Data_Types
{
    //This class will calculate the 3D vector error of the test. Magnitude and angle compared to the rference
    public class ErrorVector3D
    {
        private ResultAnalyzerOutput _x;
        private ResultAnalyzerOutput _y;
        private ResultAnalyzerOutput _z;
        private ResultAnalyzerOutput _angle;

        private List<double> _referenceVector;
        private List<List<double>> _fullTestData;
        private int _startIndex;
        private int _lastIndex;
        /// <summary>
        /// Chooses GetActualErrorAgainstReferenceVector over GetErrorAgainstReferenceVector for the
        /// per-axis results; the angle result is unaffected.
        /// </summary>
        private bool _isCalculateActualError;

        public ErrorVector3D(List<double> referenceVector, List<List<double>> fullTestData, int startIndex, bool isCalculateActualError = false, int lastIndex = 0)
        {
            // The fields are set before the calculations because both helpers read _startIndex
            // from the field rather than from a parameter.
            _isCalculateActualError = isCalculateActualError;
            _referenceVector = referenceVector;
            _fullTestData = fullTestData;
            _startIndex = startIndex;
            _lastIndex = lastIndex;

            _angle = CalculateAngleError(_referenceVector, _fullTestData, _lastIndex);
            var errorVectors3D = CalculateVectorError(_referenceVector, fullTestData, lastIndex);
            // The per-axis path must produce exactly three lists, one per axis, or construction
            // fails.
            if ((errorVectors3D == null) || (errorVectors3D.Count != 3))
            {
                throw new ArithmeticException("Error: Unable to calculate a 3d error vector");
            }
            _x = errorVectors3D[0];
            _y = errorVectors3D[1];
            _z = errorVectors3D[2];
        }

        public string[] GenerateReport()
        {
            List<string> report = new List<string>();
            report.Add("X axis error:" + X.ToString());
            report.Add("Y axis error:" + Y.ToString());
            report.Add("Z axis error:" + Z.ToString());
            // The lines follow X, Y, Z and then the angle, each text coming from
            // ResultAnalyzerOutput.ToString.
            report.Add("Angle of the error vector [deg]:" + Angle.ToString());

            return report.ToArray();
        }

        private ResultAnalyzerOutput CalculateAngleError(List<double> referenceVector, List<List<double>> fullTestData, int lastIndex = 0)
        {
            List<List<double>> fullTestDataTransposed = Preprocessor.ListTranspose(fullTestData);
            // A lastIndex of 0 means up to the end: with 100 samples and start 20, the window is
            // samples 20 to 99, which is 80 rows. A nonzero lastIndex is exclusive.
            List<List<double>> rangeFulltestData = fullTestDataTransposed.GetRange(_startIndex, ((lastIndex == 0) ? fullTestDataTransposed.Count : lastIndex) - _startIndex);

            //It is more convinient to work with the data transposed
            return new ResultAnalyzerOutput(ErrorCalculator.Get3DErrorAngleInDeg(referenceVector, rangeFulltestData));
        }

        private List<ResultAnalyzerOutput> CalculateVectorError(List<double> referenceVector, List<List<double>> fullTestData, int lastIndex = 0)
        {
            List<List<double>> fullTestDataTransposed = Preprocessor.ListTranspose(fullTestData);
            List<List<double>> rangeFulltestData = fullTestDataTransposed.GetRange(_startIndex, ((lastIndex == 0) ? fullTestDataTransposed.Count : lastIndex) - _startIndex);
            List<ResultAnalyzerOutput> outputVector = new List<ResultAnalyzerOutput>();

            //Since Error calculation results return per vector axis calculation, and we want 3 Axes together, we need to transpose the output
            var errorCalcResult = Preprocessor.ListTranspose(_isCalculateActualError ?
                ErrorCalculator.GetActualErrorAgainstReferenceVector(referenceVector, rangeFulltestData) :
                ErrorCalculator.GetErrorAgainstReferenceVector(referenceVector, rangeFulltestData));

            // Each transposed list becomes one ResultAnalyzerOutput, in the order the constructor
            // reads as X, Y and Z.
            errorCalcResult.ForEach(x => outputVector.Add(new ResultAnalyzerOutput(x)));

            return outputVector;
        }


        public ResultAnalyzerOutput X { get { return _x; } }
        public ResultAnalyzerOutput Y { get { return _y; } }
        public ResultAnalyzerOutput Z { get { return _z; } }
        public ResultAnalyzerOutput Angle { get { return _angle; } }
    }
}
