/*
 * Forces the SUT off through the current PETS power provider in one of three ways. When the
 * provider reports DC while low power is EnabledEx with an AC source policy, it holds the power
 * button for a fixed 15000. Otherwise a configured unconditional hold time of exactly 7000
 * triggers the provider's dedicated unconditional power-down after a 5000 wait. Any other hold
 * time is passed directly as the button hold duration.
 */
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;

using Intel.PeTS.TDK;

using PetsPowerDataStructure;

using PIGeneral;

using Power;

using PowerDataStructure;

using RemoteUtils;


using Utils;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "PowerButtonOverride", Description = "Simulate a Power Button Override(Unconditional Power) on SUT using PETS power provider")]
    public class TBPowerButtonOverride : StoppableTB, ITestBlock

    {

        [ConfigMember]
        public DeviceBlock ConfigDeviceBlock { get; set; }

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }



        public bool Exec(ref IResultLogger logger)
        {

            // Fixed hold time for the DC low-power case; this branch ignores the configured hold
            // time.
            int aps_delay = 15000;
            // Because && short-circuits, the low-power configuration is read only when the
            // provider reports DC.
            if (PetsPowerProvider.CurrentProvider.GetPowerSource() == PowerSource.DC && ConfigSystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.EnabledEx && ConfigSystemBlock.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.AC)
            {
                logger.LogAction("Performing long Power Down (PETS power provider)");
                PetsPowerProvider.CurrentProvider.PowerButton(aps_delay);
                logger.LogResult("Success");
            }
            else
            {
                if (ConfigDeviceBlock.Aps.ApsConfiguration.UnconditionalPowerHoldTime == 7000)
                {
                    Wait(5000);
                    logger.LogAction("Performing Unconditional Power Down (PETS power provider)");
                    PetsPowerProvider.CurrentProvider.UnconditionalPowerDown();
                    logger.LogResult("Success");
                }
                else
                {
                    logger.LogAction("Performing long Power Down (PETS power provider)");
                    PetsPowerProvider.CurrentProvider.PowerButton(ConfigDeviceBlock.Aps.ApsConfiguration.UnconditionalPowerHoldTime);
                    logger.LogResult("Success");
                }
            }
            return true;
        }
    }
}
