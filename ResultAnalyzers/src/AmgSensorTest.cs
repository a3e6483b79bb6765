/*
 * Evaluates an accelerometer, a magnetometer and an optional gyro recording against each sensor's
 * own at-rest baseline. The constructor transposes each sample-major input so that each inner list
 * holds one axis. It then averages every axis over the samples before the test start index to form
 * the rest vectors. The error properties build an ErrorVector3D from a rest vector and the full
 * axis data on first read and cache it. The Results property wraps the whole object in an
 * AmgSensorReport. Gyro outputs are null when no gyro data is given or when its rest average looks
 * dead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResultAnalyzers.AnlyzingActivities;
using ResultAnalyzer.Data_Types;

namespace ResultAnalyzers
{
    public class AmgSensorTest
    {
        private int _testStartIndex;
        private bool _gyroEnable = true;
        /// <summary>
        /// Each of these holds one list per axis after transposition, indexed by sample.
        /// </summary>
        private List<List<double>> _magnetometer;
        private List<List<double>> _accelerometer;
        private List<List<double>> _gyro;

        /// <summary>
        /// Per-axis means over the samples before the test start index, used as the reference for
        /// each error vector.
        /// </summary>
        private List<double> _averageMagVec;
        private List<double> _averageAccVec;
        private List<double> _averageGyroVec;
        
        private ErrorVector3D _magError3D;
        private ErrorVector3D _accelError3D;
        private ErrorVector3D _gyroVector3D;

        public AmgSensorTest(int testStartIndex, List<List<double>> accelerometer, List<List<double>> magnetometer, List<List<double>> gyro = null)
        {
            _magnetometer = Preprocessor.ListTranspose(magnetometer);
            _accelerometer = Preprocessor.ListTranspose(accelerometer);
            _testStartIndex = testStartIndex;
            if (gyro == null)
            {
                _gyroEnable = false;
            }
            else
            {
                _gyro = Preprocessor.ListTranspose(gyro);
                _averageGyroVec = AnalyzerActions.CalculateAvargeVector(_gyro, 0, _testStartIndex);
                // A gyro whose at-rest average magnitudes sum below 1e-6 or to NaN is treated as not
                // working, so GyroError and GyroRestVector return null. Negative axis averages count
                // by their magnitude.
                if ((_averageGyroVec.Sum(v => Math.Abs(v)) < 1.0e-6) || (double.IsNaN(_averageGyroVec.Sum())))
                {
                    _gyroEnable = false; //Gyro Isn't working..
                }
            }

            // Runs after the gyro branch, which computes the gyro average itself, so a missing
            // gyro never reaches the averaging helper.
            CalculateAverageVector();
        }

        private void CalculateAverageVector()
        {
            // The rest window is samples 0 up to the start index, exclusive; e.g. start index 50
            // averages samples 0 through 49. A start index of 0 falls back to sample 0 alone.
            _averageMagVec = AnalyzerActions.CalculateAvargeVector(_magnetometer, 0, _testStartIndex);
            _averageAccVec = AnalyzerActions.CalculateAvargeVector(_accelerometer, 0, _testStartIndex);

            //Just to make sure I haven't screw up something..
            _accelerometer.ToVector3D();
            // The converted vectors are discarded. These calls transpose back to samples and throw
            // ArgumentException unless the data has exactly three axes.
            _magnetometer.ToVector3D();
        }

        public AmgSensorReport Results
        {
            get
            {
                return new AmgSensorReport(this);
            }
        }

        public int numberOfTestRecords
        {
            get
            {
                // Counts the samples in the first axis after the rest period; e.g. 500 samples
                // with start index 100 gives 400.
                return (_accelerometer[0].Count - _testStartIndex);
            }
        }

        public int startIndex
        {
            get
            {
                return _testStartIndex;
            }
        }
        public ErrorVector3D AccelError
        {
            get
            {
                // Built once on first read and reused afterwards; the errors cover the samples
                // from the start index to the end.
                return _accelError3D ?? 
                    (_accelError3D = new ErrorVector3D(_averageAccVec, _accelerometer, _testStartIndex));

            }
        }

        public ErrorVector3D MagnetometerError
        {
            get
            {
                return _magError3D ??
                    (_magError3D = new ErrorVector3D(_averageMagVec, _magnetometer, _testStartIndex));

            }
        }

        public List<double> GyroRestVector { get { return _gyroEnable ? _averageGyroVec : null; } }

        public ErrorVector3D GyroError
        {
            get
            {
                return _gyroEnable ?
                    (_gyroVector3D ??
                    (_gyroVector3D = new ErrorVector3D(_averageGyroVec, _gyro, _testStartIndex)))
                    : null;
            }
        }
    }
}
