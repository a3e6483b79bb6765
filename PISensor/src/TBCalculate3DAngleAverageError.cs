using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Utils.ResultsLog;
using Intel.PeTS.TDK;

namespace PISensor
{
    /// <summary>
    /// A testblock that calculates the average using two CSV files
    /// </summary>
    [TestBlock(Name = "Calculate3DAngleAverageError", Description = "Calculate the 3D angle average error of data record compared to another")]
    public class TBCalculate3DAngleAverageError : StoppableTB, ITestBlock
    {
        /// <summary>
        /// The inclination or declination angle result file path. 
        /// </summary>
        [DefaultValue("")]
        public string ActualDataFile { get; set; }

        /// <summary>
        /// the expected data record of the inclination or declination angle. 
        /// </summary>
        [DefaultValue("")]
        public string ExpectedDataFile { get; set; }

        /// <summary>
        /// A double containing inclination or declination angle's 3D average error  
        /// </summary>
        [DefaultValue(false)]
        public double AngleError { get; set; }

        /// <summary>
        /// the path of Sensor Viewer to which the inclination or declenation output data will be stored, in slmple.
        /// </summary>
        [DefaultValue(@"\Extensions\SensorViewer")]
        public string _sensorViewerPath { get; set; }


        /// <summary>
        /// The sensor name
        /// </summary>
        [DefaultValue("")]
        public string SensorName { get; set; }


        /// <summary>
        /// Determines if the ActualData is actual or expected
        /// </summary>
        [DefaultValue(true)]
        public bool IsCalculateActualError { get; set; }


        /// <summary>
        /// the expected Error value for angle 
        /// </summary>
        [DefaultValue(0.0)]
        public double ExpectedCalculationResult { get; set; }

        /// <summary>
        /// The actual execution of code.
        /// </summary>
        /// <param name="logger">
        /// The logger.
        /// </param>
        /// <returns>
        /// true if equal,false if not.
        /// </returns>
        public bool Exec(ref IResultLogger logger)
        {

            //Check for parameters exist in the file system
            string expectedDataFile = AppDomain.CurrentDomain.BaseDirectory + _sensorViewerPath +  ExpectedDataFile;
            // The path is built by plain string concatenation, so the configured name must carry
            // its own leading separator.
            logger.LogActionAndResult("Expected Data File:", "{0}", expectedDataFile);
            logger.LogActionAndResult("ActualData file:", "{0}", ActualDataFile);
            // ActualDataFile is treated as a folder name under the sensor viewer path. The lines
            // below replace it with the first CSV found there, when there is one. The viewer path's
            // leading separator is dropped, so that it stays under the base directory.
            var directory = new DirectoryInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _sensorViewerPath.TrimStart('\\', '/'), ActualDataFile));
            logger.LogActionAndResult("Actual Data file:", "{0}", directory);

            // If the folder is missing or holds no CSV, ActualDataFile keeps its configured value
            // and is passed on unchanged as a file path.
            if (Directory.Exists(directory.FullName))
            {
                var files = Directory.GetFiles(directory.FullName, "*.csv", SearchOption.TopDirectoryOnly);
                // Only the top-level CSV files are searched. When several exist, the first one
                // returned by GetFiles is taken, and that order is not guaranteed to be by name or
                // by time.
                if (files.Length > 0 && !string.IsNullOrWhiteSpace(files.First()))
                {
                    ActualDataFile = files.First();
                    logger.LogActionAndResult("Actual Data file:", "{0}", ActualDataFile);

                }
            }

            //Read file values.
            double result = 0;
            string OutputDescription = "";
            var bValidate = false;
            try
            {
                // The pass or fail decision is made inside the calculator. This block only reports
                // its verdict and the description it produced.
                ErrorCalculatorBase Error = new ErrorCalculatorBase();

                // ExpectedCalculationResult is the threshold the calculator checks against; the
                // computed error is the step's AngleError.
                Error.Calculate3DAngle(IsCalculateActualError, SensorName,ActualDataFile, expectedDataFile, null, ExpectedCalculationResult , out result, out OutputDescription, out bValidate);
                AngleError = result;
                if (bValidate)
                {
                    logger.LogActionAndResult("Calculating 3D angle average error", "Passed, {0}", OutputDescription);
                    return true;
                }
                else
                {
                    logger.LogActionAndResult("Calculating 3D angle average error", "Failed, {0}", OutputDescription);
                    return false;
                }

            }
            catch (Exception exception)
            {
                // If an action is already open in the logger, the message is attached as that
                // action's result. Otherwise a separate "Error" action is written, so the log
                // never shows a dangling action.
                if (logger.WaitingAction)
                {
                    logger.LogResult(exception.Message);
                }
                else
                {
                    logger.LogActionAndResult("Error", exception.Message);
                }

                return false;
            }
        }
    }
}
