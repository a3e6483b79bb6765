/*
 * Sets a named global parameter of the running package to a given value as an object-typed entry
 * and logs the change. Failures of any kind are caught and logged, and the step then returns
 * false.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using Utils;
using Utils.GlobalParameter;
using Utils.ResultsLog;

using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using RemoteUtils;
using Utils.Properties;
using System.Management;

namespace PIGeneral
{
    [TestBlock(Name = "UpdateGlobalParameter", Description = "Update a global parameter exists in the current package to contain a new value from the result of other test block")]
    class UpdateGlobalParameter : ITestBlock
    {

        #region user parameters

        public string GlobalParameterName { get; set; }
        public string GlobalParameterValue { get; set; }
        #endregion
        #region Interface Functions

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The set call runs once per name already registered, each time writing the same
                // parameter; when no names exist nothing is written, yet the step still logs Done
                // and returns true.
                foreach (string paramName in GlobalParameterManager.Instance.Names)
                {
                    // A null GlobalParameterValue throws here and reaches the catch.
                    GlobalParameterManager.Instance.SetGlobalParameter(GlobalParameterName, GlobalParameterValue.ToString(), ParameterValueTypes.Object);
                }
                logger.LogActionAndResult(string.Format("Updating Global Parameter {0} value to {1}", GlobalParameterName, GlobalParameterValue), "Done");
                return true;
            }
            catch (Exception e)
            {
                // Curly braces in the exception text are swapped for parentheses, for example
                // "{x}" becomes "(x)", before the message goes to the logger.
                string errorMsg = string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));

                // If the logger is waiting for the result of an action already logged, the message
                // completes that action; otherwise a new action and result pair is written.
                if (logger.WaitingAction)
                    logger.LogResult(errorMsg);
                else
                    logger.LogActionAndResult("Error has been found while running the Test Step", errorMsg);

                return false;
            }
        }

        /// <summary>
        /// Maps the value to a status label by the first matching substring, checked in this order
        /// and case-sensitively; "Used Space Only Encrypted" is also reported as "Fully Encrypted",
        /// and any unmatched value yields "Error".
        /// </summary>
        private string FindCurrentStatus()
        {
            
            if (GlobalParameterValue.ToString().Contains("Encryption in Progress"))
            {
                return "Encryption in Progress";
            }
            else if (GlobalParameterValue.ToString().Contains("Fully Encrypted"))
            {
                return "Fully Encrypted";
            }
            else if (GlobalParameterValue.ToString().Contains("Fully Decrypted"))
            {
                return "Fully Decrypted";
            }
            else if (GlobalParameterValue.ToString().Contains("Decryption in Progress"))
            {
                return "Decryption in Progress";
            }
            else if(GlobalParameterValue.ToString().Contains("Used Space Only Encrypted"))
            {
                return "Fully Encrypted";
            }
            else
            {
                return "Error";
            }
        }


        #endregion
    }
}
