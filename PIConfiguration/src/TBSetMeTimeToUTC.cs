/*
 * Sets the ME clock to UTC network time. It builds an IAMTInstance from the connection that
 * ConfigMeBlock describes, calls SetUtcNetworkTime, and disposes the instance when the using block
 * ends. Exceptions propagate, so true is returned only after the call succeeds.
 */
using Intel.PeTS.TDK;
using Intel.Manageability;
using ConfigMe.DataStructure.Blocks;
using Amt;
using Utils.ResultsLog;

namespace PIConfiguration
{
    [TestBlock(Name = "SetMeTimeToUTC", Description = "Synchronize the ME clock with the UTC time")]
    class TBSetMeTimeToUTC : ITestBlock
    {
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            using (IAMTInstance amt = AMTInstanceFactory.CreateEX(MEBlockExtension.GetConnectionEx(ConfigMeBlock, null, false)))
            {
                logger.LogAction("Synchronize ME with the UTC time");
                amt.TimeSynchronization.SetUtcNetworkTime();
                logger.LogResult("Success");
            }
            return true;
        }
    }
}
