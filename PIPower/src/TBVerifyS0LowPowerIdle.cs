/*
 * Compares whether S0 low power idle is selected in the SUT configuration with what the
 * CheckConnectedStandbyCapability block reports for the SUT, and passes only when both agree. The
 * configuration side comes from the feature list and the SUT side from the nested block's Exec
 * result; any exception is logged and becomes a failed result.
 */
using ConfigCore.DataStructure.Blocks;
using Intel.PeTS.TDK;
using System;
using System.Linq;
using System.Xml.Serialization;
using Utils;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Verify that the option S0 Low Power Idle within SUT configuration is matched with the SUT settings.
    /// </summary>

    [TestBlock(Name = "VerifyS0LowPowerIdle", Description = "Verify that the option S0 Low Power Idle within SUT configuration is matched with the SUT settings.")]
    internal class TBVerifyS0LowPowerIdle : ITestBlock
    {
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The feature counts as selected when any entry in FeatureSelected has
                // PrerequisitName "Power_S3"; FirstOrDefault gives null when none does.
                var featureS0LowPowerIdle =
                    ConfigSystemBlock.FeatureSelected.Where(x => x.PrerequisitName == "Power_S3").FirstOrDefault();

                bool configFeatureStatus;
                if (featureS0LowPowerIdle != null)
                {
                    configFeatureStatus = true;
                    logger.LogActionAndResult("Checking if S0 Low Power Idle is checked within the SUT configuration", $"S0 Low Power Idle is checked within the SUT configuration");
                }
                else
                {
                    configFeatureStatus = false;
                    logger.LogActionAndResult("Checking if S0 Low Power Idle is checked within the SUT configuration", $"S0 Low Power Idle is not checked within the SUT configuration");
                }


                // The capability block is disposed when the comparison ends, including on the
                // returns inside the using.
                using (CheckConnectedStandbyCapability verifyS0LowPowerIdle = new CheckConnectedStandbyCapability())
                {
                    bool experimentSettingsMatched = verifyS0LowPowerIdle.Exec(ref logger);
                    if(experimentSettingsMatched)
                        logger.LogActionAndResult("Checking if S0 Low Power Idle is supported or enabled within the SUT settings", $"S0 Low Power Idle is supported and enabled within the SUT settings");
                    else
                        logger.LogActionAndResult("Checking if S0 Low Power Idle is supported or enabled within the SUT settings", $"S0 Low Power Idle is either not supported or disabled within the SUT settings");

                    // Agreement either way passes: selected and supported, or not selected and not
                    // supported. Selected in the configuration but reported unsupported fails.
                    if (configFeatureStatus.Equals(experimentSettingsMatched))
                    {
                        logger.LogActionAndResult("Checking if S0 Low Power Idle within the SUT configuration matches the SUT settings", $"SO Low Power Idle in the SUT configuration matched with the SUT settings");
                        return true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Checking if S0 Low Power Idle within the SUT configuration matches the SUT settings", $"SO Low Power Idle in the SUT configuration is not matched with the SUT settings");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those from the nested block, are reported as a failed
                // result instead of being rethrown.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }

        }

    }
}
