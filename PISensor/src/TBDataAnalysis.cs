using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Utils.ResultsLog;
using Intel.PeTS.TDK;
using PISensor;

namespace PISensor
{
    /// <summary>
    ///  This test block compares sensor reads PI log values.
    /// </summary>
    [TestBlock(Name = "DataAnalysis", Description = "Analyse Sensor data file")]
    public class TBDataAnalysis : StoppableTB, ITestBlock
    {
        /// <summary>
        /// A single static instance is shared by every block of this type. It holds no state, so
        /// sharing it has no effect on results.
        /// </summary>
        private static DataAnalysisOperations Analysis = new DataAnalysisOperations();

        /// <summary>
        /// The path of the file to be read the data from
        /// </summary>
        [DefaultValue("")]
        public string ActualDataFile { get; set; }


        /// <summary>
        /// The path to of the file to read the second data from, if operation between two values compared to be done.
        /// </summary>
        [DefaultValue("")]
        public string ExpectedDataFile { get; set; }

        [DefaultValue(@"\Extensions\SensorViewer")]
        private string _sensorViewerPath { get; set; }


        /// <summary>
        ///  if there are two data CSV will be read to compare against each others
        /// </summary>
        [DefaultValue(false)]
        public bool CompareBetween2Data { get; set; }

        /// <summary>
        /// Direction whether to read from a full column in Data table or treat it as a one value
        /// </summary>
        [DefaultValue(false)]
        public bool DataIsString { get; set; }
        /// <summary>
        /// The first The First Compare Object, if operation between two @ two values containing:absloute value of 1<sup>st</sup> data value - 2<sup>nd</sup> data value Is - Value to Compare)
        /// </summary>
        [DefaultValue("")]
        public string FirstCompareObj { get; set; }

        /// <summary>
        /// The second Compare Object f operation between two @ two values containing:absloute value of 1<sup>st</sup> data value - 2<sup>nd</sup> data value Is - Value to Compare)
        /// </summary>
        [DefaultValue("")]
        public string SecondCompareObj { get; set; }


        [DefaultValue(
            DataAnalysisOperations.ConditionOperatorEnum.None)]
        public DataAnalysisOperations.ConditionOperatorEnum ConditionOperator { get; set; }



        /// <summary>
        ///   Whether to calculate the absolute value  of the data after the mathematic operation
        /// </summary>
        [DefaultValue(false)]
        public bool AbsoluteValue { get; set; }


        /// <summary>
        ///    the operation to be applied on the two different values
        /// </summary>
        [DefaultValue(
            DataAnalysisOperations.OperatorEnum.None)]
        public DataAnalysisOperations.OperatorEnum Operator { get; set; }


        /// <summary>
        ///  the type of value to be calculated to test the condition on
        /// </summary>
        [DefaultValue(
            DataAnalysisOperations.ValueToTestEnum.None)]
        public DataAnalysisOperations.ValueToTestEnum ValueToTest { get; set; }

        /// <summary>
        ///  if range operation to be performed on data, whether the data is in Range or not
        /// </summary>
        [DefaultValue(false)]
        public bool InRange { get; set; }

        /// <summary>
        /// if operation is to be done on range , the range begining value
        /// </summary>
        [DefaultValue("")]
        public string RangeStart { get; set; }

        /// <summary>
        /// if operation is to be done on range , the range ending value
        /// </summary>
        [DefaultValue("")]
        public string RangeEnd { get; set; }


        /// <summary>
        /// if a simple operation to be done with only on compare object , direction if the value has to be contained or not
        /// </summary>
        [DefaultValue(false)]
        public bool Contains { get; set; }

        /// <summary>
        /// The string which describes the value belongs to which column, e.g.the Z Value belong to the column Temperature, 
        /// </summary>
        [DefaultValue("")]
        public string ColumnString { get; set; }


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
        /// <returns>
        /// true if equal,false if not.
        /// </returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                double compareValue;

                List<string> firstData;
                List<string> secondData;

                //Read data logs from the sensor viewer folder
                if (!ReadDataLogs(logger, out compareValue, out firstData, out secondData))
                {
                    logger.LogActionAndResult("Reading data logs", "Failed: No readings from the sensor");
                    return false;
                }
                logger.LogActionAndResult("Reading data logs", "Passed");


                //analysing data
                logger.LogAction("Analysing data");
                // With one recording, the data is checked against FirstCompareObj. With two
                // recordings, the actual one is checked against the expected one.
                if (!CompareBetween2Data)
                {
                    return AnalayzeDataLog(logger, compareValue, firstData);
                }

                return CompareTwoDataLogs(logger, firstData, secondData);


            }
            catch (Exception exception)
            {
                var message = exception.Message;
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
        }

