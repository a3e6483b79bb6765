using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PISensor
{
    /// <summary>
    /// This block records the comparison outcome in StepResult as "True" or "False". Exec returns
    /// false only when an exception is thrown.
    /// </summary>
    [TestBlock(Name = "CompareSensorData", Description = "Compare the resulted sensor data to a value")]
    public class TBCompareSensorData : StoppableTB, ITestBlock
    {

        /// <summary>
        /// The path of the file to be read the data from
        /// </summary>
        [DefaultValue("")]
        public string SensorDataFile { get; set; }
        [DefaultValue(@"\Extensions\SensorViewer")]
        private string _sensorViewerPath { get; set; }


        public DataAnalysisOperations.ValueToTestEnum ValueToTest { get; set; }

        /// <summary>
        /// The first The First Compare Object, if operation between two @ two values containing:absloute value of 1<sup>st</sup> data value - 2<sup>nd</sup> data value Is - Value to Compare)
        /// </summary>
        [DefaultValue("")]
        public string FirstCompareObj { get; set; }

        public DataAnalysisOperations.ConditionOperatorEnum ConditionOperator { get; set; }
        /// <summary>
        /// the Teststep Result
        /// </summary>
        [DefaultValue("")]
        public string StepResult { get; set; }


        /// <summary>
        /// The string which describes the value belongs to which column, e.g.the Z Value belong to the column Temperature, 
        /// </summary>
        [DefaultValue("")]
        public string ColumnString { get; set; }

        /// <summary>
        /// if a simple operation to be done with only on compare object , direction if the value has to be contained or not
        /// </summary>
        [DefaultValue(false)]
        public bool Contains { get; set; }

        /// <summary>
        /// the Question text to be presented 
        /// </summary>
        [DefaultValue("")]
        public string QuestionText { get; set; }

        /// <summary>
        /// The actual execution of code.
        /// </summary>
        /// <param name="logger">
        /// The logger.
        /// </param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // This assignment overrides whatever value was configured for the path, and the
                // result always ends in a separator.
                _sensorViewerPath = AppDomain.CurrentDomain.BaseDirectory + @"Extensions\SensorViewer\";
                logger.LogActionAndResult("Reading file name:", "{0}", _sensorViewerPath);
                double value1 = 0;
                var CompareFlag = false;
                double resultvalue = 0;
                List<string> BuffferData = null;
                //using the analysis object to call analysis methods
                var analysis = new DataAnalysisOperations();
                //Read Directories

                DirectoryInfo directory;

                // if ther is no specific cvs path file, read the latest file
                if (string.IsNullOrEmpty(SensorDataFile))
                {

                    // When no file name is given, the newest subfolder by last write time is used.
                    // First throws if the sensor viewer folder has no subfolders, and the catch
                    // below turns that into a failed step.
                    DirectoryInfo latestDirectory =
                        new DirectoryInfo(_sensorViewerPath).GetDirectories().OrderByDescending(d => d.LastWriteTimeUtc).First();
                    directory = latestDirectory;
                }
                else
                {
                    // _sensorViewerPath is already absolute here, so Path.Combine discards the
                    // base directory argument. SensorDataFile must not begin with a separator, or
                    // Path.Combine would treat it as rooted.
                    directory = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _sensorViewerPath, SensorDataFile));
                }
                if (Directory.Exists(directory.FullName))
                {
                    var files = Directory.GetFiles(directory.FullName, "*.csv", SearchOption.TopDirectoryOnly);

                    logger.LogAction("Reading Data Files");
                    // files.First throws when the folder holds no CSV, so the else branch below is
                    // reached only if a returned path is blank.
                    if (!string.IsNullOrWhiteSpace(files.First()))
                    {
                        BuffferData = analysis.ReadCSVContent(files.First(), ColumnString);
                        logger.LogResult("Done reading data file {0}", files.First());
                    }
                    else
                    {
                        logger.LogResult("Failed reading data file from {0}", directory.FullName);
                    }
                }

                //Performa All Calculation depends on the potential selection
                if (BuffferData != null)
                {
                    // In the numeric mode, the aggregate named by ValueToTest is compared against
                    // FirstCompareObj. In the Contains mode, the raw column is searched for that
                    // exact text.
                    if (!Contains)
                    {
                        resultvalue = analysis.GetTestValue(BuffferData, ValueToTest);
                        // The resulting value is appended to QuestionText on every run, so reusing
                        // the same instance keeps adding to the text.
                        QuestionText = QuestionText + "\n Resulted Value =\"" + Convert.ToString(resultvalue) + "\"";

                        // When FirstCompareObj is empty, no comparison is made and CompareFlag
                        // stays false.
                        if (!string.IsNullOrWhiteSpace(FirstCompareObj))
                        {
                            value1 = Convert.ToDouble(FirstCompareObj);

                            //Compare two values
                            CompareFlag = analysis.CompareTwoValues(resultvalue, value1, ConditionOperator);
                        }
                    }
                    else
                    {
                        CompareFlag = BuffferData.Contains(FirstCompareObj);
                    }
                }
                // When no data folder or file was found, CompareFlag keeps its initial value and
                // the step records "False".
                StepResult = CompareFlag.ToString();
            }
            catch (Exception e)
            {
                var message = e.Message;
                if (logger.WaitingAction)
                {
                    logger.LogResult(message);
                }
                else
                {
                    logger.LogActionAndResult("Error", message);
                }

                return false;

            }
            return true;
        }

    }
}
