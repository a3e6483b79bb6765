/*
 * Reads one bit through SUTInfoEntity.ReadFromMemory, using registerValue as the base, offset and
 * bit. A true read is treated as S5 after G3 and a false read as S0, and the step passes when this
 * matches CheckS5AfterG3.
 */
using Utils;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using PIPower;
using Utils.MeInfo;

namespace PIPower
{
    [TestBlock(Name = "GetStateAfterG3ConfiguredInBios", Description = "Check the Bios Configured State After G3")]
    public class TbGetStateAfterG3ConfiguredInBios : ITestBlock
    {
        private const uint registerValue = 0xfe000000;
        private const uint offset = 0x1020;
        private const uint bit = 0;
        public bool CheckS5AfterG3 { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool testStatus = false;
            // The read happens before any logging and there is no catch, so an exception from it
            // leaves Exec with no log entry.
            bool getS5BitCleared = new SUTInfoEntity().ReadFromMemory(registerValue, offset, bit);

            logger.LogAction("Checking the state after G3 configured in Bios");

            // Outcomes: CheckS5AfterG3 true with the bit read true passes, while true with false
            // fails; false with true fails, and false with false passes.
            if (CheckS5AfterG3)
            {
                if (getS5BitCleared)
                {
                    testStatus = true;
                    logger.LogResult("Passed, State after G3 is configured to S5");
                }
                else
                {
                    testStatus = false;
                    logger.LogResult("Failed, State after G3 is configured to S0. \n Please make sure to change the option in bios.");
                }
            }
            else
            {
                if (getS5BitCleared)
                {
                    testStatus = false;
                    logger.LogResult("Failed, State after G3 is configured to S5. \n Please make sure to change the option in bios.");
                }
                else
                {
                    testStatus = true;
                    logger.LogResult("Passed, State after G3 is configured to S0");
                }

            }

            return testStatus;
        }
    }
}