        private bool ReadDataLogs(IResultLogger logger, out double compareValue,
            out List<string> FirstDataCollection, out List<string> SecondDataCollection)
        {
            // This assignment overrides the configured path. The result always ends in a
            // separator, as GetLogFile requires.
            _sensorViewerPath = AppDomain.CurrentDomain.BaseDirectory + @"Extensions\SensorViewer\";
            bool resultFlag = true;

            compareValue = 0;
            FirstDataCollection = new List<string>();
            SecondDataCollection = new List<string>();


            //if the value is a string directly converted
            if (!DataIsString && !string.IsNullOrWhiteSpace(FirstCompareObj))
            {
                // In string mode, FirstCompareObj is kept as text and compareValue stays 0.
                compareValue = Convert.ToDouble(FirstCompareObj);
            }
            // if it is one file to be analysed and not operated against each others
            if (!CompareBetween2Data)
            {
                FirstDataCollection = GetLogFile(logger, 0, ActualDataFile);
                if (FirstDataCollection == null)
                {
                    resultFlag = false;
                }
            }
            else
            {
                // With no folder names given, index 1 (the second newest folder) is the expected
                // recording and index 0 (the newest) is the actual one. This means the reference
                // must be recorded before the run under test.
                FirstDataCollection = GetLogFile(logger, 1, ExpectedDataFile);
                SecondDataCollection = GetLogFile(logger, 0, ActualDataFile);
                if (FirstDataCollection == null || SecondDataCollection == null)
                {
                    resultFlag = false;
                }
            }

            return resultFlag;
        }



