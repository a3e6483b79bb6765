/*
 * Reads the subsystem dword of function 0 and function 3 of device 0x16, splits each into a high
 * 16-bit SID and a low 16-bit SVID, and checks that all four are nonzero. A summary line is logged
 * first, then one line per field in hex with its own verdict. success holds each field's verdict
 * in turn and is folded into allFieldsNonZero, which is the return value.
 */
using System;

using lanmeNia;
using Utils.ResultsLog;
using Intel.PeTS.TDK;


namespace PIMeBios
{
    [TestBlock(Name = "TBPciSidSvid", Description = "Verify that the BIOS programs the Subsystem ID (SID) and Subsystem Vendor ID (SVID) of the Intel® MEI and KT devices to "
    + "be compliant with the PCI Specification requirement that SID and SVID must be non-zero and Read-Only.", Manual = false)]
    public class TBPciSidSvid : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            bool success = true;
            // Starts true so the &= chain below yields false as soon as any field is zero.
            bool allFieldsNonZero = true;
            try
            {
                NalwinWrapper.Initialize();
                // Each dword is read twice, once per half; for a read of 0xABCD1234 the shift
                // gives SID 0xABCD and the mask gives SVID 0x1234.
                UInt32 MEISID = (((PciConfigSpace.Read(0x00, 0x16, 0x00, 0x0b) >> 16) & 0xffff));
                UInt32 MEISVID = (((PciConfigSpace.Read(0x00, 0x16, 0x00, 0x0b)) & 0xffff));
                UInt32 KTSID = (((PciConfigSpace.Read(0x00, 0x16, 0x03, 0x0b) >> 16) & 0xffff));
                UInt32 KTSVID = (((PciConfigSpace.Read(0x00, 0x16, 0x03, 0x0b)) & 0xffff));
                // This only feeds the summary line; the return value comes from allFieldsNonZero.
                bool compliant = (MEISID != 0 && MEISVID != 0 && KTSID != 0 && KTSVID != 0) ? true : false;

                logger.LogActionAndResult("Verify that the BIOS programs the Subsystem ID (SID) and Subsystem Vendor ID (SVID) of the Intel MEI and KT devices to " +
                    "be compliant with the PCI Specification requirement that SID and SVID must be non-zero:", (compliant) ? "Pass" : "Fail");
                // success is reassigned inside the string expression, so it must be evaluated
                // before the following allFieldsNonZero &= success.
                logger.LogActionAndResult("MEI SID (B0:D22:F0, offset 2Ch, bits 31-16) ", "0x" + (MEISID.ToString("X4")) + " (" + ((success = ((MEISID != 0) ? true : false)) == true ? "Pass" : "Fail; expected non-zero value") + ")");
                allFieldsNonZero &= success;            
                // ToString("X4") pads to four uppercase hex digits, so a zero SVID logs as 0x0000.
                logger.LogActionAndResult("MEI SVID (B0:D22:F0, offset 2Ch, bits 15-0) ", "0x" + (MEISVID.ToString("X4")) + " (" + ((success = ((MEISVID != 0) ? true : false)) == true ? "Pass" : "Fail; expected non-zero value") + ")");
                allFieldsNonZero &= success;
                logger.LogActionAndResult("KT SID (B0:D22:F3, offset 2Ch, bits 31-16) ", "0x" + (KTSID.ToString("X4")) + " (" + ((success = ((KTSID != 0) ? true : false)) == true ? "Pass" : "Fail; expected non-zero value") + ")");
                allFieldsNonZero &= success;
                logger.LogActionAndResult("KT SVID (B0:D22:F3, offset 2Ch, bits 15-0) ", "0x" + (KTSVID.ToString("X4")) + " (" + ((success = ((KTSVID != 0) ? true : false)) == true ? "Pass" : "Fail; expected non-zero value") + ")");
                allFieldsNonZero &= success;
                
                // The same four nonzero tests built compliant, so the summary verdict and this
                // return value agree.
                return allFieldsNonZero;
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }
    }
}
