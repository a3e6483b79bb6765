/*
 * Test block that waits DelayTime milliseconds through the StoppableTB Wait call and passes only
 * when Wait returns false. The log shows seconds, so 2500 appears as 2.5 sec.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "Delay", Description = "Preform a delay for a given number of milliseconds.")]
    public class TBDelay2 : StoppableTB, ITestBlock
    {
        double _delayTime;

        [StoppableTimeout]
        public double DelayTime
        {
            get { return _delayTime; }
            set { _delayTime = value; }
        }

        public TBDelay2()
        {
        }

       
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Performing Delay for {0} sec", DelayTime / 1000);
            // The cast drops fractional milliseconds, so 1500.9 waits 1500.
            if (!Wait((int)DelayTime, false))
            {
                logger.LogResult("Delay Done");
                return true;
            }
            else
            {
                logger.LogResult("Delay Was Stopped");
                return false;
            }
        }
    }
}
