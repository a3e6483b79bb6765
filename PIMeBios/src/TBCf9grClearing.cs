/*
 * Checks whether CF9h global reset is cleared and locked by reading PCI configuration bits and
 * comparing them with three expected values held in settable properties. The manufacturing-mode
 * bit is checked first as a gate: on a mismatch the block logs why and returns false without
 * reading the CF9GR register. Otherwise one register read supplies both the clear bit and the lock
 * bit, which are logged and must both equal their expected values to pass. The driver is opened at
 * the start of Exec and closed in finally, so each call pairs Initialize with Exit even when a
 * read throws.
 */
using System;
using System.Windows.Forms;

using lanmeNia;
using Utils.ResultsLog;
using Intel.PeTS.TDK;

namespace PIMeBios
{
    [TestBlock(Name = "TBCf9grLockingOrUnlocking", Description = "CF9GR(CF9h Global Reset) locking/unlocking—non Manufacturing Mode. "
    + "This step ensure that CF9GR is cleared and locked in order to prevent the host from issuing global resets and resetting Intel® ME before handing control to the OS.", Manual = false)]
    public class TBCf9grClearing : ITestBlock
    {
        /// <summary>
        /// Expected values default to 0 when unset; any value other than 0 or 1 can never match a
        /// one-bit field, so the block then fails.
        /// </summary>
        public int ManufModeBitVal { get; set; }
        public int ClearBitVal { get; set; }
        public int LockBitVal { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            bool success = true;

            try
            {
                NalwinWrapper.Initialize();
                //Checking ME manufacturing mode bit value 
                logger.LogAction("Intel ME Manufacturing Mode (B0:D22:F0, offset 40h, bit 4) ");
                // The last Read argument times four gives the offset named in the log text: 0x10
                // gives 40h here, and 0x2b gives ACh below.
                byte ManufModeBitFieldVal = (byte)(Utility.GetBitField(PciConfigSpace.Read(0x00, 0x16, 0x00, 0x10), 4, 1));
                if (ManufModeBitFieldVal != ManufModeBitVal)
                {
                    // With ManufModeBitVal at 0 the message reads "...only be run when the SUT is
                    // NOT in manufacturing mode".
                    logger.LogResult("This test can only be run when the SUT is " + (ManufModeBitVal == 0 ? "NOT " : "") + "in manufacturing mode");
                    success = false;
                }
                else
                {
                    logger.LogResult("" + "Not in Intel ME manufacturing mode");
                    //Checking CF9GR bit value 
                    logger.LogAction("CF9GR is cleared (PCH B0:D31:F0, offset ACh, bit 20) ");
                    // One read serves both bit 20 and bit 31, so both come from the same register
                    // snapshot.
                    UInt32 ValueDword = PciConfigSpace.Read(0x00, 0x1f, 0x00, 0x2b);
                    byte ClearBitFieldVal = (byte)(Utility.GetBitField(ValueDword, 20, 1));
                    logger.LogResult("" + ClearBitFieldVal + " (" + (ClearBitFieldVal == 0 ? "Yes" : "No") + ")");
                    //Checking CF9GR lock bit value 
                    logger.LogAction("CF9GR locked/unlocked (PCH B0:D31:F0, offset ACh, bit 31) ");
                    byte LockBitFieldVal = (byte)(Utility.GetBitField(ValueDword, 31, 1));
                    logger.LogResult("" + LockBitFieldVal + " (" + (LockBitFieldVal == 1 ? "Locked" : "Unlocked") + ")");

                    logger.LogAction("Verify CF9GR is " + (ClearBitVal == 0 ? "" : "not ") + "cleared and " + (LockBitVal == 0 ? "un" : "") + "locked when the system is " + (ManufModeBitVal == 0 ? "NOT " : "") + "in Intel ME manufacturing mode");
                    if (ClearBitFieldVal == ClearBitVal && LockBitFieldVal == LockBitVal && ManufModeBitFieldVal == ManufModeBitVal)
                    {                        
                        logger.LogResult("PASS");
                        success = true;
                    }
                    else
                    {
                        logger.LogResult("FAIL");
                        success = false;
                    }
                }

                return success;
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }
    }
}
