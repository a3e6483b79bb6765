/*
 * Deletes every alarm-clock entry on the ME through an AMT instance opened from the ME block's
 * connection and disposed afterwards. It returns true once the call completes; exceptions are not
 * caught here and reach the caller.
 */
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Amt;


namespace PIConfiguration
{
  /// <summary>
  /// TB to Cancel all Alarm Clocks
  /// </summary>
  [TestBlock(Name = "ClearAlarms", Description = "Clear Alarms TestBlock")]
  class TBClearAlarms : ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            using (var amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                // 1) Delete all alarms
                logger.LogAction("Delete All Alarms");
                amt.AlarmClock.DeleteAllAlarms();
                logger.LogResult("Success");
            }

            return true;
        }
    }
}
