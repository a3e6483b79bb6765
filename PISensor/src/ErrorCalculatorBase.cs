/*
 * Computes error statistics between an expected and an actual sensor recording stored as CSV
 * files, and turns them into a pass/fail verdict with a readable message. Each public Calculate
 * method reads both files and hands the values to a static calculator from ResultAnalyzers. It
 * then runs CheckPassCriteria against either one shared limit or one limit per axis.
 * Calculate3DAngle reads X, Y and Z as three column lists, while the other Calculate methods read
 * the requested columns row by row through ReadExpectedAndActualData. The class holds no state
 * besides a format constant, so its methods may be called in any order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using ResultAnalyzers.AnlyzingActivities;

namespace PISensor
{
    public class ErrorCalculatorBase
    {
        /// <summary>
        /// Four significant digits, so 0.123456 prints as 0.1235 and 12345.6 as 1.235E+04.
        /// </summary>
        private const string DOUBLE_TO_STRING_FORMAT = "G4";

        /// <summary>
        /// Reads the X, Y and Z columns named after sensorStr from both files, reduces them to one
        /// average angle and checks it. The verdict comes back through passed, not as a return
        /// value.
        /// </summary>
        public void Calculate3DAngle(bool isCalculateActualError, string sensorStr, string actualDataFileName, string expectedDataFileName, double[] expectedCalculationResultPerAxis, double expectedCalculationResult, out double result, out string outputString, out bool passed)
        {
            List<List<double>> expextedData, actualData;

            Read3DVectorFromCsv(sensorStr, actualDataFileName, expectedDataFileName, out expextedData, out actualData);

            // Expected data goes first and actual second, and the default
            // isCompareToExpectedAverage of true selects ErrorCalculatorsForAverageExpected.
            result = CalculateError3DAverageAngle(expextedData, actualData, isCalculateActualError);
            // The single angle is wrapped as a one-item list, so a non-null per-axis array must
            // have exactly one entry or CheckPassCriteria throws.
            CheckPassCriteria(expectedCalculationResultPerAxis, expectedCalculationResult, new List<double>() { result }, out outputString, out passed);
        }

        #region preper Data

        /// <summary>
        /// Builds column-major lists: index 0 holds every X value, index 1 every Y value and index
        /// 2 every Z value, each in file row order. A column absent from the header adds null
        /// instead of throwing.
        /// </summary>
        private void Read3DVectorFromCsv(string sensorStr, string actualDataFileName, string expectedDataFileName, out List<List<double>> expectedData, out List<List<double>> actualData)
        {
            actualData = new List<List<double>>();
            expectedData = new List<List<double>>();
            // Lookup is by substring, so sensorStr "Accel" finds a header such as "Accel.X", and
            // also any longer header containing it that comes earlier.
            string x = sensorStr + ".X";
            string y = sensorStr + ".Y";
            string z = sensorStr + ".Z";

            actualData.Add(ReadCSVContent(actualDataFileName, x));
            actualData.Add(ReadCSVContent(actualDataFileName, y));
            actualData.Add(ReadCSVContent(actualDataFileName, z));

            expectedData.Add(ReadCSVContent(expectedDataFileName, x));
            expectedData.Add(ReadCSVContent(expectedDataFileName, y));
            expectedData.Add(ReadCSVContent(expectedDataFileName, z));
        }

        public List<double> ReadCSVContent(string FilePath, string ColumnString)
        {
            List<double> expectedData = new List<double>();
            int xAccIndex = -1;

            using (StreamReader stream = new StreamReader(File.OpenRead(FilePath)))
            {
                // ReadLine returns null on an empty file, so Split then throws
                // NullReferenceException.
                string[] header = stream.ReadLine().Split(',');
                for (int i = 0; i < header.Length; i++)
                {
                    if (header[i].Contains(ColumnString))
                    {
                        xAccIndex = i;
                        break;
                    }
                }
                if (xAccIndex < 0)
                {
                    return null;
                }
                while (!stream.EndOfStream)
                {
                    string[] lineData = stream.ReadLine().Split(',');
                    lineData[xAccIndex] = lineData[xAccIndex].Trim();
                    expectedData.Add(Convert.ToDouble(lineData[xAccIndex]));
                }

            }
            return expectedData;
        }

        /// <summary>
        /// Reads the given columns of a CSV file, one list of values per row
        /// </summary>
        /// <param name="FilePath"> CSV file to read</param>
        /// <param name="columnsString"> columns to read</param>
        /// <param name="dataList"> the rows read</param>
        public void ReadCSVContent(string FilePath, List<string> columnsString, out List<List<double>> dataList)
        {
            // On either early return dataList stays an empty list, never null: a null column list
            // and a list with any name not found in the header both end that way.
            dataList = new List<List<double>>();
            List<List<double>> expectedData = new List<List<double>>();
            List<int> columnsIndexes = new List<int>();

            using (StreamReader stream = new StreamReader(File.OpenRead(FilePath)))
            {
                string[] header = stream.ReadLine().Split(',');

                if (columnsString == null)
                {
                    return;
                }
                // Each requested name maps to the first header cell containing it, so two names
                // can land on the same index; "Acc" and "Acc.X" may both hit an "Acc.X" column.
                for (int i = 0; i < columnsString.Count; i++)
                {
                    for (int j = 0; j < header.Length; j++)
                    {
                        if (header[j].Contains(columnsString.ElementAt(i)))
                        {
                            columnsIndexes.Add(j);
                            break;
                        }
                    }
                }
                if (columnsIndexes.Count != columnsString.Count)
                {
                    return;
                }

                for (int i = 0; i < columnsIndexes.Count; i++)
                {
                    dataList.Add(new List<double>());
                }
                while (!stream.EndOfStream)
                {
                    // Each data line becomes one inner list ordered like columnsString. For
                    // example, header "X,Y" with columns {"X","Y"} and line "1, 2.5" gives the row
                    // {1, 2.5} after trimming.
                    string[] lineData = stream.ReadLine().Split(',');
                    List<double> data = new List<double>();
                    for (int j = 0; j < columnsIndexes.Count; j++)
                    {
                        lineData[columnsIndexes.ElementAt(j)] = lineData[columnsIndexes.ElementAt(j)].Trim();
                        dataList.ElementAt(j).Add(Convert.ToDouble(lineData[columnsIndexes.ElementAt(j)]));
                        data.Add(Convert.ToDouble(lineData[columnsIndexes.ElementAt(j)]));
                    }
                    expectedData.Add(data);
                }
                // What the caller receives is row-major: dataList[r][c] is requested column c of
                // data row r.
                dataList = expectedData;
            }
        }

        #endregion preper Data
        #region calculate Errors

        /// <summary>
        /// Adds no computation of its own; isCalculateActualError and the choice of calculator
        /// class are passed through unchanged.
        /// </summary>
        public double CalculateError3DAverageAngle(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false, bool isCompareToExpectedAverage = true)
        {
            if (isCompareToExpectedAverage)
            {
                return ErrorCalculatorsForAverageExpected.Calculate3DAverageAngle(expectedVector, actualVector, isCalculateActualError);
            }
            return ErrorCalculators.Calculate3DAverageAngle(expectedVector, actualVector, isCalculateActualError);
        }

        /// <summary>
        /// Returns true whenever reading and calculation finish, with the verdict in passed and the
        /// message in outputString, while read or parse errors escape as exceptions. The three
        /// methods below behave the same way and differ only in the calculator they call.
        /// </summary>
        public bool CalculateStandardDeviation(bool isCalculateActualError, List<string> sensorStr, string sensorName, string actualDataFileName, string expectedDataFileName, double[] expectedCalculationResultPerAxis, double expectedCalculationResult, out string outputString, out bool passed)
        {
            List<List<double>> expectedData;
            List<List<double>> actualData;

            ReadExpectedAndActualData(sensorStr, sensorName, actualDataFileName, expectedDataFileName, out expectedData, out actualData);

            List<double> result = CalculateErrorStandardDeviation(expectedData, actualData, isCalculateActualError);
            CheckPassCriteria(expectedCalculationResultPerAxis, expectedCalculationResult, result, out outputString, out passed);
            return true;
        }

        public bool CalculateMaxError(bool isCalculateActualError, List<string> sensorStr, string sensorName, string actualDataFileName, string expectedDataFileName, double[] expectedCalculationResultPerAxis, double expectedCalculationResult, out string outputString, out bool passed)
        {
            List<List<double>> expectedData;
            List<List<double>> actualData;

            ReadExpectedAndActualData(sensorStr, sensorName, actualDataFileName, expectedDataFileName, out expectedData, out actualData);

            List<double> result = CalculateErrorMaxError(expectedData, actualData, isCalculateActualError);
            CheckPassCriteria(expectedCalculationResultPerAxis, expectedCalculationResult, result, out outputString, out passed);
            return true;
        }

        public bool CalculateAverageError(bool isCalculateActualError, List<string> sensorStr, string sensorName, string actualDataFileName, string expectedDataFileName, double[] expectedCalculationResultPerAxis, double expectedCalculationResult, out string outputString, out bool passed)
        {
            List<List<double>> expectedData;
            List<List<double>> actualData;

            ReadExpectedAndActualData(sensorStr, sensorName, actualDataFileName, expectedDataFileName, out expectedData, out actualData);

            List<double> result = CalculateErrorAverage(expectedData, actualData, isCalculateActualError);
            CheckPassCriteria(expectedCalculationResultPerAxis, expectedCalculationResult, result, out outputString, out passed);
            return true;
        }

        public bool CalculateErrorOffset(bool isCalculateActualError, List<string> sensorStr, string sensorName, string actualDataFileName, string expectedDataFileName, double[] expectedCalculationResultPerAxis, double expectedCalculationResult, out string outputString, out bool passed)
        {
            List<List<double>> expectedData;
            List<List<double>> actualData;

            ReadExpectedAndActualData(sensorStr, sensorName, actualDataFileName, expectedDataFileName, out expectedData, out actualData);

            List<double> result = CalculateErrorMaxOffset(expectedData, actualData, isCalculateActualError);
            CheckPassCriteria(expectedCalculationResultPerAxis, expectedCalculationResult, result, out outputString, out passed);
            return true;
        }

        /// <summary>
        /// Both files are read with the same column list, so both row lists share one column order.
        /// When the first rows differ in value count, the list with more rows is cut to the other's
        /// row count with GetRange. FirstOrDefault gives null for a file with no data rows, and
        /// .Count then throws.
        /// </summary>
        private void ReadExpectedAndActualData(List<string> sensorStr, string sensorName, string actualDataFileName, string expectedDataFileName, out List<List<double>> expectedData, out List<List<double>> actualData)
        {
            ReadCSVContent(expectedDataFileName, sensorStr, out expectedData);
            ReadCSVContent(actualDataFileName, sensorStr, out actualData);

            if (expectedData.FirstOrDefault().Count != actualData.FirstOrDefault().Count)
            {
                if(expectedData.Count < actualData.Count)
                {
                    // In this branch, 100 expected rows and 120 actual rows keep actual rows 0 to
                    // 99.
                    actualData = actualData.GetRange(0, expectedData.Count);
                }
                else
                {
                    expectedData = expectedData.GetRange(0, actualData.Count);
                }
            }
        }

        /// <summary>
        /// Hands the data to the helper with actual first and expected second, the reverse of this
        /// method's own parameter order; the same swap appears in the three methods below.
        /// </summary>
        public List<double> CalculateErrorMaxOffset(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false, bool isCompareToExpectedAverage = true)
        {
            if (isCompareToExpectedAverage)
            {
                return ErrorCalculatorsForAverageExpected.CalculateMaxOffset(actualVector, expectedVector, isCalculateActualError);
            }
            return ErrorCalculators.CalculateMaxOffset(actualVector, expectedVector, isCalculateActualError);
        }
        public List<double> CalculateErrorStandardDeviation(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false, bool isCompareToExpectedAverage = true)
        {
            if (isCompareToExpectedAverage)
            {
                return ErrorCalculatorsForAverageExpected.CalculateStandardDeviation(actualVector, expectedVector, isCalculateActualError);
            }
            return ErrorCalculators.CalculateStandardDeviation(actualVector, expectedVector, isCalculateActualError);
        }

        public List<double> CalculateErrorMaxError(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false, bool isCompareToExpectedAverage = true)
        {
            if (isCompareToExpectedAverage)
            {
                return ErrorCalculatorsForAverageExpected.CalculateMaxError(actualVector, expectedVector, isCalculateActualError);
            }
            return ErrorCalculators.CalculateMaxError(actualVector, expectedVector, isCalculateActualError);
        }
        public List<double> CalculateErrorAverage(List<List<double>> expectedVector, List<List<double>> actualVector, bool isCalculateActualError = false, bool isCompareToExpectedAverage = true)
        {
            if (isCompareToExpectedAverage)
            {
                return ErrorCalculatorsForAverageExpected.CalculateAverage(actualVector, expectedVector, isCalculateActualError);
            }
            return ErrorCalculators.CalculateAverage(actualVector, expectedVector, isCalculateActualError);
        }

        #endregion  calculate Errors

        #region Check Pass criteria and generate output massage

        /// <summary>
        /// With no per-axis array, each result is checked by absolute value against the single
        /// limit; otherwise result i is checked against limit i. A value equal to its limit passes,
        /// because only a strictly greater one fails. Example: limit 0.5 with results {0.3, -0.6}
        /// fails, since |-0.6| &gt; 0.5.
        /// </summary>
        private static void CheckPassCriteria(double[] expectedCalculationResultPerAxis, double expectedCalculationResult, List<double> result, out string outputString, out bool passed)
        {
            passed = false;
            if (expectedCalculationResultPerAxis == null)
            {
                // An empty result list passes, because Any finds nothing over the limit.
                passed = !result.Any(x => Math.Abs(x) > expectedCalculationResult);
                outputString = string.Format("Test Result: {0} . The provided pass/fail criteria was: {1} . The Calculation Output is: {2} .", passed ? "Passed" : "Failed", expectedCalculationResult.ToString(DOUBLE_TO_STRING_FORMAT), string.Join(" , ", result.Select(x => x.ToString(DOUBLE_TO_STRING_FORMAT))));
                return;
            }
            else
            {
                if (result.Count != expectedCalculationResultPerAxis.Length)
                {
                    // Thrown before any comparison, so a limit array shorter than the results
                    // cannot be indexed past its end, and a longer one is not partly ignored.
                    throw new InvalidOperationException("Number of axis in provided pass criteria does not match the number of calculates results axis");
                }
                passed = !result.Where((t, i) => Math.Abs(t) > expectedCalculationResultPerAxis[i]).Any();
                outputString = String.Format("The Test: {0} , pass fail criteria was {1}, Test Output {2} ", passed ? "Passed" : "Failed", string.Join(" , ", expectedCalculationResultPerAxis.Select(x => x.ToString(DOUBLE_TO_STRING_FORMAT))), string.Join(" , ", result.Select(x => x.ToString(DOUBLE_TO_STRING_FORMAT))));
            }
        }

        #endregion Check Pass criteria and generate output massage
    }
}
