/*
 * Logs and pauses for Delay twice in a row through the inherited Wait, then always returns true.
 */
using Intel.PeTS.TDK;
using log4net;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;
using Amt;

namespace PIGeneral
{
    [TestBlockAttribute(
Name = "Test",
Description = "Test")]

    class TBTest : StoppableTB,ITestBlock
    { 
        
        private MeEntity _configMeEntity;

        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }
       

        public string IPAddress { get; set; }
        public int Delay { get; set; }
        

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            logger.LogAction("start waiting");
            // Each Wait gets the same Delay, so the total pause is two Delays.
            Wait(Delay, true);
            logger.LogResult("Done waiting");

            logger.LogAction("start waiting");
            Wait(Delay, true);
            logger.LogResult("Done waiting");
            return true;
        }
    }
}
