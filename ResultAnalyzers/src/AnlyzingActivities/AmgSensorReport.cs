/*
 * Builds a text report for an AmgSensorTest by joining header lines with the per-sensor report
 * lines for accelerometer, magnetometer and, when gyro data exists, gyro error. The report is
 * computed once in the constructor, so Report is fixed afterwards. The nested outputData class
 * copies the average, maximum and standard deviation out of a ResultAnalyzerOutput.
 */
using System.Collections.Generic;
using System.Linq;
using ResultAnalyzers.AnlyzingActivities;

namespace ResultAnalyzers.AnlyzingActivities
{
    public class AmgSensorReport
    {
        #region properties

        public string[] Report { get; }
        /// <summary>
        /// Starts true from its initializer, which runs before the constructor body; the
        /// constructor can only turn it off.
        /// </summary>
        public bool GyroEnable { get;} = true;

        #endregion

        #region  ctor
        public AmgSensorReport(AmgSensorTest amgSensor)
        {
            // Must be assigned before GenerateReport runs, since the report reads the sensor's
            // error objects through this field.
            _amgSensor = amgSensor;
            // ReSharper disable once PossibleNullReferenceException
            if (_amgSensor?.GyroError == null)
            {
                // A null sensor and a null GyroError both lead here, which leaves the gyro section
                // out of the report.
                GyroEnable = false;
            }
            // Called last so that GyroEnable already reflects whether gyro data exists.
            Report = GenerateReport();
        }

        #endregion


        #region private methods 
        
        /// <summary>
        /// generates report based on the amg picsTypes.
        /// report contains - average , min , max and standard deviation errors for the picsTypes (incase the picsTypes for the gyro are zero , the report is generated without it).
        /// </summary>
        /// <returns></returns>
        private string[] GenerateReport()
        {
            List<string> ret = new List<string>();

            // Both branches emit the accelerometer and magnetometer sections in the same order;
            // the gyro section, when present, is appended after them.
            if (GyroEnable)
            {
                // Each header ends with a comma, matching the comma-separated layout of
                // ResultAnalyzerOutput.ToString.
                ret.Add("Accelerometer error:,");
                ret.AddRange(_amgSensor.AccelError.GenerateReport());
                ret.Add("Magnetometer error:,");
                ret.AddRange(_amgSensor.MagnetometerError.GenerateReport());
                ret.Add("Gyro error:,");
                ret.AddRange(_amgSensor.GyroError.GenerateReport());
            }
            else
            {
                ret.Add("Accelerometer error:,");
                ret.AddRange(_amgSensor.AccelError.GenerateReport());
                ret.Add("Magnetometer error:,");
                ret.AddRange(_amgSensor.MagnetometerError.GenerateReport());
            }

            return ret.ToArray();
        }

        #endregion

        #region public members
        public class outputData
        {
            #region contructor

            public outputData(double average, double maxError, double standarDeviation)
            {
                this.Average = average;
                this.MaxError = maxError;
                this.StandarDeviation = standarDeviation;
            }

            public outputData(ResultAnalyzerOutput error)
            {
                // When error is null, the three properties keep their default value of zero.
                if (error != null)
                {
                    this.Average = error.AverageError;
                    this.MaxError = error.MaxError;
                    this.StandarDeviation = error.StandardDeviation;
                }

            }
            #endregion

            #region properties

            public double Average { get; }
            public double MaxError { get;}
            public double StandarDeviation { get;}

            #endregion
        }
        #endregion
        #region private memebrs

        private AmgSensorTest _amgSensor;

        #endregion
    }
}
