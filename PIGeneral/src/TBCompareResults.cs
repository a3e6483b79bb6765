/*
 * Compares two values produced by earlier steps with a chosen operator and reports success or
 * failure. Exec defaults the comparison type to "number" and converts both values to double when
 * that type is used with an equality or ordering operator. It then evaluates the operator, and if
 * the result is false, ThirdCompareObj can still pass the check as a substring of the first value.
 * Both inputs are logged with braces removed, and a failure adds FriendlyError when one is set.
 * Any exception, such as an unparseable number or a null value, is logged and returns false.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "CompareResults", Description = "Compare results of two previous test steps", Manual = false)]
    public class TBCompareResults : ITestBlock, IFriendlyError
    {
        public string FirstCompareObj { get; set; }
        public string SecondCompareObj { get; set; }
        public string ThirdCompareObj { get; set; }
        /// <summary>
        /// None always evaluates to false, so it can pass only through the ThirdCompareObj
        /// fallback.
        /// </summary>
        public enum ConditionOperatorEnum
        {
            None,
            Equal,
            NotEqual,
            Bigger,
            Smaller,
            Contains,
            BiggerOrEqual,
            LessOrEqual,
            NotContains
        }
        public ConditionOperatorEnum ConditionOperator { get; set; }
        /// <summary>
        /// Only the exact lowercase text "number" selects numeric handling; any other value
        /// compares the raw strings.
        /// </summary>
        public string CompareBetweenTypes { get; set; }

        public string FriendlyError { get; set; }


        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(CompareBetweenTypes))
                {
                    CompareBetweenTypes = "number";
                }

                var result = false;
                double firstObj = 0, secondObj = 0;
                // Contains and NotContains are left out here so that text search works even when
                // the type is "number" and the values are not numeric.
                if (CompareBetweenTypes.Equals("number")
                    && ConditionOperator != ConditionOperatorEnum.Contains
                    && ConditionOperator != ConditionOperatorEnum.NotContains)
                {
                    firstObj = Convert.ToDouble(FirstCompareObj);
                    secondObj = Convert.ToDouble(SecondCompareObj);
                }

                string compareExpression;

                switch (ConditionOperator)
                {
                    case ConditionOperatorEnum.Equal:
                        if (CompareBetweenTypes.Equals("number"))
                        {
                            // Numbers are compared through their string forms, so "1.0" and "1"
                            // both become "1" and count as equal.
                            result = (firstObj.ToString() == secondObj.ToString());
                        }
                        else
                        {
                            // Text comparison is ordinal and case-sensitive: "Abc" does not equal
                            // "abc".
                            result = FirstCompareObj.Equals(SecondCompareObj);
                        }
                        break;
                    case ConditionOperatorEnum.NotEqual:
                        if (CompareBetweenTypes.Equals("number"))
                        {
                            result = (firstObj.ToString() != secondObj.ToString());
                        }
                        else
                        {
                            result = !FirstCompareObj.Equals(SecondCompareObj);
                        }
                        break;
                    // The ordering operators read only the converted numbers; with a non-"number"
                    // type both stay 0, so Bigger and Smaller give false while BiggerOrEqual and
                    // LessOrEqual give true.
                    case ConditionOperatorEnum.Bigger:
                        result = ((firstObj > secondObj));
                        break;
                    case ConditionOperatorEnum.Smaller:
                        result = ((firstObj < secondObj));
                        break;
                    case ConditionOperatorEnum.BiggerOrEqual:
                        result = ((firstObj >= secondObj));
                        break;
                    case ConditionOperatorEnum.LessOrEqual:
                        result = ((firstObj <= secondObj));
                        break;
                    case ConditionOperatorEnum.Contains:
                        result = FirstCompareObj.Contains(SecondCompareObj);
                        break;
                    case ConditionOperatorEnum.NotContains:
                        result = !FirstCompareObj.Contains(SecondCompareObj);
                        break;
                    case ConditionOperatorEnum.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(ConditionOperator.ToString());
                }

                // The fallback runs for every operator when the result is false: with first
                // "Status: PASS", second "OK", third "PASS" and Equal, the first contains "PASS",
                // so the result becomes true and "OK or PASS" is logged.
                compareExpression = SecondCompareObj;
                if (!result && !string.IsNullOrEmpty(ThirdCompareObj))
                {
                    result = FirstCompareObj.Contains(ThirdCompareObj);
                    compareExpression += " or " + ThirdCompareObj;
                }
                logger.LogActionAndResult("First value to compare", GetCleanSTRForLog(FirstCompareObj));
                logger.LogActionAndResult("Second value to compare", GetCleanSTRForLog(compareExpression));
                logger.LogAction("Type of compare: {0}", ConditionOperator.ToString());
                if (result)
                {
                    logger.LogResult("The compare operation succeeded.");
                }
                else
                {
                    logger.LogResult("The compare operation failed.");
                    if (!string.IsNullOrWhiteSpace(FriendlyError))
                    {
                        logger.LogActionAndResult("Failure Error", FriendlyError);
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                // When an action entry still awaits its result, the error text becomes that
                // result; otherwise a separate Error entry is written.
                if (logger.WaitingAction)
                    logger.LogResult(message);
                else
                    logger.LogActionAndResult("Error", message);
                return false;
            }
        }

        /// <summary>
        /// Removes every { and }, so "{x}" is logged as "x"; a null input throws here and lands in
        /// the catch of Exec.
        /// </summary>
        private string GetCleanSTRForLog(string strToClean)
        {
            return strToClean.Replace("{", "").Replace("}", "");
        }

    }
}
