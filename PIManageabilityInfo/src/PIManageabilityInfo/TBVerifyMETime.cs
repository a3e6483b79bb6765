/*
 * Checks that the ME network time lies within Delta seconds of VerifyTime. Both inputs are parsed
 * first, so a malformed string throws before any connection is made. The AMT instance is disposed
 * by the using block.
 */
using Amt;
using Intel.Manageability;
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "VerifyMETime", Description = "Verify ME time within given delta")]
    class TBVerifyMETime : ITestBlock
    {
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }
        public string VerifyTime { get; set; }
        public string Delta { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            DateTime verifyTime = DateTime.Parse(VerifyTime);
            int delta = int.Parse(Delta);

            logger.LogAction("Trying to get Me Time");
            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                DateTime meTime = amtInstance.TimeSynchronization.GetNetworkTime();
                logger.LogResult("Success");
                // begin is the upper bound and end the lower one. For example, VerifyTime 12:00:00
                // with Delta 30 gives begin 12:00:30 and end 11:59:30, both inclusive. A negative
                // Delta makes begin earlier than end, so no time can pass.
                DateTime begin = verifyTime.AddSeconds(delta);
                DateTime end = verifyTime.AddSeconds(0 - delta);
                logger.LogAction("Verifying that {0} is in [{1}, {2}]", meTime, begin, end);
                if ((begin >= meTime) && (meTime >= end))
                {
                    logger.LogResult("Success");
                    return true;
                }
                logger.LogResult("Fail");
            }
            // Reached only after Fail has been logged.
            return false;
        }
    }
}
