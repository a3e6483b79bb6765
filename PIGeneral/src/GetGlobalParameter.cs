/*
 * Reads one named global parameter from the shared parameter manager into GlobalParameterValue and
 * logs the name with its value. Any exception is logged as a failed step, and Exec returns false.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils;
using Utils.GlobalParameter;

namespace PIGeneral
{
    [TestBlock(Name = "GetGlobalParameter", Description = "Get global parameter exists in the current package ")]
    class GetGlobalParameter : ITestBlock
    {
        [Important]
        public string GlobalParameterName { get; set; }
        [PrepareDataAtRuntime, Important]
        public string GlobalParameterValue { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The loop variable is not used. Each pass fetches the same GlobalParameterName,
                // so the result equals one lookup. With no registered names, GlobalParameterValue
                // is left as it was.
                foreach (string name in GlobalParameterManager.Instance.Names)
                {
                    GlobalParameterValue = GlobalParameterManager.Instance.GetGlobalParameter(GlobalParameterName);            
                }              

                logger.LogActionAndResult(string.Format("Get Global Parameter {0} value to {1}",GlobalParameterName,GlobalParameterValue),"Done");

                return true;
            }
            catch (Exception e)
            {
                // Braces in the exception text become parentheses; for example, "{x}" is logged as
                // "(x)".
                string sResult = string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));

                // When the logger reports a pending action, only the result is written; otherwise
                // a new action and result pair is logged.
                if (logger.WaitingAction)
                {
                    logger.LogResult(sResult);
                }
                else
                {
                    logger.LogActionAndResult("Error has been found while running the Test Step", sResult);
                }
                return false;
            }
        }
    }
}
