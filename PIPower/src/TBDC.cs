/*
 * Switches the power source of the system under test to DC through the PETS power provider, but
 * only for mobile platforms according to the APS configuration of the device block. Other platform
 * types log a refusal and return false without touching the source. No exception is caught here,
 * so a provider failure propagates to the caller.
 */
using ConfigCore.DataStructure.Blocks;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Power;

namespace PIPower
{
    /// <summary>
    /// Move SUTs power source to DC using PETS power provider
    /// </summary>
    [TestBlock(Name = "DC", Description = "Move SUTs power source to DC using PETS power provider")]
    public class TBDC : ITestBlock
    {
        [ConfigMember]
        public DeviceBlock ConfigDeviceBlock { get; set; }

        public string AState { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Performing DC (PETS power provider)");

            if (ConfigDeviceBlock.Aps.ApsConfiguration.PlatformType != PowerDataStructure.PlatformType.Mobile)
            {
                logger.LogResult("Cannot change the power source for the non-mobile platforms to DC");
                return false;
            }

            PetsPowerProvider.CurrentProvider.SetPowerSource(PowerDataStructure.PowerSource.DC);
            // Written only after the switch, so AState is left untouched on the non-mobile refusal
            // path.
            AState = "DC";
            logger.LogResult("Success");
            return true;
        }
    }
}
