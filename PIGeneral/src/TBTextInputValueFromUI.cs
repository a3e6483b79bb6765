/*
 * Asks the operator for a value through a manual dialog and stores the answer in
 * ExpectedValuePropority. The dialog is created and shown through
 * ThreadContextManager.RunFromMainThread. What happens to the answer depends on ExpectedValueType.
 * If it is set, the value is accepted once the type name parses. If it is empty and CustomREGEX is
 * given, the trimmed value must match the pattern, ignoring case. Otherwise the value is accepted
 * as a plain string.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using PIGeneral.TextInputValueUI;
using Utils;
using Utils.GlobalParameter;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "TextInputValueFromUI", Description = "Enter the name, value and the expected value for any GlobalParameter in the Test Package", Manual = true)]
    public class TBTextInputValueFromUI : ITestBlock
    {
        /// <summary>
        /// This type is used whenever ExpectedValueType is null or empty.
        /// </summary>
        private ParameterValueTypes _defaultParameterType = ParameterValueTypes.String;
        
        private DialogResponse _result;                       
        public DialogResponse Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public string ExpectedValuePropority { get; set; }

        public string MessageToUser { get; set; }
        /// <summary>
        /// Choose the type from : String, Integer, Boolean, Path, File, MeasurementCalibration, Thermistor, Adapter, Charger, PA
        /// Please leave the field Empty in case you want to use the default type
        /// </summary>
        public string ExpectedValueType { get; set; }
        /// <summary>
        /// define the string can be checked while using Regular Expression e.g. Regex: ^(?:Yes|No)$ this means allow only Yes or No , else you should return false
        /// </summary>
        public string CustomREGEX { get; set; }

        /// <summary>
        /// The value is trimmed before matching and case is ignored, so with the pattern
        /// ^(?:Yes|No)$ an input of " yes " returns true. A null value throws
        /// ArgumentNullException.
        /// </summary>
        public bool IsCustomREGEXValid(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            value = value.Trim();

            if (Regex.IsMatch(value, CustomREGEX, RegexOptions.IgnoreCase))
            {
                return true;
            }
            return false;
        }
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Trying to Get ExpectedValueType");
            ParameterValueTypes _type = _defaultParameterType;
            try
            {
                TextInputValueFrm txtFrm = null;
                // The value is cleared before the dialog, so a run that throws or finds no form
                // leaves it empty.
                ExpectedValuePropority = "";
                // Enum.Parse is case-sensitive and throws on an unknown name, so "string" fails
                // while "String" works. That exception is caught below and returns false before
                // any dialog is shown.
                _type = string.IsNullOrEmpty(ExpectedValueType) ? _defaultParameterType : (ParameterValueTypes)Enum.Parse(typeof(ParameterValueTypes), ExpectedValueType);
                // txtFrm is assigned only inside this delegate; if the delegate has not run,
                // txtFrm stays null and Exec falls through to return false.
                ThreadContextManager.RunFromMainThread(
                    delegate
                    {
                        // _type holds the parsed ExpectedValueType here, or the default when it
                        // is empty.
                        txtFrm = new TextInputValueFrm(MessageToUser, _type);
                        txtFrm.ShowDialog();
                    }
                    );
                if (txtFrm != null)
                {
                    // The form's value is copied regardless of how the dialog was closed, because
                    // the result of ShowDialog is not examined.
                    ExpectedValuePropority = txtFrm.GlobalParameterExpectedValue;
                    if (!string.IsNullOrEmpty(ExpectedValueType))
                    {
                        // Parsing the same non-empty ExpectedValueType again gives the same _type
                        // as before. This branch returns true without checking the entered value
                        // in this method.
                        _type = string.IsNullOrEmpty(ExpectedValueType) ? _defaultParameterType : (ParameterValueTypes)Enum.Parse(typeof(ParameterValueTypes), ExpectedValueType);
                        logger.LogResult("ExpectedValueType has been readed succesfuly");
                        return true;
                    }
                    else
                    {
                        // CustomREGEX is only consulted when ExpectedValueType is empty.
                        if (!string.IsNullOrEmpty(CustomREGEX))
                        {
                            // An invalid pattern makes Regex.IsMatch throw ArgumentException; the
                            // catch then logs it and returns false.
                            if (IsCustomREGEXValid(ExpectedValuePropority))
                            {
                                logger.LogResult("CustomREGEX has been readed succesfuly");
                                return true;
                            }
                            else
                            {
                                logger.LogResult("Value CustomREGEX is not a right Regular Expression");
                                // This false means the entered value did not match the pattern.
                                return false;
                            }
                        }
                        logger.LogResult("Type of the Veriable is default type (String), and it has been readed succesfuly");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogResult("ExpectedValueType value is not right. Error: " + e.Message);
                return false;
            }
            // Reached only when txtFrm is still null after the dialog call.
            return false;
        }
    }
}
