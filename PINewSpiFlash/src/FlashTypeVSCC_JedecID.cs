/*
 * Checks the flash descriptor's VSCC table against the SPI flash parts the platform reports and
 * against a table of manufacturer specifications. Exec reads the JEDEC ID and ME VSCC value of
 * each table entry through the SPI base address into spiFlashMeVsccEntries. It then runs
 * checkIfJedecExist and verifyVSCCentries, which read that array together with SpiFlashCount and
 * the two manufacturer-spec arrays, so those inputs must be set before Exec. The step passes only
 * when both checks pass. IsValidMeUpperVscc is the shared comparison: it matches an entry's UVscc
 * against a spec's list of VSCC values.
 */
using System;
using System.Runtime.InteropServices;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

using lanmeNia;
using ConfigMe.DataStructure.Entiteis;

using static lanmeNia.NalwinWrapper;
using static lanmeNia.PchSpiFlash;

using static lanmeNia.PointerStructureManager;
using static lanmeNia.Utility;
using static lanmeNia.PlatformInformation;

namespace PINewSpiFlash
{
    [TestBlock(
       Name = "TBFlashTypeVSCC_JedecID",
       Description = "SPI Flash Vendor Specific Component Capabilities (VSCC) type test block.")]
    public class FlashTypeVSCC_JedecID : StoppableTB, ITestBlock
    {

        #region Properties
        
        /// <summary>
        /// Manufacturer specs of the parts found on the platform, one element per device;
        /// checkIfJedecExist indexes it up to SpiFlashCount, so it needs at least that many
        /// elements.
        /// </summary>
        public PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsPlatform { get; set; }

        /// <summary>
        /// Full manufacturer spec table that verifyVSCCentries searches by JEDEC ID for each VSCC
        /// table entry.
        /// </summary>
        public PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsAllData { get; set; }

        /// <summary>
        /// Filled by Exec with one element per table entry, each holding the JEDEC ID and ME VSCC
        /// read from the descriptor; both checks read it afterwards.
        /// </summary>
        public PlatformInformation.SPI_FLASH_ME_VSCC_ENTRY[] spiFlashMeVsccEntries { get; set; }

        /// <summary>
        /// Halved to give the number of VSCC table entries Exec reads: 4 yields 2 entries, and an
        /// odd 5 also yields 2 through integer division.
        /// </summary>
        public uint VTL { get; set; }

        /// <summary>
        /// Base address of the VSCC table; entries are 8 bytes apart, so entry i's fields are read
        /// at VTBA plus the field offset plus i*8.
        /// </summary>
        public uint VTBA { get; set; }

        public uint SPIBAR { get; set; }


        /// <summary>
        /// Byte offset of the ME VSCC field inside one 8-byte table entry.
        /// </summary>
        public uint ME_VSCC_Offset { get; set; }

        /// <summary>
        /// Byte offset of the JEDEC ID field inside one 8-byte table entry.
        /// </summary>
        public uint JedecID_Offset { get; set; }

        /// <summary>
        /// Number of platform SPI parts checked by checkIfJedecExist; BiosVsccRegisterTest accepts
        /// only 1 or 2.
        /// </summary>
        public uint SpiFlashCount { get; set; }

        public uint Host_LVSCC { get; set; }

        public uint Host_UVSCC { get; set; }

        /// <summary>
        /// ANDed with VSCC0 and VSCC1 before they are logged and compared.
        /// </summary>
        public uint VSCC_Mask { get; set; }

        public uint NC { get; set; }

        /// <summary>
        /// A preset non-zero value is kept; BiosVsccRegisterTest stores the register it reads only
        /// while this is still zero. VSCC1 follows the same rule.
        /// </summary>
        public uint VSCC0 { get; set; }

        public uint VSCC1 { get; set; }

        #endregion

        #region ConfigMembers

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

       

        #endregion

        #region Constructors

        /// <summary>
        /// Fetches the SPI base address at construction so every Read in this class has it; a value
        /// assigned to SPIBAR afterwards replaces it.
        /// </summary>
        public FlashTypeVSCC_JedecID()
        {
            if (SPIBAR == 0)
            {
                SPIBAR = GetSpiBar();
            }
        }
        #endregion

        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            bool retVal = false;
            IntPtr ptrVSCC = default;

