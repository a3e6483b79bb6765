/*
 * Fetches the chipset init settings text through ICCUtils and logs it as passed or failed
 * according to the out flag. It stores the text in ChipsetInitSettings for later blocks.
 * Exceptions are rethrown with a wrapped message.
 */
using Intel.PeTS.TDK;
using System;

using UtilsICC.ICC;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "GetChipsetInitSettings", Description = "Getting chipset init settings")]
    class TBGetChipsetInitSettings : ITestBlock
    {
        public string ChipsetInitSettings { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils iccUtility = new ICCUtils();

            logger.LogAction("Getting Chipset Init Settings");

            var testResult = true;

            try
            {
                string chipsetInitSettings = iccUtility.GetChipsetInitSettings(out testResult);
                if (testResult)
                {
                    logger.LogResult("Passed, Chipset Init Settings: \n {0}", chipsetInitSettings);
                }
                else 
                { 
                    logger.LogResult("Failed, Error while getting the Chipset Init Settings \n {0}", chipsetInitSettings); 
                }
                // Stored even when testResult is false, so the property may then hold the error
                // text returned by the utility instead of settings.
                ChipsetInitSettings = chipsetInitSettings;
                return testResult;
            }
            catch (Exception e)
            {
                throw new Exception("Error while getting Chipset Init Settings: \n" + e.Message);
            }
        }
    }
}
