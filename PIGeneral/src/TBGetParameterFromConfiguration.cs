/*
 * Copies one value from the automation configuration, looked up by Section and ParameterName, into
 * Value and logs it. No catch is present, so a lookup exception leaves Exec; otherwise Exec
 * returns true.
 */
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "GetParameterFromConfiguration", Description = "Get a specific parameter from Automation Configuration Window")]
    class TBGetParameterFromConfiguration : ITestBlock
    {
        #region Parameters
        [Important]
        public string ParameterName { get; set; }
        [PrepareDataAtRuntime, ImportantAttribute]
        public string Section { get; set; }

        [PrepareDataAtRuntime, Important]
        public string Value { get; set; }
        #endregion

        #region Test block logic
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Get Value of " + ParameterName);
            // The result is not checked, so a missing entry is still logged as a success with
            // whatever the lookup returns.
            Value = AutomationParameters.Instance.GetValuesBySectionAndName(Section, ParameterName);
            logger.LogResult("Succeded: Value of " + ParameterName + " is " + Value);
            return true;
        }
        #endregion
    }
}
