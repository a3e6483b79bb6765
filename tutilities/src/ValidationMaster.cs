/*
 * Provides static checks for test results that log through the ixvotec handler and return true on
 * failure and false on pass. The deviation checks accept a value in the inclusive band expected ±
 * |expected × percent| / 100. The limits check compares against absolute bounds, and the list
 * overload combines several bands with OR or AND. String helpers test email shape and map empty
 * values to an "NA" placeholder.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Windows.Forms;
using ixvotec;

namespace tutilities
{
    public class ValidationMaster
    {
        /// <summary>
        /// Validate CPU IDCODE
        /// </summary>
        /// <param name="m">Message class</param>
        /// <returns>true if Fail</returns>
        public static bool ValidateCPUIdcode(ixvotec.ixvotec m, string idcode)
        {
            // All-ones 32-bit value; the cast to int below makes it -1 so it compares with the
            // parsed code.
            UInt32 minus1 = 0xffffffff;

            try
            {
                m.wtdebug(string.Format("IDCODE = {0}", idcode));

                // A hex string without prefix is expected; "FFFFFFFF" parses to -1 and is caught
                // by the check, while a "0x" prefix throws FormatException.
                int idcodeConvert = int.Parse(idcode, NumberStyles.HexNumber);

                if (idcodeConvert == 0 || idcodeConvert == (int)minus1)
                {
                    m.wterror(string.Format("Error! CPU idcode can not be: {0} or {1}", idcodeConvert, minus1));
                    return true;
                }
                else
                {
                    m.wtinfo(string.Format("CPU IDCODE = {0}", idcode));
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool ValidateRegistersDeviation(ixvotec.ixvotec m, double expectedVal, double validateVal,
                                       double deviationInPercents, string message, bool infoMessage)
        {
            bool error = false;

            try
            {
                // Array order matches the format placeholders {0} to {3} used in both messages.
                object[] arr = new object[] { message, expectedVal, deviationInPercents, validateVal };

                // The band width uses the magnitude of expectedVal, so a negative expectedVal still
                // gives a valid band. With expectedVal 0, only an exact 0 passes.
                if (validateVal > (expectedVal + (Math.Abs(expectedVal * deviationInPercents) / 100)) ||
                    validateVal < (expectedVal - (Math.Abs(expectedVal * deviationInPercents) / 100)))
                {
                    error = true;
                    m.wterror(string.Format("Error! {0}, expected value: {1:0.00} +-{2:0.00}% , got: {3:0.00}", arr));
                }
                else if (infoMessage)
                {
                    m.wtinfo(string.Format("{0} passed! expected value: {1:0.00} +-{2:0.00}% , got: {3:0.00}", arr));
                }

                return error;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool ValidateRegistersDeviation(ixvotec.ixvotec m, double expectedVal, double validateVal,
                                                       double deviationInPercents, int accuracyAfterThePoint, string message, bool infoMessage, MessageType type)
        {
            bool error = false;

            try
            {
                object[] arr = new object[] { message, expectedVal, deviationInPercents, validateVal };

                if (validateVal > (expectedVal + (Math.Abs(expectedVal * deviationInPercents) / 100)) ||
                    validateVal < (expectedVal - (Math.Abs(expectedVal * deviationInPercents) / 100)))
                {
                    error = true;
                    // Only the failure message uses the caller's MessageType; a pass is always
                    // logged with wtinfo.
                    m.wtmessage(string.Format("Error! {0}, expected value: {1:0.00} +-{2:0.00}% , got: {3:0.00}", arr), type);
                }
                else if (infoMessage)
                {
                    m.wtinfo(string.Format("{0} passed! expected value: {1:0.00} +-{2:0.00}% , got: {3:0.00}", arr));
                }

                return error;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool ValidateRegistersDeviationLimits(ixvotec.ixvotec m, double lowLimit, double highLimit, double validateVal, int accuracyAfterThePoint, string message, bool infoMessage)
        {
            bool error = false;
            string zeroStr = ":0.";
            try
            {
                // Builds a custom numeric format; accuracy 3 gives ":0.000", so "{1" + zeroStr +
                // "}" becomes "{1:0.000}".
                for (int i = 0; i < accuracyAfterThePoint; i++)
                    zeroStr += "0";
                if (accuracyAfterThePoint == 0)
                    zeroStr = string.Empty;


                object[] arr = new object[] { message, lowLimit, highLimit, validateVal };

                // Both limits are inclusive; lowLimit is not checked to be below highLimit.
                if (validateVal > highLimit ||
                    validateVal < lowLimit)
                {
                    error = true;
                    m.wterror(string.Format("Error! {0}, low limit:{1" + zeroStr + "} , high limit:{2" + zeroStr + "} , got: {3" + zeroStr + "}", arr));
                }
                else if (infoMessage)
                {
                    m.wtinfo(string.Format("{0} passed! low limit:{1" + zeroStr + "} , high limit:{2" + zeroStr + "} , got: {3" + zeroStr + "}", arr));
                }

                return error;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool ValidateRegistersDeviation(ixvotec.ixvotec m, double expectedVal, double validateVal,
                                                                           double deviationInPercents, int accuracyAfterThePoint, string message, bool infoMessage)
        {
            bool error = false;
            string zeroStr = ":0.";
            try
            {
                for (int i = 0; i < accuracyAfterThePoint; i++)
                    zeroStr += "0";
                if (accuracyAfterThePoint == 0)
                    zeroStr = string.Empty;


                object[] arr = new object[] { message, expectedVal, deviationInPercents, validateVal };

                if (validateVal > (expectedVal + (Math.Abs(expectedVal * deviationInPercents) / 100)) ||
                    validateVal < (expectedVal - (Math.Abs(expectedVal * deviationInPercents) / 100)))
                {
                    error = true;
                    m.wterror(string.Format("Error! {0}, expected value: {1" + zeroStr + "} +-{2" + zeroStr + "}% , got: {3" + zeroStr + "}", arr));
                }
                else if (infoMessage)
                {
                    m.wtinfo(string.Format("{0} passed! expected value: {1" + zeroStr + "} +-{2" + zeroStr + "}% , got: {3" + zeroStr + "}", arr));
                }

                return error;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static bool ValidateRegistersDeviation(ixvotec.ixvotec m, List<double> expectedVal, double validateVal,
                                               List<double> deviationInPercents, string message, uint orAnd, bool infoMessage)
        {
            bool validateOk = false, validateErr = false;
            string strexpectedVal = string.Empty, strdeviationInPercents = string.Empty;

            try
            {
                // 1 means the value must fall within at least one band; 2 means it must fall
                // within every band.
                if (orAnd != 1 && orAnd != 2)
                    throw new Exception("Incorrect orAnd input parameter! 1 -> OR between expected values ; 2 -> AND");

                // deviationInPercents is indexed in parallel with expectedVal, so a shorter
                // deviation list throws when the loop reaches the missing index.
                for (int i = 0; i < expectedVal.Count; i++)
                {
                    strexpectedVal += string.Format("{0:0.0000} ", expectedVal[i]);
                    strdeviationInPercents += string.Format("{0:0.0000} ", deviationInPercents[i]);

                    if (validateVal <= (expectedVal[i] + (Math.Abs(expectedVal[i] * deviationInPercents[i]) / 100)) &&
                        validateVal >= (expectedVal[i] - (Math.Abs(expectedVal[i] * deviationInPercents[i]) / 100)))
                    {
                        validateOk = true;
                        // With infoMessage, a pass is logged once for each band that matches.
                        if (infoMessage)
                            m.wtinfo(string.Format("{0} passed! value = {1:0.0000}", message, validateVal));
                    }
                    else
                    {
                        validateErr = true;
                    }
                }

                object[] arr = new object[] { message, strexpectedVal, strdeviationInPercents, validateVal };

                // Example: expected {10, 20}, deviations {5, 5} and value 10.2 match only the
                // first band, so OR returns false and AND returns true; empty lists make OR fail
                // and AND pass.
                switch (orAnd)
                {
                    case 1:     //OR between expected values
                        if (!validateOk)
                        {
                            m.wterror(string.Format("Error! all expected values did't pass validation! {0}, expected values: {1} +- {2}% , got: {3:0.0000}", arr));
                            return !validateOk;
                        }
                        else
                        {
                            return false;
                        }

                    case 2:     //AND
                        if (validateErr)
                        {
                            m.wterror(string.Format("Error! one or more of expected values did't pass validation! {0}, expected values: {1} +- {2}% , got: {3:0.00}", arr));
                            return validateErr;
                        }
                        else
                        {
                            return false;
                        }

                    default:    //should not reach here
                        break;
                }

                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool IsValidEmailAddress(string sEmail)
        {
            if (sEmail == null)
            {
                return false;
            }
            try
            {
                int index = sEmail.IndexOf('@');
                int lastIndex = sEmail.LastIndexOf('@');
                // Make sure there's an '@' in the email address, that it's not the first or last character in the string, and that there's only 1
                if (index > 0 && lastIndex == index && index < sEmail.Length - 1)
                {
                    // If it's all good, pass it to the Regex function for more in-depth checking.
                    return Regex.IsMatch(sEmail, @"(\w+)@(\w+)\.(\w+)");
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception thrown during the check is reported as an invalid address.
                return false;
            }
        }

        public static string CheckIfNullOrEmptyString(string str)
        {
            // Null and empty both map to the "NA" placeholder that IsNAorNR recognizes.
            if (str == null || str == string.Empty)
                return "NA";
            else
                return str;
        }

        public static bool IsNAorNR(string str)
        {
            // The comparison is exact and case-sensitive, so "na" returns false.
            if (str == "NA" || str == "NR")
                return true;
            else
                return false;
        }

    }
}