        /// <summary>
        /// LogFolderIndex counts back from the newest subfolder. ElementAt throws when there are
        /// not enough subfolders.
        /// </summary>
        private List<string> GetLogFile(IResultLogger logger, int LogFolderIndex, string folderName)
        {
            List<string> DataCollection = new List<string>();
            string[] files;
            DirectoryInfo directory;
            if (string.IsNullOrEmpty(folderName))
            {
                DirectoryInfo latestDirectory =
           new DirectoryInfo(_sensorViewerPath).GetDirectories().OrderByDescending(d => d.LastWriteTimeUtc).ElementAt(LogFolderIndex);

                directory = latestDirectory;
            }
            else
            {
                // _sensorViewerPath is already absolute, so Path.Combine ignores the base
                // directory argument.
                directory = new DirectoryInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _sensorViewerPath, folderName));
            }


            // A folder that does not exist fails as one without recordings does.
            files = Directory.Exists(directory.FullName) ? Directory.GetFiles(directory.FullName, "*.csv", SearchOption.TopDirectoryOnly) : new string[0];
            if (files.Length <= 0 || string.IsNullOrWhiteSpace(files.First()))
            {
                logger.LogActionAndResult("Reading Data from {0}", "Failed", directory.FullName);
                return null;
            }
            else
            {
                DataCollection = Analysis.ReadCSVContent(files.First(),ColumnString);
                logger.LogActionAndResult("Reading Data from {0}", "Passed", files.First());
            }
            return DataCollection;
        }


        private bool AnalayzeDataLog(IResultLogger logger, double compareValue, List<string> DataCollection)
        {
            if (!Contains)
            {
                return CompareDataToValue(logger, compareValue, DataCollection);
            }
            else
            {
                return CompareDataToTwoValues(logger, DataCollection);
            }


        }

        private bool CompareDataToTwoValues(IResultLogger logger, List<string> DataCollection)
        {
            var CompareFlag = Analysis.CompareTwoValues(FirstCompareObj, SecondCompareObj, InRange, RangeStart, RangeEnd, DataCollection, ConditionOperator, Operator, AbsoluteValue, DataIsString);

            // The aggregate computed here only adds information to QuestionText; it does not
            // affect the pass or fail result.
            if (ValueToTest != DataAnalysisOperations.ValueToTestEnum.None)
            {
                double buffValue = Analysis.GetTestValue(DataCollection, ValueToTest);
                QuestionText = QuestionText + "\n Resulted Value =\"" + Convert.ToString(buffValue) + "\"";
            }

            if (!DataIsString)
            {
                if (InRange)
                {
                    if (CompareFlag)
                    {
                        logger.LogResult("Passed,sensor read contains a value which is between {0} and {1}", RangeStart, RangeEnd);
                        return true;
                    }
                    else
                    {
                        logger.LogResult("Failed, sensor read does not contain a value which is between {0} and {1}", RangeStart, RangeEnd);
                        return false;
                    }

                }
                else
                {
                    if (CompareFlag)
                    {
                        logger.LogResult("Passed,sensor read contains a value which is {0} of {1}", ConditionOperator, FirstCompareObj);
                        return true;
                    }
                    else
                    {
                        logger.LogResult("Failed, sensor read does not contain a value which is {0} of {1}", ConditionOperator, FirstCompareObj);
                        return false;
                    }

                }


            }
            else
            {
                if (CompareFlag)
                {
                    logger.LogResult("Passed,sensor successfully read \"{0}\" activity", FirstCompareObj);
                    return true;
                }
                else
                {
                    logger.LogResult("Failed, sensor does not  read \"{0}\" activity ", FirstCompareObj);
                    return false;
                }
            }
        }

        /// <summary>
        /// The check is |aggregate op SecondCompareObj| against FirstCompareObj. For example, with
        /// Average 10.2, Subtract, target 10, AbsoluteValue and LessOrEqual 0.5, the check is |0.2|
        /// &lt;= 0.5, which passes.
        /// </summary>
        private bool CompareDataToValue(IResultLogger logger, double compareValue, List<string> DataCollection)
        {
            bool CompareFlag;
            double buffValue = Analysis.GetTestValue(DataCollection, ValueToTest);

            // The aggregate is kept as it was before the operation, so the tolerance message
            // reports the raw sensor value rather than the deviation.
            double buffValue1 = buffValue;
            if (!string.IsNullOrEmpty(SecondCompareObj))
            {
                double value2 = Convert.ToDouble(SecondCompareObj);
                // Without an operator, SecondCompareObj is still converted, so it must be numeric,
                // but it has no other effect on the value.
                if (Operator != DataAnalysisOperations.OperatorEnum.None)
                {
                    buffValue = Analysis.ApplyMathOperation(buffValue, value2, Operator);
                }
            }

            if (AbsoluteValue)
            {
                buffValue = Analysis.ApplyMathOperation(buffValue, 0, DataAnalysisOperations.OperatorEnum.AbsoluteValue);
            }

            //Compare two values
            CompareFlag = Analysis.CompareTwoValues(buffValue, compareValue, ConditionOperator);

            QuestionText = QuestionText + "\n Resulted Value =\"" + Convert.ToString(buffValue) + "\"";

            if (!string.IsNullOrEmpty(SecondCompareObj))
            {
                if (CompareFlag)
                {
                    logger.LogResult("Passed, sensor data is {0} which is +/- {1} of the target value {2}", buffValue1.ToString(), FirstCompareObj, SecondCompareObj);
                    return true;
                }
                else
                {
                    logger.LogResult("Failed, sensor data is {0} which is not +/- {1} of the target value {2}", buffValue1.ToString(), FirstCompareObj, SecondCompareObj);
                    return false;
                }
            }
            else
            {
                if (CompareFlag)
                {
                    logger.LogResult("Passed, sensor data is {0} which is {1} than {2}", buffValue.ToString(), ConditionOperator, FirstCompareObj);
                    return true;
                }
                else
                {
                    logger.LogResult("Failed, sensor data is {0} which is not {1} than {2}", buffValue.ToString(), ConditionOperator, FirstCompareObj);
                    return false;
                }
            }
        }

        /// <summary>
        /// The check is (second op first), optionally made absolute, compared against first ×
        /// SecondCompareObj. For example, with Average values 100 and 103, Subtract, AbsoluteValue,
        /// LessOrEqual and a multiplier of 0.05, the check is 3 &lt;= 5, which passes.
        /// </summary>
        private bool CompareTwoDataLogs(IResultLogger logger, List<string> FirstDataCollection, List<string> SecondDataCollection)
        {
            double value2 = 0.0;
            double SecondValueMaultipier = 1;
            var firstValue = 0.0;
            if (!string.IsNullOrWhiteSpace(SecondCompareObj))
            {
                SecondValueMaultipier = Convert.ToDouble(SecondCompareObj);
            }
            firstValue = Analysis.GetTestValue(FirstDataCollection, ValueToTest);
            value2 = Analysis.GetTestValue(SecondDataCollection, ValueToTest);

            if (Operator != DataAnalysisOperations.OperatorEnum.None)
            {
                // FirstDataCollection holds the expected recording and SecondDataCollection holds
                // the actual one, so the actual aggregate is on the left side of the operator.
                value2 = Analysis.ApplyMathOperation(value2, firstValue, Operator);
            }
            if (AbsoluteValue)
            {
                value2 = Analysis.ApplyMathOperation(value2, firstValue, DataAnalysisOperations.OperatorEnum.AbsoluteValue);
            }

            if (Analysis.CompareTwoValues(value2, firstValue * SecondValueMaultipier, ConditionOperator))
            {
                logger.LogResult("Passed, second sensor data= {0} which is {1} than first sensor data= {2}", value2.ToString(), ConditionOperator, firstValue.ToString());
                return true;
            }
            else
            {
                logger.LogResult("Failed, second sensor data= {0} which is not {1} than first sensor data= {2}", value2.ToString(), ConditionOperator,
                 firstValue.ToString());
                return false;
            }
        }


    }
}
