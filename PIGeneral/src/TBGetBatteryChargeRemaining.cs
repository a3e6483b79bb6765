/*
 * Checks the SUT battery charge against a minimum and, when allowed, switches the platform to AC
 * power for a fixed wait and confirms that the charge rose. Exec reads the percentage remotely
 * through RemoteSutInformation using ConfigEntity, compares it with MinChargeRemaining, and then
 * passes, charges or logs a failure. A settings flag bypasses all of this by marking the running
 * test case's current block as skipped.
 */
using Intel.PeTS.TDK;
using System;
using System.Linq;
using Utils.ResultsLog;
using Utils;
using ConfigCore.DataStructure.Entiteis;
using System.ServiceProcess;

namespace PIGeneral
{
    [TestBlock(Name = "GetBatteryChargeRemaining", Description = "Verify estimated charge remaining is not less than the given MinChargeRemaining value")]
    public class TBGetBatteryChargeRemaining : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public SystemEntity ConfigEntity { get; set; }

        private const int MIN_CHARGE_REMAINING = 30;
        /// <summary>
        /// Charging is attempted only below this fixed level, whatever MinChargeRemaining is: with
        /// MinChargeRemaining 40, a reading of 36 is logged as a failure and not charged.
        /// </summary>
        private const int MIN_TO_CHARGE = 35;
        public int MinChargeRemaining { get; set; }
        private const double CHARGE_TIME = 300000; // 5 minutes
        public bool ChargeBattery { get; set; }

        [StoppableTimeout]
        public double TotalChargeDuration { get; set; }


        
        bool ITestBlock.Exec(ref IResultLogger logger)
        {
            if (Utils.Properties.Settings.Default.SkipGetBatteryChargeRemainingTestStep)
            {
                // Takes the first test case whose status is Running; if none is found, the skip
                // setting has no effect and the check runs normally.
                var tb = TestCasesLib.TestCaseManager.Instance.TestCases.Where(x => x.CurrentStatus == Status.Running)?.FirstOrDefault()?.CurrentTestBlock;
                if (tb != null)
                {
                    tb.isSkip = true;
                    return true;
                }
            }
            logger.LogAction("Try to get Battery remaining time.");
            MinChargeRemaining = MinChargeRemaining == 0 ? MIN_CHARGE_REMAINING : MinChargeRemaining;
            // Comparing string forms treats a duration of 0 as unset, since 0.0 and 0 both print
            // as "0"; the value is in milliseconds, so the default 300000 is logged below as 300
            // seconds.
            TotalChargeDuration = TotalChargeDuration.ToString() == 0.ToString() ? CHARGE_TIME : TotalChargeDuration;

            int batteryStatus = RemoteUtils.RemoteSutInformation.CheckBatteryRemainingCharge(ConfigEntity);

            if (batteryStatus == -1)
            {
                throw new Exception("DC Battery not connected.");
            }

            // Only a reading strictly above the threshold passes: with the default 30, a reading
            // of 30 does not pass.
            if (batteryStatus > MinChargeRemaining)
            {
                logger.LogResult(string.Format("PASS: The estimated charge remaining is {0}%", batteryStatus));
                return true;
            }
            else if (batteryStatus < MIN_TO_CHARGE && ChargeBattery)
            {
                logger.LogResult(string.Format("Must charge battery, the estimated charge remaining is {0}% and it's less than Minimum charge remaining {1}%", batteryStatus, MinChargeRemaining));
                logger.LogAction("Start Charging battery for {0} seconds...", TotalChargeDuration / 1000);
                // Power is moved to AC only if it is not already the source, and it is left on AC
                // afterwards.
                if (Power.PetsPowerProvider.CurrentProvider.GetPowerSource() != PowerDataStructure.PowerSource.AC)
                {
                    Power.PetsPowerProvider.CurrentProvider.SetPowerSource(PowerDataStructure.PowerSource.AC);
                }

                // The body runs at most once because of the break; the loop only serves to skip
                // charging when an abort is already pending.
                while (!StoppableTB.AbortPending)
                {
                    base.Wait((int)TotalChargeDuration, false);


                    logger.LogResult("Done charging");

                    logger.LogAction("Check Battery remaining after charging.");
                    int batteryStatus2 = RemoteUtils.RemoteSutInformation.CheckBatteryRemainingCharge(ConfigEntity);
                    // The second reading must be strictly higher than the first; an unchanged
                    // value or a missing battery ends the block with an exception.
                    if (batteryStatus2 <= batteryStatus || batteryStatus2 == -1)
                    {
                        throw new Exception("Battery was not charged.");
                    }
                    logger.LogResult(string.Format("Battery was charged, the estimated charge remaining is {0}%", batteryStatus2));

                    break;
                }
            }
            else
            {
                logger.LogResult(string.Format("Failed: Must charge battery, the estimated charge remaining is {0}% and it's less than Minimum charge remaining {1}%", batteryStatus, MinChargeRemaining));
            }


            // Reached after the failure branch and after a charge cycle alike, so only the skip
            // path and the pass branch return true.
            return false;
        }
    }
}
