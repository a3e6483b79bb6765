using System;
using System.Collections.Generic;
using System.IO;

namespace PISensor
{
    /// <summary>
    /// Operations used to read and analyse sensor data records
    /// </summary>
    public class DataAnalysisOperations
    {
        /// <summary>
        /// The condition to test between two values
        /// </summary>
        public enum ConditionOperatorEnum
        {
            /// <summary>
            /// None is accepted by CompareTwoValues but always yields false there.
            /// </summary>
            None = 0,
            Equal = 1,
            NotEqual = 2,
            Bigger = 3,
            Smaller = 4,
            BiggerOrEqual = 5,
            LessOrEqual = 6,
        }

        /// <summary>
        /// The mathematic operation to apply on values
        /// </summary>
        public enum OperatorEnum
        {
            /// <summary>
            /// None makes ApplyMathOperation return 0 rather than the first value, so callers skip
            /// the call when Operator is None.
            /// </summary>
            None = 0,
            Add = 1,
            Subtract = 2,
            Multiply = 3,
            Divide = 4,
            AbsoluteValue = 5,
        }

        /// <summary>
        /// The type of value to be calculated from a data record
        /// </summary>
        public enum ValueToTestEnum
        {
            /// <summary>
            /// GetTestValue has no case for None, so passing it throws ArgumentOutOfRangeException.
            /// </summary>
            None = 0,
            Total = 1,
            Min = 2,
            Max = 3,
            Average = 4,
        }

        /// <summary>
        /// Compares two values using the given condition
        /// </summary>
        public bool CompareTwoValues(double firstValue, double secondValue, ConditionOperatorEnum conditionOperator)
        {
            bool result = false;
            switch (conditionOperator)
            {
                case ConditionOperatorEnum.None:
                    break;
                case ConditionOperatorEnum.Equal:
                    // Equality is decided on the culture-formatted string forms of the two
                    // doubles, not on their raw bits, so values that format alike count as equal.
                    result = firstValue.ToString() == secondValue.ToString();
                    break;
                case ConditionOperatorEnum.NotEqual:
                    result = firstValue.ToString() != secondValue.ToString();
                    break;
                case ConditionOperatorEnum.Smaller:
                    result = firstValue < secondValue;
                    break;
                case ConditionOperatorEnum.Bigger:
                    result = firstValue > secondValue;
                    break;
                case ConditionOperatorEnum.BiggerOrEqual:
                    result = firstValue >= secondValue;
                    break;
                case ConditionOperatorEnum.LessOrEqual:
                    result = firstValue <= secondValue;
                    break;
                default:
                    // Reached only by a cast integer outside the declared members.
                    throw new ArgumentOutOfRangeException("conditionOperator");
            }
            return result;
        }

