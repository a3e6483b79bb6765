/*
 * Asks the firmware over HECI for its end-of-post reply, logs it as a boot-state value, and passes
 * only when that state is POST_BOOT. The reply is fetched before branching on LPH, so it is logged
 * on every path. When LPH is exactly "EHL" the boot state alone decides the result; for any other
 * value, including null, the manufacturing-mode bit must also read 0, and a 1 fails before the
 * boot state is compared.
 */
using lanmeNia;
using Utils.ResultsLog;
using Intel.PeTS.TDK;

namespace PIMeBios
{
    [TestBlock(Name = "TBEndOfPost", Description = "Verify that the BIOS sends the END_OF_POST message when the platform is transitioning from S4/S5 and " +
    "before the BIOS boot process is done and the OS starts.", Manual = false)]
    public class TBEndOfPost : ITestBlock
    {
        /// <summary>
        /// Compared with == to "EHL", an ordinal, case-sensitive match, so "ehl" takes the
        /// manufacturing-mode branch.
        /// </summary>
        public string LPH { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Every path below reassigns this before the return, so the initial false is only a
            // default.
            bool success = false;
            try
            {
                NalwinWrapper.Initialize();
                logger.LogAction("Get BIOS Mode ");
                // The driver is started before either branch, so the Exit in finally always
                // matches an Initialize.
                MKHIMessages.FWU_BIOS_BOOT_STATE modeFwError = (MKHIMessages.FWU_BIOS_BOOT_STATE)(HeciHostIF.MKHI_GetEndOfPostReply());
                logger.LogResult("" + modeFwError);
                
                if (LPH == "EHL") 
                {
                    logger.LogAction("Verify BIOS Mode is 'Post Boot'");
                    if (modeFwError == MKHIMessages.FWU_BIOS_BOOT_STATE.POST_BOOT)
                    {                        
                        logger.LogResult("PASS - bios mode is POST BOOT");
                        success = true;
                    }
                    else
                    {
                        logger.LogResult("FAIL");
                        success = false;
                    }
                }
                else
                {
                    logger.LogAction("Intel ME Manufacturing Mode (B0:D22:F0, offset 40h, bit 4) ");
                    // Same register and bit as the manufacturing-mode gate in the CF9GR block:
                    // last argument 0x10 is offset 40h.
                    byte ManufModeBitFieldVal = (byte)(Utility.GetBitField(PciConfigSpace.Read(0x00, 0x16, 0x00, 0x10), 4, 1));
                    if (ManufModeBitFieldVal == 1)
                    {
                        logger.LogResult("" + "FAIL - This test can only be run when the SUT is not in manufacturing mode");
                        success = false;
                    }
                    else
                    {
                        logger.LogResult("" + "Not in Intel ME manufacturing mode");
                        logger.LogAction("Verify BIOS Mode is 'Post Boot' when the system is NOT in Intel ME manufacturing mode");
                        if (ManufModeBitFieldVal == 0 && modeFwError == MKHIMessages.FWU_BIOS_BOOT_STATE.POST_BOOT)
                        {                            
                            logger.LogResult("PASS - system is not in manufacturing mode and bios mode is POST BOOT");
                            success = true;
                        }
                        else
                        {
                            logger.LogResult("FAIL");
                            success = false;
                        }
                    }
                }
                return success;
            }
            finally
            {
                // Exit runs on both branches, and also when the firmware reply call throws.
                NalwinWrapper.Exit();
            }
        }
    }
}
