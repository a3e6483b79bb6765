/*
 * Compares the SUT's current provisioning state with the expected state given in the
 * ProvisioningState input. The input is validated first. The configuration info is then queried,
 * and its state is compared by name with the input text. A state of Unknown counts as unreadable
 * and fails.
 */
using log4net;
using Utils.ResultsLog;
using System;
using lanmeNia;
using Utils.MeInfo;

namespace PIConfiguration {
    [Intel.PeTS.TDK.TestBlockAttribute(Name = "ConfirmProvisioningState", Description = "Confirm Provisioning State of AMT")]
    class TBConfirmProvisioningState : Intel.PeTS.TDK.ITestBlock {
        private ProvisioningState defaultProvState = Utils.MeInfo.ProvisioningState.Unknown;
        public string ProvisioningState { get; set; }
        public bool Exec(ref IResultLogger logger) {
            // Runs outside the try block, so a missing or unparseable input throws out of Exec
            // instead of returning false.
            ValidateInputParamters();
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

                logger.LogAction("Verifying Provisioning State");
                // This is an exact string comparison. Validation accepts any casing, so the input
                // must match the enum name's casing to pass here.
                if (this.ProvisioningState != provState.ToString()) {
                    logger.LogResult("Failed, current Provisioning state {0} is not matched with the expected state {1}", provState.ToString(), this.ProvisioningState.ToString());
                    return false;
                } else {
                    logger.LogResult("Success, current Provisioning state {0} matched with the expected state", provState.ToString());
                }

                return true;
            } catch (Exception exc) {
                _debugLog.Error(exc);
                logger.LogResult("Failed - error occurred while trying to get Configuration Info. Error details: " + exc.Message);
                return false;
            }
        }

        private void ValidateInputParamters() {
            if (string.IsNullOrWhiteSpace(this.ProvisioningState)) {
                throw new Exception("Failed, ProvisioningState value is not set");
            }

            // Parses case-insensitively and discards the result. This only checks that the text
            // parses as the enum.
            if (!Enum.TryParse(this.ProvisioningState, true, out ProvisioningState testingProvisioningState)) {
                throw new Exception("Invalid parameters, please check parameters in the test block");
            }
        }

        /// <summary>
        /// Used in the catch block of Exec to record the full exception alongside the result log.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBConfirmProvisioningState));
    }
}
