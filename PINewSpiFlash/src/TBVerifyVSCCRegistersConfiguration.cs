/*
 * Reads the VSCC table from the SPI flash Descriptor through hardware-sequenced reads and runs two
 * checks on it. First, every SPI flash device found on the platform must have its JEDEC ID in the
 * table; second, every table entry's VSCC must match one listed in the manufacturer specification
 * data. Exec fills spiFlashMeVsccEntries before checkIfJedecExist and verifyVSCCentries read it.
 * NalwinWrapper is initialized at the start of Exec and exited in its finally block.
 */
using System;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Entiteis;
using Utils.ResultsLog;

namespace PINewSpiFlash
{
    [TestBlock(
                Name = "VerifyVSCCRegistersConfiguration",
                Description = "Verify VSCCn registers in memory mapped space and VSCC table in SPI Flash Descriptor is configured correctly."
              )]
    public class TBVerifyVSCCRegistersConfiguration : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Indexed by platform device from 0 to SpiFlashCount - 1, so it needs at least
        /// SpiFlashCount elements.
        /// </summary>
        public lanmeNia.PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsPlatform { get; set; }
        /// <summary>
        /// Full query table, searched by JEDEC ID for each VSCC table entry.
        /// </summary>
        public lanmeNia.PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsAllData { get; set; }
        /// <summary>
        /// Exec replaces this with a new array of VTL / 2 entries, so any value set before Exec is
        /// lost.
        /// </summary>
        public lanmeNia.PlatformInformation.SPI_FLASH_ME_VSCC_ENTRY[] spiFlashMeVsccEntries { get; set; }
        public uint VTL { get; set; }
        public uint VTBA { get; set; }

        public uint SPIBAR { get; set; }
        public uint ME_VSCC_Offset { get; set; }
        public uint JedecID_Offset { get; set; }
        public uint SpiFlashCount { get; set; }
        public uint VSCC_Mask { get; set; }
        public uint NC { get; set; }
        public uint VSCC0 { get; set; }
        public uint VSCC1 { get; set; }