            try
            {
                // Initialize must run before any Read; the finally block pairs it with
                // NalwinWrapper.Exit even when a read throws.
                Initialize();
                // One 8-byte buffer is reused for every 4-byte read in the loop.
                ptrVSCC = Marshal.AllocHGlobal(8);

                //get/read vscc values
                var me_meNoVsccEntries = VTL / 2;

                spiFlashMeVsccEntries = new SPI_FLASH_ME_VSCC_ENTRY[me_meNoVsccEntries];
                // Each pass reads two fields of one entry: with JedecID_Offset 0 and
                // ME_VSCC_Offset 4, entry 1 is read at VTBA+8 and VTBA+12.
                for (var i = 0; i < me_meNoVsccEntries; i++)
                {

                    Read(ptrVSCC, VTBA + JedecID_Offset + (uint)(i * 8), 4, SPIBAR);
                    // The uint is taken from the buffer right after each read, because the next
                    // Read overwrites it.
                    spiFlashMeVsccEntries[i].JedecId = lanmeNia.PointerStructureManager.GetValueFromPointer<uint>(ptrVSCC);

                    // The JEDEC ID is passed by ref, so the stored value is the one returned by
                    // ReverseByteJedecId, and both checks compare against that.
                    lanmeNia.PchSpiFlash.ReverseByteJedecId(ref spiFlashMeVsccEntries[i].JedecId);

                    logger.LogActionAndResult("JEDEC ID from VSCC Table after reverse", "0x{0:X}",
                        spiFlashMeVsccEntries[i].JedecId);

                    Read(ptrVSCC, VTBA + ME_VSCC_Offset + (uint)(i * 8), 4, SPIBAR);
                    spiFlashMeVsccEntries[i].MeVscc.Value = lanmeNia.PointerStructureManager.GetValueFromPointer<uint>(ptrVSCC);

                    logger.LogActionAndResult(
                        "Vendor Specific Component Capabilities Registers (VSCCn) has a value",
                        "{0}",
                        spiFlashMeVsccEntries[i].MeVscc.Value);
                }

                // The && short-circuits: when a platform part has no table entry,
                // verifyVSCCentries does not run and logs nothing.
                if (checkIfJedecExist(ref logger) && verifyVSCCentries(ref logger))
                {
                    retVal = true;
                }

                return retVal;

            }
            finally
            {
                // FreeHGlobal does nothing for a zero pointer, so this call has nothing to free
                // when Initialize throws before the allocation.
                Marshal.FreeHGlobal(ptrVSCC);
                NalwinWrapper.Exit();
            }
        }

        #endregion Members

        /// <summary>
        /// Returns true only when each of the first SpiFlashCount platform parts has its JEDEC ID
        /// among the entries Exec read. Each part is logged with its verdict and with its name,
        /// manufacturer, ID and VSCC list, each shown as Unknown when empty. A count of zero
        /// returns true.
        /// </summary>
        private bool checkIfJedecExist(ref IResultLogger logger)
        {
            bool retVal = true;

            logger.LogActionAndResult("Verify the SPI flash device(s) found on the platform have an entry in the VSCC Table in the Descriptor region:", "Start verifying");
            logger.LogActionAndResult("SPI flash device(s) found: ", SpiFlashCount.ToString());

            for (var i = 0; i < SpiFlashCount; i++)
            {
                logger.LogAction($"SPI flash device {i + 1} ");

                bool entryExist = PlatformInformation.IsExistSpiFlashMeVsccTableEntry(SpiFlashManufSpecsPlatform[i].JedecId, spiFlashMeVsccEntries);

                if (entryExist)
                {
                    logger.LogResult("PASS; JEDEC-ID - {0:X6} found in VSCC Table.", SpiFlashManufSpecsPlatform[i].JedecId);
                }
                else
                {
                    logger.LogResult("FAIL; JEDEC-ID {0:X6} not found in VSCC Table.", SpiFlashManufSpecsPlatform[i].JedecId);
                }

                logger.LogActionAndResult(">>> Device Name: ",
                    string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[i].DeviceName) ? "Unknown" : SpiFlashManufSpecsPlatform[i].DeviceName);

                logger.LogActionAndResult(">>> Manuf. Name: ",
                    string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[i].ManufName) ? "Unknown" : SpiFlashManufSpecsPlatform[i].ManufName);

                logger.LogActionAndResult(">>> JEDEC ID: ", $"0x{SpiFlashManufSpecsPlatform[i].JedecId:X6}");

