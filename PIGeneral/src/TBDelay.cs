/*
 * Waits DelayTime milliseconds through the stoppable Wait and then reports success.
 */
using System;
using Intel.PeTS.TDK;
using log4net;

namespace PIGeneral
{
    [TestBlock(Name = "DelayOLD", Description = "Preform a delay")]
    [Obsolete]    
    class TBDelay : StoppableTB, ITestBlock
    {
        private int _delayTime;
        
        public int DelayTime
        {
            get
            {
                return _delayTime;
            }
            set
            {
                _delayTime = value;
            }
        }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            logger.LogAction("Performing Delay for {0}ms", DelayTime);
            
            // The return value of Wait is ignored, so a stopped delay still logs Delay Done and
            // returns true.
            this.Wait(DelayTime);
            logger.LogResult("Delay Done");
            
            return true;
        }
    }
}