        /// <summary>
        /// Checks whether the data list contains a value which fulfills the condition or lies in the given range
        /// </summary>
        public bool CompareTwoValues(string firstValue, string secondValue, bool inRange, string StartRange, string EndRange, List<string> dataList, ConditionOperatorEnum conditionOperator, OperatorEnum Operator, bool absoluteValue, bool dataIsString)
        {
            if (dataList == null)
            {
                return false;
            }

            if (dataIsString)
            {
                // In string mode the entry must match firstValue exactly and case-sensitively;
                // secondValue, the operator, the range and the absolute flag are all ignored.
                return dataList.Contains(firstValue);
            }

            if (!inRange)
            {
                // firstValue is the target of the condition and secondValue the operand of the
                // math step. For example, data "3","7", Subtract with operand "5", absolute on and
                // LessOrEqual against "2" gives |3-5| = 2 <= 2, so the method returns true on the
                // first entry.
                double compareValue = Convert.ToDouble(firstValue);
                double operand = Convert.ToDouble(secondValue);
                for (int index = 0; index < dataList.Count; index++)
                {
                    double value = Convert.ToDouble(dataList[index]);
                    if (Operator != OperatorEnum.None)
                    {
                        value = ApplyMathOperation(value, operand, Operator);
                    }
                    if (absoluteValue)
                    {
                        value = Math.Abs(value);
                    }
                    // Returns on the first matching entry, so this is an "any entry" test; an
                    // empty list returns false.
                    if (CompareTwoValues(value, compareValue, conditionOperator))
                    {
                        return true;
                    }
                }
                return false;
            }

            Convert.ToDouble(firstValue);
            double rangeOperand = Convert.ToDouble(secondValue);
            // Both bounds are inclusive, and the condition operator plays no part in the range
            // test.
            double rangeStart = Convert.ToDouble(StartRange);
            double rangeEnd = Convert.ToDouble(EndRange);
            for (int index = 0; index < dataList.Count; index++)
            {
                double value = Convert.ToDouble(dataList[index]);
                if (Operator != OperatorEnum.None)
                {
                    value = ApplyMathOperation(value, rangeOperand, Operator);
                }
                if (absoluteValue)
                {
                    value = Math.Abs(value);
                }
                if (value >= rangeStart && value <= rangeEnd)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calculates the requested value out of the data list
        /// </summary>
        public double GetTestValue(List<string> datalList, ValueToTestEnum valueToTest)
        {
            double result = 0;
            if (datalList == null)
            {
                return result;
            }

            switch (valueToTest)
            {
                case ValueToTestEnum.Total:
                    for (int index = 0; index < datalList.Count; index++)
                    {
                        // An empty list gives a total of 0.
                        result += Convert.ToDouble(datalList[index]);
                    }
                    break;
                case ValueToTestEnum.Average:
                    double sum = 0;
                    for (int index = 0; index < datalList.Count; index++)
                    {
                        sum += Convert.ToDouble(datalList[index]);
                    }
                    // An empty list divides 0 by 0, giving NaN rather than throwing.
                    result = sum / datalList.Count;
                    break;
                case ValueToTestEnum.Max:
                    // Min and Max read the first entry directly, so an empty list throws
                    // ArgumentOutOfRangeException.
                    result = Convert.ToDouble(datalList[0]);
                    for (int index = 1; index < datalList.Count; index++)
                    {
                        double value = Convert.ToDouble(datalList[index]);
                        if (result < value)
                        {
                            result = value;
                        }
                    }
                    break;
                case ValueToTestEnum.Min:
                    result = Convert.ToDouble(datalList[0]);
                    for (int index = 1; index < datalList.Count; index++)
                    {
                        double value = Convert.ToDouble(datalList[index]);
                        if (result > value)
                        {
                            result = value;
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("valueToTest");
            }
            return result;
        }

        /// <summary>
        /// Applies the mathematic operation on the two values
        /// </summary>
        public double ApplyMathOperation(double firstValue, double secondValue, OperatorEnum Operator)
        {
            double result = 0;
            switch (Operator)
            {
                case OperatorEnum.Subtract:
                    result = firstValue - secondValue;
                    break;
                case OperatorEnum.Add:
                    result = firstValue + secondValue;
                    break;
                case OperatorEnum.Multiply:
                    result = firstValue * secondValue;
                    break;
                case OperatorEnum.Divide:
                    // Floating-point division never throws; a zero divisor gives infinity or NaN.
                    result = firstValue / secondValue;
                    break;
                case OperatorEnum.AbsoluteValue:
                    // Only firstValue is used; secondValue is ignored.
                    result = Math.Abs(firstValue);
                    break;
                case OperatorEnum.None:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Reads all values of the column whose header contains the column string
        /// </summary>
        public List<string> ReadCSVContent(string FilePath, string ColumnString)
        {
            var data = new List<string>();
            // A column name in no header leaves the index outside the row, so reading a row
            // throws (the step fails) rather than reading the time column.
            int columnIndex = -1;
            // The using block disposes the reader and the file stream it wraps, even when a row
            // throws.
            using (var reader = new StreamReader(File.OpenRead(FilePath)))
            {
                // The first line must be the header row; an empty file makes ReadLine return null,
                // and Split then throws.
                string[] headers = reader.ReadLine().Split(new char[] { ',' });
                for (int index = 0; index < headers.Length; index++)
                {
                    // This is a case-sensitive substring match, and the first header that contains
                    // ColumnString wins. With "Time,TempX,TempY" and "Temp", column 1 is chosen.
                    if (headers[index].Contains(ColumnString))
                    {
                        columnIndex = index;
                        break;
                    }
                }

                while (!reader.EndOfStream)
                {
                    // Rows are split on every comma with no quote handling, so a quoted field
                    // containing a comma shifts the columns.
                    string[] values = reader.ReadLine().Split(new char[] { ',' });
                    values[columnIndex] = values[columnIndex].Trim();
                    data.Add(values[columnIndex]);
                }
            }
            return data;
        }
    }
}
