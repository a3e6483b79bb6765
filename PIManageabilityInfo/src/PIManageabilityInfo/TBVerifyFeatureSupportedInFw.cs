/*
 * Uses the MKHI firmware capability query to check that a named SKU feature is both capable and
 * enabled. Exec reads the capability list, looks up the MKHI_SKU property named by
 * RequestedFeature through reflection, and tests it on entry 0 and then on entry 1. It returns
 * false at the first entry that reads false.
 */
using Intel.PeTS.TDK;
using System.Collections.Generic;
using System.Reflection;
using Utils.ResultsLog;
using lanmeNia;
using static lanmeNia.MKHIMessages;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "VerifyFeatureSupportedInFw", Description = "")]
    class TBVerifyFeatureSupportedInFw : ITestBlock
    {
        public string RequestedFeature { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Retrieve FW capable and enabled features.");
            List<MKHI_SKU> fwCapabilities = lanmeNia.HeciHostIF.MKHI_GetFwCapabilities();
            logger.LogResult("Success.");

            logger.LogAction("Verify Platform is {0} capable", RequestedFeature);
            // RequestedFeature must exactly match a public bool property of MKHI_SKU. An unknown
            // name leaves p null, so the GetValue call below throws; a property that is not bool
            // fails the cast.
            PropertyInfo p = typeof(MKHI_SKU).GetProperty(RequestedFeature);
            // Entry 0 is treated as the capable set and entry 1 as the enabled set, so the list
            // must hold at least two entries.
            if ((bool)p.GetValue(fwCapabilities[0], null))
            {
                logger.LogResult("Success.");
            }
            else
            {
                logger.LogResult("Failure.");
                return false;
            }

            logger.LogAction("Verify {0} is enabled in platform", RequestedFeature);
            if ((bool)p.GetValue(fwCapabilities[1], null))
            {
                logger.LogResult("Success.");
            }
            else
            {
                logger.LogResult("Failure");
                return false;
            }

            return true;
        }
    }
}
