/*
 * Compares the active profile register text against default values from a CSV file through
 * ICCUtils. It reports a pass, a pass with warnings, or a failure. The boolean in the returned
 * pair decides the result and the text carries the details. Exceptions are logged and returned as
 * false.
 */
using Intel.PeTS.TDK;
using System;

using UtilsICC.ICC;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "VerifyICCRegisterValues", Description = "Compare current ICC registers values vs default values in CSV file")]
    class TBVerifyICCRegisterValues : ITestBlock
    {
        public string ActiveProfileRegisters { get; set; }
        public string CSVFilePath { get; set; }

        public bool Exec(ref IResultLogger logger) {
            ICCUtils iccUtility = new ICCUtils();
            logger.LogAction("Comparing current ICC registers values vs default values in CSV file");

            try
            {
                var EvaluationStatus = iccUtility.CompareICCResultvsCSV(ActiveProfileRegisters,CSVFilePath);
                if (EvaluationStatus.Item1)
                {
                    // On success, empty or whitespace-only detail text means no warnings; any
                    // other text is shown as warnings without changing the pass.
                    if (string.IsNullOrWhiteSpace(EvaluationStatus.Item2))
                    {
                        logger.LogResult("Passed for all registers");
                    }
                    else
                    {
                        logger.LogResult("Passed with some warnings, result: \n {0}", EvaluationStatus.Item2);
                    }
                }
                else 
                {
                    // On failure the detail text is logged as the reason, whatever it contains.
                    logger.LogResult("Failed, Error while comparing current ICC registers values vs default values in CSV file: \n {0}", EvaluationStatus.Item2);
                }
                return EvaluationStatus.Item1;
            }
            catch (Exception e)
            {
                logger.LogResult("Error while comparing current ICC registers values vs default values in CSV file \n {0}", e.Message);
                return false;
            }
        }
    }
}