                logger.LogActionAndResult(">>> Manuf. VSCC(s): {0}",
                    string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[i].VsccToString()) ? "Unknown" : SpiFlashManufSpecsPlatform[i].VsccToString());

                // Accumulates the verdict instead of returning early, so every device is still
                // logged.
                retVal &= entryExist;

            }//end for
            logger.LogActionAndResult("Verify the SPI flash device(s) found on the platform have an entry in the VSCC Table in the Descriptor region:", "Passed");
            return retVal;
        }

        /// <summary>
        /// For each VSCC table entry, looks up the manufacturer spec by the entry's JEDEC ID and
        /// requires the entry's UVscc to be one of that spec's values. An entry with no spec logs a
        /// WARNING but still makes the result false, so unknown parts fail the check. An empty
        /// entry array returns true.
        /// </summary>
        private bool verifyVSCCentries(ref IResultLogger logger)
        {
            bool retVal = true;
            bool isEntryDataExist = false;
            /////////Verify VSCC table entries//////////////////////////////////

            logger.LogActionAndResult("Verify VSCC entries of SPI flash device(s) in the VSCC Table in Descriptor region against manufacturer specifications:", "Start verifying");
            logger.LogActionAndResult("Number of entries : ", spiFlashMeVsccEntries.Length.ToString());

            for (var i = 0; i < spiFlashMeVsccEntries.Length; i++)
            {
                logger.LogAction($"- VSCC Table Entry {i + 1} ");

                // The lookup result is fetched before the existence test and is used for the
                // detail lines in both branches.
                SPI_FLASH_MANUF_SPEC spiFlashManufSpecFromXml = GetPchSpiFlashManufSpec(spiFlashMeVsccEntries[i].JedecId, SpiFlashManufSpecsAllData);

                if (!(isEntryDataExist = IsExistSpiFlashManufSpec(spiFlashMeVsccEntries[i].JedecId, SpiFlashManufSpecsAllData)))
                {
                    logger.LogResult("WARNING; entry does not exist in manufacturer specification query table.");
                }
                else
                {
                    // isEntryDataExist is reused to hold the validity result, which is what gets
                    // ANDed into retVal below.
                    isEntryDataExist = IsValidMeUpperVscc(spiFlashMeVsccEntries[i].MeVscc, spiFlashManufSpecFromXml);
                    if (isEntryDataExist)
                    {
                        logger.LogResult("PASS; VSCC is valid.");
                    }
                    else
                    {
                        logger.LogResult("FAIL; VSCC not valid.");
                    }
                }

                logger.LogActionAndResult(">>> Device Name: ",
                    string.IsNullOrEmpty(spiFlashManufSpecFromXml.DeviceName) ? "Unknown" : spiFlashManufSpecFromXml.DeviceName);

                logger.LogActionAndResult(">>> Manuf. Name: {0}",
                    string.IsNullOrEmpty(spiFlashManufSpecFromXml.ManufName) ? "Unknown" : spiFlashManufSpecFromXml.ManufName);

                logger.LogActionAndResult(">>> JEDEC ID: ", $"0x{spiFlashManufSpecFromXml.JedecId:X6}");

                // Only the upper half of the entry's VSCC (UVscc) is logged, as four hex digits,
                // because that is the part compared.
                logger.LogActionAndResult(">>> VSCC: ", $"0x{spiFlashMeVsccEntries[i].MeVscc.UVscc:X4}");

                logger.LogActionAndResult(">>> Manuf. VSCC(s): {0}",
                    string.IsNullOrEmpty(spiFlashManufSpecFromXml.VsccToString()) ? "Unknown" : spiFlashManufSpecFromXml.VsccToString());

                retVal &= isEntryDataExist;

            }//end for
            if (retVal)
            {
                logger.LogActionAndResult("Verify VSCC entries of SPI flash device(s) in the VSCC Table in Descriptor region against manufacturer specifications:", "Passed");
            }
            else
            {
                logger.LogActionAndResult("Verify VSCC entries of SPI flash device(s) in the VSCC Table in Descriptor region against manufacturer specifications:", "Failed");
            }

            return retVal;
        }

        /// <summary>
        /// Compares the VSCC0 register, and VSCC1 when SpiFlashCount is 2, each masked by
        /// VSCC_Mask, with the manufacturer VSCC lists of platform devices 1 and 2. A device whose
        /// spec has an empty DeviceName counts as a failure and logs a WARNING. Any exception,
        /// including the count check below, is rethrown as a new Exception whose message prefixes
        /// the original message.
        /// </summary>
        private bool BiosVsccRegisterTest(ref IResultLogger logger)
        {
            //////Check against manufacturer Info
            bool retVal = true;
            bool res;
            string opMsg = "";

            try
            {
                logger.LogActionAndResult("Verify BIOS VSCC Register value against manufacturer specifaction of SPI flash device(s) found on the platform:", "Start verifying");


                IntPtr pVal = default;
                pVal = Marshal.AllocHGlobal(8);
                // VSCC0 is read from VTBA+4 and VSCC1 from VTBA+12, eight bytes apart.
                Read(pVal, VTBA + 4, 4, SPIBAR);

                if (VSCC0 == 0)
                {
                    VSCC0 = GetValueFromPointer<uint>(pVal);
                }

                Marshal.FreeHGlobal(pVal);
                pVal = Marshal.AllocHGlobal(8);

                Read(pVal, VTBA + 12, 4, SPIBAR);

                if (VSCC1 == 0)
                {
                    VSCC1 = GetValueFromPointer<uint>(pVal);
                }

                Marshal.FreeHGlobal(pVal);

                //log information needed for review
                logger.LogAction($"- VSCC0 Register: 0x{VSCC0 & VSCC_Mask:X4} ");

                opMsg = "";

                // An empty DeviceName is taken to mean the part has no entry in the spec table.
                res = !string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[0].DeviceName);

                if (res)
                {
                    res = IsValidMeUpperVscc(new PlatformInformation.ME_VSCC(VSCC0 & VSCC_Mask), SpiFlashManufSpecsPlatform[0]);
                    if (res)
                    {
                        opMsg += "PASS; register matches manufacturer VSCC(s) for SPI flash device 1. ";
                    }
                    else
                    {
                        opMsg += "FAIL; register does not match manufacturer VSCC(s) for SPI flash device 1. ";
                    }
                }
                else
                {
                    opMsg += "WARNING; unable to verify register agianst manufactuer VSCC(s) for SPI flash 1 because device information not in internal manufacturer specification query table. ";
                }

                // opMsg is not cleared after this, so with two devices the later LogResult repeats
                // device 1's verdict before device 2's.
                logger.LogResult(opMsg);

                retVal &= res;

                ///VSCC1
                if (SpiFlashCount == 2)
                {
                    logger.LogAction($"- VSCC1 Register: 0x{VSCC1 & VSCC_Mask:X4} ");


                    if (SpiFlashCount == 2)
                    {
                        res = !string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[1].DeviceName);
                        if (res)
                        {
                            res = IsValidMeUpperVscc(new PlatformInformation.ME_VSCC(VSCC1 & VSCC_Mask), SpiFlashManufSpecsPlatform[1]);
                            if (res)
                            {
                                opMsg += "PASS; register matches manufacturer VSCC(s) for SPI flash device 2. ";
                            }
                            else
                            {
                                opMsg += "FAIL; register does not match manufacturer VSCC(s) for SPI flash device 2. ";
                            }

                        }
                        else
                        {
                            opMsg += "WARNING; unable to test register agianst manufactuer VSCC(s) for SPI flash 2 because device information not in internal manufacturer specification query table. ";
                        }

                        retVal &= res;
                    }


                    logger.LogResult(opMsg);

                }


                // This count test runs only after device 1 has been compared and logged, so for
                // any other count device 1's result is already in the log when the exception is
                // thrown.
                if (SpiFlashCount != 1 && SpiFlashCount != 2)
                {
                    throw new Exception("Unable to verify Upper BIOS VSCC register against manufactuer VSCC(s); test can only be performed if: 1) Number of SPI flash parts found on platform is 1 OR 2) Number of SPI flash parts found on platform is 2.");

                }

                if (retVal)
                {
                    logger.LogActionAndResult("Verify BIOS VSCC Register value against manufacturer specifaction of SPI flash device(s) found on the platform:", "Passed");
                }
                else
                {
                    logger.LogActionAndResult("Verify BIOS VSCC Register value against manufacturer specifaction of SPI flash device(s) found on the platform:", "Failed");
                }

                return retVal;
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to perform BIOS VSCC Register Test due to the following: " + ex.Message);
            }

        }

        /// <summary>
        /// Returns true as soon as meVscc.UVscc equals any value in the spec's Vscc list, and false
        /// when none match or the list is empty. For example, UVscc 0x2005 checked against {0x20E5,
        /// 0x2005} matches on the second value.
        /// </summary>
        private bool IsValidMeUpperVscc(PlatformInformation.ME_VSCC meVscc, PlatformInformation.SPI_FLASH_MANUF_SPEC spiFlashManufSpec)
        {
            foreach (ushort uVscc in spiFlashManufSpec.Vscc)
            {
                if (meVscc.UVscc == uVscc)
                {
                    return true;
                }
            }
            return false;
        }

    }

}
