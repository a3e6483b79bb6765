/*
 * Passes only when the configuration info read through HeciHostIF reports the InProcess
 * provisioning state. Each step is logged, and exceptions are caught and turned into a false
 * result.
 */
using log4net;
using Utils.ResultsLog;
using System;
using lanmeNia;
using Utils.MeInfo;

namespace PIConfiguration {
    [Intel.PeTS.TDK.TestBlockAttribute(Name = "ConfirmInProvisioning", Description = "Confirm that SUT has entered to \"in provisioning\" status")]
    public class TBConfirmInProvisioning : Intel.PeTS.TDK.ITestBlock {
        /// <summary>
        /// Unknown serves as the sentinel. A state read back as Unknown is reported as unreadable
        /// and fails before the InProcess check.
        /// </summary>
        private ProvisioningState defaultProvState = ProvisioningState.Unknown;
        public bool Exec(ref IResultLogger logger) {
            ProvisioningState provState = defaultProvState;
            try {
                logger.LogAction("Getting Configuration Info");               
                var configurationInfoAnswer = HeciHostIF.GetConfigurationInfo();
                logger.LogResult("Done");

                logger.LogAction("Getting Provisioning State");
                provState = (ProvisioningState)configurationInfoAnswer.ProvisioningState;
                if (provState != defaultProvState) {
                    logger.LogResult("Current Provisioning State is " + provState);
                } else {
                    logger.LogResult("Can not get SUT provisioning state");
                    return false;
                }

                // Any readable state other than InProcess fails the block.
                if (provState != ProvisioningState.InProcess) {
                    logger.LogActionAndResult("Verifying \"in provisioning\" status", " failed");
                    return false;
                } else {
                    logger.LogActionAndResult("Verifying \"in provisioning\" status", " passed successfully");
                }


                return true;
            } catch (Exception exc) {
                logger.LogResult("Failed - error occurred while trying to get Configuration Info. Error details: " + exc.Message);
                return false;
            }
        }
    }
}
