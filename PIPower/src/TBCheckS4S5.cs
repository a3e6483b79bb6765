/*
 * Works out which off state the SUT should be in, checks the PETS power provider for it, and
 * records the outcome in SystemPowerStateString. The expected state depends on the power source
 * and the configured low-power mode. With AC present it is S4/S5; on DC only it is G3 when low
 * power is configured as ACOnly and S4/S5 otherwise. Finally it logs the actual system state,
 * which does not change the result.
 */
using System;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using PowerDataStructure;
using APSCommon.General;
using Power;
using PetsPowerDataStructure;

namespace PIPower
{

    [TestBlock(Name = "CheckS4S5", Description = "Check if System is in S4 or S5 using PETS power provider")]
    public class TBCheckS4S5: ITestBlock
    {

        #region ITestBlock Members


        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }
        /// <summary>
        /// After Exec this holds "S4/S5" or "G3" when the check passes, and "faild" when it does
        /// not.
        /// </summary>
        public String SystemPowerStateString { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool status;
            logger.LogActionAndResult("Get platform signals from (PETS power provider)", string.Empty);
            
            //Get ACDC state (for SUSWell on in DC check)
            logger.LogAction("Get ACDC/DC state (for SUSWell on in DC check)");
            // Any source the provider reports other than DC counts as AC being present.
            bool isDCPowerSource = PowerSource.DC == PetsPowerProvider.CurrentProvider.GetPowerSource();

            if (isDCPowerSource)
            {
                logger.LogResult("State: = DC only");
            }
            else
            {
                logger.LogResult("State: = not DC only");
            }

            //determine if off state should be S4/S5 or G3
            bool isS4S5Off;
            // With AC present, S4/S5 is expected whatever the low-power configuration says.
            if (!isDCPowerSource)
            {
                isS4S5Off = true;
            }
            else
            {
                // Example: on DC only with LowPowerEnabled set to ACOnly, the SUT is expected in
                // G3; any other value keeps S4/S5.
                if (ConfigSystemEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.ACOnly)
                {
                    isS4S5Off = false;
                }
                else
                {
                    isS4S5Off = true;
                }
            }            

            //set expected power state to look for
            String expectedState;
            if (isS4S5Off)
            {
                expectedState = "S4/S5";
            }
            else
            {
                expectedState = "G3";
            }

            //check if in expected power state
            status = false; //start by assuming the system is NOT in the corrent power state
            if (isS4S5Off)
            {
                // Either S4 or S5 is enough to pass, which is why the expected-state label names
                // both.
                if ((PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S4)||PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S5)))
                {
                    status = true;
                }
            }
            // This branch is the complement of the one above, so exactly one of the two state
            // checks runs.
            if (!isS4S5Off)
            {
                //check current power state with provider if in G3
                if (PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.G3))
                {
                    status = true;
                }
            }

            //log expected power state
            logger.LogAction(string.Format(@"Check {0} Signal", expectedState));
            // Status is already final at this point; the branches only log the result and set the
            // output string.
            if (status)
            {
                logger.LogResult(String.Format(@"{0} = On", expectedState));
                SystemPowerStateString = expectedState;
                status = true;
            }
            else
            {
                logger.LogResult(String.Format(@"{0} = Off", expectedState));
                SystemPowerStateString = "faild";
                status = false;
            }


            //Get current power state
            SystemState systemState = PetsPowerProvider.CurrentProvider.GetSystemState();
            // The actual state is only logged, so a failed check still shows which state the SUT
            // was really in.
            logger.LogActionAndResult("Actual power State:", systemState.ToString());

            return status;

        }

        #endregion
    }
}
