/*
 * Checks that the system has reached soft-off, as seen by the PETS power provider. On DC-only
 * power with LowPowerEnabled at LP2 it expects G3, and S5 otherwise. With AcceptS4S5SignalSwap
 * set, it reads the full system state and also passes on S4; without it, it asks the provider
 * about the expected state alone. SystemPowerState ends as S5 or G3 on success and as NONE on
 * failure, when the actual state is also logged.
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
    /// Check if System is in S5 using PETS power provider
    /// </summary>
    [TestBlock(Name = "CheckS5", Description = "Check if System is in S5 using PETS power provider")]
    public class TBCheckS5 : ITestBlock
    {
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// Set to false in the constructor. When true, an S4 reading also passes, even when G3 was
        /// the expected state.
        /// </summary>
        public bool AcceptS4S5SignalSwap { get; set; }
        public PowerDataStructure.SystemState SystemPowerState { get; set; }

        public TBCheckS5() { AcceptS4S5SignalSwap = false; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Get platform signals from (PETS power provider)", string.Empty);
            logger.LogAction("Get ACDC/DC state (for SUSWell on in DC check)");
            var acdc = PetsPowerProvider.CurrentProvider.GetPowerSource();
            if (acdc == PowerDataStructure.PowerSource.DC)
                logger.LogResult("State: = DC only");
            else
                logger.LogResult("State: = not DC only");

            bool result;
            // Same rule as the S4 check: false only when the source is DC-only and the setting is
            // LP2.
            var isDCSUSwell = acdc == PowerDataStructure.PowerSource.DC &&
                              ConfigSystemBlock.PlatformData.LowPower.LowPowerEnabled ==
                              PetsPowerDataStructure.LowPowerConfiguration.LP2 ?
                              false : true;

            var desiredState = isDCSUSwell ?
                PowerDataStructure.SystemState.S5 :  // SUSWell on in DC -> system S5
                PowerDataStructure.SystemState.G3;   // SUSWell off -> system G3

            if (AcceptS4S5SignalSwap)
            {
                var powerState = PetsPowerProvider.CurrentProvider.GetSystemState();
                // For example, DC with LP2 expects G3, yet an S4 reading still passes here and is
                // then logged as "G3 = On".
                result = (powerState == desiredState) ||
                         (powerState == PowerDataStructure.SystemState.S4);
            }
            else
            {
                result = PetsPowerProvider.CurrentProvider.IsSystemInState(desiredState);
            }

            // The action always names S5, though the result line below names G3 when G3 was
            // expected.
            logger.LogAction("Check S5 Signal");
            if (result)
            {
                if (isDCSUSwell) // System is in S5 in this case
                {
                    logger.LogResult("S5 = On");
                    // SystemPowerState follows isDCSUSwell and not the state actually read, so an
                    // accepted S4 is recorded as S5 or G3.
                    SystemPowerState = PowerDataStructure.SystemState.S5;
                }
                else             // System is in G3 in this case.
                {
                    logger.LogResult("G3 = On");
                    SystemPowerState = PowerDataStructure.SystemState.G3;
                }
                result = true;
            }

            else
            {
                if (isDCSUSwell) // System is in S5 in this case
                    logger.LogResult("S5 = Off");
                else             // System is in G3 in this case.
                    logger.LogResult("G3 = Off");

                var state = PetsPowerProvider.CurrentProvider.GetSystemState();
                logger.LogActionAndResult("Actual power State:", state.ToString());
                SystemPowerState = PowerDataStructure.SystemState.NONE;
                result = false;
            }

            return result;
        }
    }
}
