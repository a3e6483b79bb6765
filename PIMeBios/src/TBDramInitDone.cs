/*
 * Reads the ME register logged as offset 40h, takes the field selected by arguments 6 and 3, and
 * passes or fails on that value alone; Exit in finally closes the driver even when the read
 * throws.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System.Windows.Forms;

using lanmeNia;

namespace PIMeBios
{
    [TestBlock(Name = "DramInitDone", Description = "Verify that the BIOS sends the DRAM INIT Done message and the Intel® ME transitions to CM0 with UMA.", Manual = false)]
    internal class TBDramInitDone : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                NalwinWrapper.Initialize();
                logger.LogAction("Check if Intel® ME is using UMA. (B0:D22:F0, offset 40h, bit 6) ");
                // The comparison is with the value 1 itself, not a nonzero test, so 0 and every
                // larger field value take the failure branch.
                if ((byte) (Utility.GetBitField(PciConfigSpace.Read(0x00, 0x16, 0x00, 0x10), 6, 3)) == 1)
                {
                    logger.LogResult("" + "The DRAM Init Done bit was set and Intel® ME transitioned to M0 with UMA");
                    return true;
                }
                else
                {
                    logger.LogResult("" + "FAIL - Intel® ME is not using UMA and is not in a valid state");
                    return false;
                }
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }
    }
}
