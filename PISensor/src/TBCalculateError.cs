/*
 * Test block that finds an actual and an expected CSV recording, runs one ErrorCalculatorBase
 * calculation picked by name through reflection, and logs the verdict. Exec resolves both folders
 * under the application base directory and takes the first CSV in each whose path contains
 * DataFileName. It builds one limit per requested column from ExpectedCalculationResult, then
 * reads the verdict and message back from the out slots of the invoked call. Any exception is
 * caught and logged, and Exec then returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Intel.PeTS.TDK;
using PIGeneral;
using Utils.ResultsLog;

namespace PISensor
{
    [TestBlockAttribute(Name = "CalculateError", Description = "Calculate error of sesnor reading compared to expected")]
    public class TBCalculateError : StoppableTB, ITestBlock
    {

        #region Test Block Properties
        /// <summary>
        /// Names a folder, not a file: it is joined under the base directory and _sensorViewerPath
        /// and searched for CSV files. ExpectedDataFile works the same way.
        /// </summary>
        public string ActualDataFile { get; set; }
        public string ExpectedDataFile { get; set; }
        /// <summary>
        /// Joined with the base directory and the data folder names to find the CSV folders; a
        /// leading separator is dropped, so that it stays under the base directory.
        /// </summary>
        public string _sensorViewerPath { get; set; }
        public string SensorName { get; set; }
        /// <summary>
        /// Matched as a substring against each full CSV path; the first match in GetFiles order is
        /// used.
        /// </summary>
        public string DataFileName { get; set; }
        public bool IsCalculateActualError { get; set; }
        public double ExpectedCalculationResult { get; set; }
        /// <summary>
        /// Must name a public ErrorCalculatorBase method that takes the nine arguments built in
        /// Exec and returns bool, such as CalculateMaxError.
        /// </summary>
        public string ErrorToCalculate { get; set; }
        /// <summary>
        /// Comma-separated header fragments. Spaces are not trimmed after Split, so "Accel.X,
        /// Accel.Y" looks for " Accel.Y" with its leading space.
        /// </summary>
        public string ColumnStrings { get; set; }

        #endregion Test Block Properties

        public bool Exec(ref IResultLogger logger)
        {
            string actualFilePath = "";
            string expectedFilePath = "";
            string outputString = "";
            bool passed = false;

            DirectoryInfo actualdataDirectory = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _sensorViewerPath.TrimStart('\\', '/'), ActualDataFile));
            DirectoryInfo expectedDataDirectory = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _sensorViewerPath.TrimStart('\\', '/'), ExpectedDataFile));

            try
            {
                // If a folder does not exist, its path stays empty, and reading it in the
                // calculator throws, which lands in the catch below.
                if (Directory.Exists(actualdataDirectory.FullName))
                {
                    actualFilePath = Directory.GetFiles(actualdataDirectory.FullName, "*.csv", SearchOption.TopDirectoryOnly).ToList().Where(f => f.Contains(this.DataFileName)).FirstOrDefault();
                    if (string.IsNullOrWhiteSpace(actualFilePath))
                    {
                        logger.LogActionAndResult("Trying to read Actual data file " + this.DataFileName, "Error File does not exist");
                        return false;
                    }
                }

                if (Directory.Exists(expectedDataDirectory.FullName))
                {
                    expectedFilePath = Directory.GetFiles(expectedDataDirectory.FullName, "*.csv", SearchOption.TopDirectoryOnly).ToList().Where(f => f.Contains(this.DataFileName)).FirstOrDefault();
                    if (string.IsNullOrWhiteSpace(expectedFilePath))
                    {
                        logger.LogActionAndResult("Trying to read Expected data file " + this.DataFileName, "Error File does not exist");
                        return false;
                    }
                }
               
                List<string> colums =new List<string>();
                if (!string.IsNullOrWhiteSpace(ColumnStrings))
                    colums = ColumnStrings.Split(',').ToList();
                // Every axis gets the same limit; three columns with 0.5 give {0.5, 0.5, 0.5}.
                // Because this array is non-null, the calculator compares per axis, and its result
                // count must equal the column count or it throws.
                double[] expectedCalculationResultPerAxis = new double[colums.Count];

                for (int i = 0; i < expectedCalculationResultPerAxis.Length; i++)
                {
                    expectedCalculationResultPerAxis[i] = ExpectedCalculationResult;
                }
                ErrorCalculatorBase tb = new ErrorCalculatorBase();
                // GetMethod returns null for an unknown name, and the Invoke below then throws
                // into the catch.
                var method = tb.GetType().GetMethod(ErrorToCalculate);

                // Slots 7 and 8 stand for the out parameters, and Invoke writes outputString and
                // passed back into them.
                var arg = new object[] { IsCalculateActualError, colums, SensorName, actualFilePath, expectedFilePath, expectedCalculationResultPerAxis, ExpectedCalculationResult, null, null };

                // The Calculate methods return true once done, so the out values are read here; on
                // false, passed stays false and the step fails.
                if ((bool)method.Invoke(tb, arg))
                {
                    outputString = (string)arg[7];
                    passed = (bool)arg[8];
                }

                if (passed)
                {
                    logger.LogActionAndResult("Calculating error of sesnor data  \"{0}\" for \"{1}\"", "Passed, {2}", ErrorToCalculate, SensorName, outputString);
                    return true;
                }

                logger.LogActionAndResult("Calculating error of sesnor data  \"{0}\" for \"{1}\"", "Failed, {2}", ErrorToCalculate, SensorName, outputString);
                return false;


            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // When WaitingAction is set, only a result is logged; otherwise a separate "Error"
                // action and result are written.
                if (logger.WaitingAction) logger.LogResult(msg);
                else logger.LogActionAndResult("Error", msg);
                return false;
            }
        }
    }
}
