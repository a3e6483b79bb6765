/*
 * Checks that the system has reached hibernation, as seen by the PETS power provider. The expected
 * state depends on the power source and the configured low-power setting: on DC-only power with
 * LowPowerEnabled at LP2, G3 is expected, and S4 in every other case. SystemPowerState receives
 * the checked state on success and NONE on failure. The actual state is logged either way, and a
 * failure also collects firmware status.
 */
using System.ServiceProcess;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Power;

namespace PIPower
{
    /// <summary>
    /// Check if System is in S4 using PETS power provider
    /// </summary>
    [TestBlock(Name = "CheckS4", Description = "Check if System is in S4 using PETS power provider")]
    public class TBCheckS4 : ITestBlock
    {
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public PowerDataStructure.SystemState SystemPowerState { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Get platform signals from (PETS power provider)", string.Empty);
            logger.LogAction("Get ACDC/DC state (for SUSWell on in DC check)");
            var acdc = PetsPowerProvider.CurrentProvider.GetPowerSource();
            if (acdc == PowerDataStructure.PowerSource.DC)
                logger.LogResult("State: = DC only");
            else
                logger.LogResult("State: = not DC only");

            // The conditional operator binds looser than &&, so this is false only when DC-only
            // and LP2 both hold. For example, AC with LP2 gives true and checks S4, while DC with
            // LP2 gives false and checks G3.
            var isDCSUSwell = acdc == PowerDataStructure.PowerSource.DC &&
                              ConfigSystemBlock.PlatformData.LowPower.LowPowerEnabled ==
                              PetsPowerDataStructure.LowPowerConfiguration.LP2 ?
                              false : true;

            var chekedState = isDCSUSwell ?
                              PowerDataStructure.SystemState.S4 :  // SUSWell on in DC -> system S4
                              PowerDataStructure.SystemState.G3;   // SUSWell off -> system G3

            var stateToCheck = isDCSUSwell ? "S4" : "G3";

            var result = PetsPowerProvider.CurrentProvider.IsSystemInState(chekedState);

            logger.LogAction($"Check {stateToCheck} Signal");
            if (result)
            {
                logger.LogResult($"{stateToCheck} = On");
                // On success this can be G3 rather than S4, depending on the branch chosen above.
                SystemPowerState = chekedState;
                result = true;
            }
            else
            {
                logger.LogResult($"{stateToCheck} = Off");
                SystemPowerState = PowerDataStructure.SystemState.NONE;
                result = false;
            }
            // Unlike the S3 check, the actual state is logged on success as well as on failure.
            var state = PetsPowerProvider.CurrentProvider.GetSystemState();
            logger.LogActionAndResult("Actual power State:", state.ToString());

            // Collect FW status if unsuccessful
            if (!result)
            {
                FirmwareStatusLogger.LogFWSTS(logger, ConfigSystemEntity, false, PowerDataStructure.SystemState.NONE);
            }

            return result;
        }
    }
}