        /// <summary>
        /// Hide verbose output messages of TBReadFromSPIFlashMemory_HWSeq
        /// </summary>
        public bool HideVerboseLog { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public uint? HWSeqOffset { get; set; }
        public uint? HWTimeout { get; set; }
        public uint? FASeqOffset { get; set; }
        public uint? SPIReadOffset { get; set; }

        /// <summary>
        /// At construction every property still holds its default: SPIBAR is zero and the nullable
        /// settings are null. These defaults are therefore always applied, and any values assigned
        /// after construction replace them.
        /// </summary>
        public TBVerifyVSCCRegistersConfiguration()
        {
            if (SPIBAR == 0)
            {
                // GetSpiBar is called on every construction.
                SPIBAR = lanmeNia.PchSpiFlash.GetSpiBar();
            }

            if (HWSeqOffset == null)
            {
                HWSeqOffset = 0x0004;
            }

            if (HWTimeout == null)
            {
                HWTimeout = 0x1000;
            }

            if (FASeqOffset == null)
            {
                FASeqOffset = 0x0008;
            }

            if (SPIReadOffset == null)
            {
                SPIReadOffset = 0x0010;
            }
        }

        /// <summary>
        /// This method executes specific functionality of this step
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            bool ret = false;
            uint vtblNumber;

            IntPtr hSpiConfigAccess = IntPtr.Zero;
            try
            {
                lanmeNia.NalwinWrapper.Initialize();
                hSpiConfigAccess = System.Runtime.InteropServices.Marshal.AllocHGlobal(8);

                // The entry count is VTL / 2 with integer division, e.g. VTL 6 gives 3 entries and
                // VTL 5 gives 2.
                vtblNumber = this.VTL / 2;
                spiFlashMeVsccEntries = new lanmeNia.PlatformInformation.SPI_FLASH_ME_VSCC_ENTRY[vtblNumber];

                // Entry u's JEDEC ID is read at JedecID_Offset + 8u and its VSCC at ME_VSCC_Offset
                // + 8u, so entry 2 is read 16 bytes past each base. A failed read returns false at
                // once, leaving later entries unread.
                for (int u = 0; u < vtblNumber; u++)
                {
                    // Get JEDEC id
                    using (TBReadFromSPIFlashMemory_HWSeq readSPIFlasMemHwSeqJedecId = new TBReadFromSPIFlashMemory_HWSeq())
                    {
                        readSPIFlasMemHwSeqJedecId.RegisterName = "JEDEC ID from VSCC Table";
                        readSPIFlasMemHwSeqJedecId.RegisterValue = VTBA;
                        readSPIFlasMemHwSeqJedecId.HWSeqOffset = (uint)HWSeqOffset;
                        readSPIFlasMemHwSeqJedecId.Timeout = (uint)HWTimeout;
                        readSPIFlasMemHwSeqJedecId.FASeqOffset = (uint)FASeqOffset;
                        readSPIFlasMemHwSeqJedecId.ReadOffset = (uint)SPIReadOffset;
                        // HideVerboseLog is inverted into the read step's ShowVerboseLog.
                        readSPIFlasMemHwSeqJedecId.ShowVerboseLog = !HideVerboseLog;
                        readSPIFlasMemHwSeqJedecId.Offset = JedecID_Offset + ((uint)u * 8);
                        readSPIFlasMemHwSeqJedecId.SPIBAR = this.SPIBAR;
                        ret = readSPIFlasMemHwSeqJedecId.Exec(ref logger);
                        if (ret == false)
                        {
                            return ret;
                        }
                        Wait(1);
                        spiFlashMeVsccEntries[u].JedecId = readSPIFlasMemHwSeqJedecId.RegisterValue;
                        // The raw dword is byte-reversed in place, and the lookups and the log use
                        // the reversed ID.
                        lanmeNia.PchSpiFlash.ReverseByteJedecId(ref spiFlashMeVsccEntries[u].JedecId);
                        logger.LogActionAndResult(@"JEDEC ID from VSCC Table after reverse", @"0x{0:X}", spiFlashMeVsccEntries[u].JedecId);
                    }

                    // Get VSSC
                    using (TBReadFromSPIFlashMemory_HWSeq readSPIFlashMemHwSeqVscc = new TBReadFromSPIFlashMemory_HWSeq())
                    {
                        readSPIFlashMemHwSeqVscc.RegisterName = "Vendor Specific Component Capabilities Registers (VSCCn)";
                        readSPIFlashMemHwSeqVscc.RegisterValue = VTBA;
                        readSPIFlashMemHwSeqVscc.HWSeqOffset = (uint)HWSeqOffset;
                        readSPIFlashMemHwSeqVscc.Timeout = (uint)HWTimeout;
                        readSPIFlashMemHwSeqVscc.FASeqOffset = (uint)FASeqOffset;
                        readSPIFlashMemHwSeqVscc.ReadOffset = (uint)SPIReadOffset;
                        readSPIFlashMemHwSeqVscc.ShowVerboseLog = !HideVerboseLog;
                        readSPIFlashMemHwSeqVscc.Offset = ME_VSCC_Offset + ((uint)u * 8);
                        readSPIFlashMemHwSeqVscc.SPIBAR = this.SPIBAR;
                        ret = readSPIFlashMemHwSeqVscc.Exec(ref logger);
                        if (ret == false)
                        {
                            return ret;
                        }
                        // The whole VSCC dword is stored; the later match check uses only its
                        // UVscc part.
                        spiFlashMeVsccEntries[u].MeVscc.Value = readSPIFlashMemHwSeqVscc.RegisterValue;
                    }
                }
                System.Runtime.InteropServices.Marshal.FreeHGlobal(hSpiConfigAccess);

                // Because of &&, the VSCC entries are verified only when every platform device's
                // JEDEC ID is found. A missing ID skips the second check and its log.
                if (this.checkIfJedecExist(ref logger) == true && this.verifyVSCCentries(ref logger) == true)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            finally
            {
                // Exit runs on every path, including early returns from the read loop and
                // exceptions.
                lanmeNia.NalwinWrapper.Exit();
            }

            return ret;
        }

        /// <summary>
        /// ANDs the per-device lookups into one result, so SpiFlashCount zero passes. Each device's
        /// name, manufacturer, JEDEC ID and VSCC list are logged whether or not it is found, with
        /// "Unknown" in place of empty strings.
        /// </summary>
        private bool checkIfJedecExist(ref IResultLogger logger)
        {
            Wait(1);
            bool result = true;
            logger.LogActionAndResult(@"Verify the SPI flash device(s) found on the platform have an entry in the ME VSCC Table in the Descriptor region:", @"Start verifying");
            logger.LogActionAndResult(@"Number of SPI flash device(s) found: ", this.SpiFlashCount.ToString());
            for (int i = 0; i < this.SpiFlashCount; i++)
            {
                logger.LogAction(string.Format("SPI flash device {0} ", i + 1));
                bool IsExistJedecId = lanmeNia.PlatformInformation.IsExistSpiFlashMeVsccTableEntry(this.SpiFlashManufSpecsPlatform[i].JedecId, this.spiFlashMeVsccEntries);
                if (IsExistJedecId == true)
                {
                    logger.LogResult("PASS; JEDEC-ID - {0:X6} found in ME VSCC Table.", this.SpiFlashManufSpecsPlatform[i].JedecId);
                }
                else
                {
                    logger.LogResult("FAIL; JEDEC-ID - {0:X6} not found in ME VSCC Table.", this.SpiFlashManufSpecsPlatform[i].JedecId);
                }
                logger.LogActionAndResult("Device Name: ", (string.IsNullOrEmpty(this.SpiFlashManufSpecsPlatform[i].DeviceName) ? "Unknown" : this.SpiFlashManufSpecsPlatform[i].DeviceName));
                logger.LogActionAndResult("Manuf. Name: ", (string.IsNullOrEmpty(this.SpiFlashManufSpecsPlatform[i].ManufName) ? "Unknown" : this.SpiFlashManufSpecsPlatform[i].ManufName));
                logger.LogActionAndResult("JEDEC ID: ", string.Format("0x{0:X6}", this.SpiFlashManufSpecsPlatform[i].JedecId));
                logger.LogActionAndResult("Manuf. VSCC(s): {0}", (string.IsNullOrEmpty(this.SpiFlashManufSpecsPlatform[i].VsccToString()) ? "Unknown" : this.SpiFlashManufSpecsPlatform[i].VsccToString()));

                result &= IsExistJedecId;
            }

            if (result == true)
            {
                logger.LogActionAndResult(@"Verify the SPI flash device(s) found on the platform have an entry in the ME VSCC Table in the Descriptor region:", @"Passed");
            }
            else
            {
                logger.LogActionAndResult(@"Verify the SPI flash device(s) found on the platform have an entry in the ME VSCC Table in the Descriptor region:", @"Failed");
            }

            return result;
        }

        /// <summary>
        /// For each table entry, looks up the specification by JEDEC ID and compares the VSCC. An
        /// entry missing from the query table is logged only as a warning, but isValid stays false,
        /// so it still fails the overall result. An empty table passes.
        /// </summary>
        private bool verifyVSCCentries(ref IResultLogger logger)
        {
            Wait(1);
            bool result = true;
            bool isValid = false; // if Manufacture specification data successfully
            logger.LogActionAndResult(@"Verify VSCC entries of SPI flash device(s) in the ME VSCC Table in Descriptor region against manufacturer specifications:", @"Start verifying");
            logger.LogActionAndResult(@"Number of entries: ", this.spiFlashMeVsccEntries.Length.ToString());

            lanmeNia.PlatformInformation.SPI_FLASH_MANUF_SPEC mfi_spi_cap_ex_list;
            for (int i = 0; i < this.spiFlashMeVsccEntries.Length; i++)
            {
                logger.LogAction($"ME VSCC Table Entry {i + 1}.");
                // The value returned here feeds the detail lines below in both branches.
                mfi_spi_cap_ex_list = lanmeNia.PlatformInformation.GetPchSpiFlashManufSpec(this.spiFlashMeVsccEntries[i].JedecId, this.SpiFlashManufSpecsAllData);

                if ((isValid = lanmeNia.PlatformInformation.IsExistSpiFlashManufSpec(this.spiFlashMeVsccEntries[i].JedecId, this.SpiFlashManufSpecsAllData)) == false)
                {
                    logger.LogResult("Warning, entry does not exist in manufacturer specification query table.");
                }
                else
                {
                    isValid = this.IsValidMeUpperVscc(this.spiFlashMeVsccEntries[i].MeVscc, mfi_spi_cap_ex_list);
                    if (isValid == true)
                    {
                        logger.LogResult("PASS. VSCC is valid.");
                    }
                    else
                    {
                        logger.LogResult("FAIL. VSCC not valid.");
                    }
                }

                logger.LogActionAndResult(@"Device Name: ", (string.IsNullOrEmpty(mfi_spi_cap_ex_list.DeviceName) ? "Unknown" : mfi_spi_cap_ex_list.DeviceName));
                logger.LogActionAndResult(@"Manuf. Name: {0}", (string.IsNullOrEmpty(mfi_spi_cap_ex_list.ManufName) ? "Unknown" : mfi_spi_cap_ex_list.ManufName));
                logger.LogActionAndResult(@"JEDEC ID: ", string.Format("0x{0:X6}", mfi_spi_cap_ex_list.JedecId));
                logger.LogActionAndResult(@"ME VSCC: ", string.Format("0x{0:X4}", this.spiFlashMeVsccEntries[i].MeVscc.UVscc));
                logger.LogActionAndResult(@"Manuf. VSCC(s): {0}", string.IsNullOrEmpty(mfi_spi_cap_ex_list.VsccToString()) ? "Unknown" : mfi_spi_cap_ex_list.VsccToString());

                result &= isValid;
            }

            if (result == true)
            {
                logger.LogActionAndResult(@"Verify VSCC entries of SPI flash device(s) in the ME VSCC Table in Descriptor region against manufacturer specifications:", @"Passed");
            }
            else
            {
                logger.LogActionAndResult(@"Verify VSCC entries of SPI flash device(s) in the ME VSCC Table in Descriptor region against manufacturer specifications:", @"Failed");
            }

            return result;
        }

        /// <summary>
        /// True when UVscc equals any VSCC value listed for the device; an empty list gives false.
        /// </summary>
        private bool IsValidMeUpperVscc(lanmeNia.PlatformInformation.ME_VSCC meVscc, lanmeNia.PlatformInformation.SPI_FLASH_MANUF_SPEC spiFlashManufSpec)
        {
            foreach (var vscc in spiFlashManufSpec.Vscc)
            {
                if (meVscc.UVscc == vscc) return true;
            }
            return false;
        }
    }
}
