using System.Collections.Generic; //List
using Utils.ResultsLog;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using log4net;
using static lanmeNia.MKHIMessages;
using lanmeNia;


namespace PIDALTXE
{
    /// <summary>
    /// Test block that reads the firmware capability list and requires DAL to be both capable and
    /// enabled.
    /// </summary>
    [TestBlock(
        Name = "CheckDalState",
        Description = "Check Intel(r) Dynamic Application Loader state")]
    public class TBDalCheckState : ITestBlock
    {

        public string Sut { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            return _testIsDalEnabled(ref logger);
        }

        private bool _testIsDalEnabled(ref IResultLogger logger)
        {
            List<MKHI_SKU> skuList = HeciHostIF.MKHI_GetFwCapabilities(); //sending MKHI fw capabilities messeage to the ME

            logger.LogAction("Checking if the SUT is DAL capable.");
            // Entry 0 of the list holds the capability bits and entry 1 the enabled bits. If the
            // list has fewer than two entries, the indexing throws.
            if (skuList[0].MEDAL) //should be in the first sku- 0x15 - Dynamic Application Loader (DAL)
            {
                logger.LogResult("SUT is DAL capable.");
            }
            else
            {
                logger.LogResult("SUT is not DAL capable.");
                return false;
            }

            logger.LogAction("Checking if DAL is enabled in the SUT.");
            // The capable check above must pass first; a capable but disabled SUT fails here.
            if (skuList[1].MEDAL) //should be in the second sku- 0x15 - Dynamic Application Loader (DAL) enabled
            {
                logger.LogResult("DAL is enabled.");
            }
            else
            {
                logger.LogResult("DAL is disabled");
                return false;
            }
            return true;
        }
    }
}
