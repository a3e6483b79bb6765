/*
 * Reads the configuration info through HeciHostIF and passes only when remote configuration is
 * reported as enabled.
 */
using log4net;
using Utils.ResultsLog;
using System;
using Utils;
using Utils.Exceptions;
using lanmeNia;
using static log4net.LogManager;
namespace PIConfiguration {
    [Intel.PeTS.TDK.TestBlockAttribute(Name = "ConfirmRcfgEnabled", Description = "Confirm that RCFG is enabled")]
    public class TBConfirmRcfgEnabled : Intel.PeTS.TDK.ITestBlock {
        public bool Exec(ref IResultLogger logger) {
            try {
                logger.LogAction("Getting State of RCFG");
                var getConfigurationInfoAnswer = HeciHostIF.GetConfigurationInfo();
                // Only the value 1 counts as enabled. Any other value is logged as Disabled and
                // fails.
                if (getConfigurationInfoAnswer.RemoteConfigurationEnabled == 1u) {
                    logger.LogResult("Enabled");
                    return true;
                } else {
                    logger.LogResult("Disabled");
                    return false;
                }
            } catch (Exception exc) {
                logger.LogResult("Failed - error occurred while trying to get Configuration Info. Error details: " + exc.Message);
                return false;
            }
        }
    }
}
