/*
 * Checks whether the ME has reached CM0 power gating by repeatedly reading two power-gating status
 * registers from physical memory and testing a byte field in each. Exec brackets the work with
 * NalwinWrapper initialisation and exit. VerifyPGFromPowerBase polls every 250 ms until
 * TIMEOUT_READING elapses or an abort is pending. On platforms older than ExtremePeak1,
 * GetPWRMBASE reads the base address once from PCI config space and ReadRegister extracts the
 * fields. Newer platforms add offsets to a fixed base through ReadRegisterFromMemory and the
 * GetBitField block. With OnePGEntry the first matching sample passes; otherwise a majority vote
 * over all samples decides.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Intel.PeTS.TDK;
using log4net;
using MePower.Engine;
using PetsPowerDataStructure;
using PowerDataStructure;
using ConfigMe.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using lanmeNia;
using PINewSpiFlash;
using APSCommon.General;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Verify that ME in M0_PG
    /// </summary>
    [TestBlock(Name = "VerifyMEinM0_PG", Description = "Verify that ME in in CM0_PG", Manual = false)]
    internal class TBVerifyMEinM0_PG : StoppableTB, ITestBlock
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyMEinM0_PG));
        uint PWRMBASE_Bus = 0x00;
        uint PWRMBASE_Device = 0x1F;
        uint PWRMBASE_Function = 0x02;
        uint PWRMBASE_Offset = 0x48;
        string PWRMBASE_Name = "PWRMBASE";
        uint PPFEAR0_Offset = 0x590;
        /// <summary>
        /// Pass rule for the older path: the byte from bits 24..31 at offset 0x590, ORed with
        /// PPFEAR0_Mask, must equal this value. Bits 0..2 of that byte are ignored and bits 3..7
        /// must all be set, so 0xF8 passes, while 0xF0 gives 0xF7 and fails.
        /// </summary>
        uint PPFEAR0_Expected = 0xFF;
        uint PPFEAR0_Mask = 0x07;
        uint PPFEAR0_Start_Bit = 0x18;
        uint PPFEAR1_Offset = 0x594;
        /// <summary>
        /// The same rule applies to bits 0..7 at offset 0x594 with mask 0x08: every bit of the byte
        /// except bit 3 must be set, so 0xF7 passes and 0x7F fails.
        /// </summary>
        uint PPFEAR1_Expected = 0xFF;
        uint PPFEAR1_Mask = 0x08;
        uint PPFEAR1_Start_Bit = 0x00;
        /// <summary>
        /// Polling window in milliseconds, compared with elapsed time after each sample; a negative
        /// value disables the time limit, so only an abort ends polling.
        /// </summary>
        public double TIMEOUT_READING { get; set; } = 120000;  //ms

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [StoppableTimeout]
        public double Timeout { get; set; }
        /// <summary>
        /// When true, the first sample that meets the pass rule ends the check with success, and
        /// reaching the timeout is a failure. When false, polling continues until timeout or abort
        /// and the majority rule decides.
        /// </summary>
        public bool OnePGEntry { get; set; } = false;

        /// <summary>
        /// Base address for the ExtremePeak1-and-later path; the ME12 offsets below are added to it
        /// and the sum is read from protected physical memory.
        /// </summary>
        uint Register_Value = 0xFE010000;    //Register from kernel memory read 4byte .

        uint PPFEAR0_ME12_Offset = 0x1D90;
        /// <summary>
        /// With this mask, bits 1 and 2 of the PPFEAR0 byte are ignored on the newer path, so bits
        /// 0 and 3..7 must be set (0xF9 passes). PPFEAR1 has no mask there and must read exactly
        /// PPFEARn_Expected.
        /// </summary>
        uint PPFEAR0_ME12_Mask = 0x06;

        uint PPFEARn_Expected = 0xFF;
        uint PPFEAR1_ME12_Offset = 0x1D94;
        public bool Exec(ref IResultLogger logger)
        {
            // Initialize runs before any register access and Exit is in finally, so the wrapper is
            // released whether the check passes, fails or throws; exceptions are logged and
            // rethrown unchanged.
            try
            {
                NalwinWrapper.Initialize();
                return VerifyPGFromPowerBase(logger);
            }
            catch (Exception ex)
            {
                _debugLog.Error(ex);
                throw;
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }
        private bool VerifyPGFromPowerBase(IResultLogger logger)
        {
            uint PWRMBASERegisterValue = 0;
            uint PPFEAR0_RegisterValue;
            uint PPFEAR0_BitValue = 0;
            uint PPFEAR1_RegisterValue;
            uint PPFEAR1_BitValue = 0;
            double VerifiedTimes = 0;
            double TotalTimes = 0;
            // Elapsed time is measured from here, so the optional PWRMBASE read below counts
            // toward TIMEOUT_READING.
            DateTime startTime = DateTime.Now;
            TimeSpan PollingTime = new TimeSpan();
            try
            {
                logger.LogActionAndResult(@"Timeout for reading PPFEAR0 and PPFEAR1 register values", string.Format(@"{0} seconds", TIMEOUT_READING / Const.SECOND));
                _debugLog.Info("Timeout for reading : " + (TIMEOUT_READING / Const.SECOND).ToString());
                // The PCI read happens once, before the loop. On newer platforms it is skipped and
                // PWRMBASERegisterValue stays 0, because that path uses Register_Value instead.
                if (PchSpiFlash.PlatformVersion < (uint)PlatformVersion.ExtremePeak1) GetPWRMBASE(logger, out PWRMBASERegisterValue); // Newer platforms will be using other value from memory4k(0XFE010000)
                while (!AbortPending)
                {
                    // reading register values
                    if (PchSpiFlash.PlatformVersion >= (uint)PlatformVersion.ExtremePeak1)
                    {
                        // A 32-bit read at Register_Value + 0x1D90; the GetBitField block then
                        // extracts 8 bits starting at bit 24, and its RegisterValue after Exec is
                        // taken as the field value.
                        uint PPFEAR0_ReadValue = ReadRegisterFromMemory(Register_Value, PPFEAR0_ME12_Offset); // read the register value PPFEAR0_ME12_Offset bit by bit
                        using (GetBitField GetBitfieldPPFEARn = new GetBitField())
                        {
                            GetBitfieldPPFEARn.RegisterValue = PPFEAR0_ReadValue;
                            GetBitfieldPPFEARn.StartBit = 0x18;
                            GetBitfieldPPFEARn.BitLength = 8;
                            GetBitfieldPPFEARn.RegisterSize = 32;
                            GetBitfieldPPFEARn.NoLogs = true;
                            GetBitfieldPPFEARn.Exec(ref logger);
                            PPFEAR0_BitValue = GetBitfieldPPFEARn.RegisterValue;
                            // The PPFEAR1 read happens inside the first block's using scope and
                            // extracts bits 0..7 the same way.
                            uint PPFEAR1_ReadValue = ReadRegisterFromMemory(Register_Value, PPFEAR1_ME12_Offset);   // read the register value PPFEAR1_ME12_Offset bit by bit
                            using (GetBitField GetBitfieldPPFEARn1 = new GetBitField())
                            {
                                GetBitfieldPPFEARn1.RegisterValue = PPFEAR1_ReadValue;
                                GetBitfieldPPFEARn1.StartBit = 0x00;
                                GetBitfieldPPFEARn1.BitLength = 8;
                                GetBitfieldPPFEARn1.RegisterSize = 32;
                                GetBitfieldPPFEARn1.NoLogs = true;
                                GetBitfieldPPFEARn1.Exec(ref logger);
                                PPFEAR1_BitValue = GetBitfieldPPFEARn1.RegisterValue;

                                if ((((PPFEAR0_BitValue | PPFEAR0_ME12_Mask) == PPFEARn_Expected) && (PPFEAR1_BitValue == PPFEARn_Expected)))  //logic to verify PG is observed.
                                                                                                                                                //logic to verify PG is observed. For PCH 13 (EP) check if expected bits are set
                                {
                                    if (OnePGEntry) //if any single PG observed result is Pass.
                                    {
                                        logger.LogActionAndResult("Succeeded", "ME is in CM0-PG");
                                        return true;
                                    }
                                    else
                                    {
                                        // Only passing samples are counted here; TotalTimes below
                                        // counts every sample, including failing ones.
                                        VerifiedTimes++; //Polling till TIMEOUT_READING. PG can be entered multiple times during S3 entry;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //Read PPFEAR0 register(0x590) BIT24:31, PPFEAR1 register(0x594) BIT0:7
                        ReadRegister(PWRMBASERegisterValue, PPFEAR0_Offset, PPFEAR0_Start_Bit, out PPFEAR0_RegisterValue, out PPFEAR0_BitValue);
                        // Both reads use the PWRMBASE value fetched before the loop; the base is
                        // not refreshed between samples.
                        ReadRegister(PWRMBASERegisterValue, PPFEAR1_Offset, PPFEAR1_Start_Bit, out PPFEAR1_RegisterValue, out PPFEAR1_BitValue);

                        //logic to verify PG is observed
                        if (((PPFEAR0_BitValue | PPFEAR0_Mask) == PPFEAR0_Expected) && ((PPFEAR1_BitValue | PPFEAR1_Mask) == PPFEAR1_Expected))
                        {
                            if (OnePGEntry) //if any single PG observed result is Pass.
                            {
                                logger.LogActionAndResult("Succeeded", "ME is in CM0-PG");
                                return true;
                            }
                            else
                            {
                                VerifiedTimes++; //Polling till TIMEOUT_READING. PG can be entered multiple times during S3 entry
                            }
                        }
                    }
                    // The sample is counted before the timeout test, so the last sample taken is
                    // included in the totals even when it lands past the limit.
                    TotalTimes++;
                    PollingTime = DateTime.Now - startTime;
                    // With OnePGEntry, reaching the timeout means no sample matched, so the check
                    // fails at once; otherwise break leads to the vote below.
                    if ((TIMEOUT_READING >= 0) && (PollingTime.TotalMilliseconds >= TIMEOUT_READING))
                    {
                        logger.LogActionAndResult("Timeout", @"Polling Timeout for reading is done");
                        if (OnePGEntry)
                        {
                            logger.LogActionAndResult(@"Failed", @"ME is not in CM0-PG");
                            return false;
                        }
                        break;
                    }
                    // The 250 ms pause plus read time sets the sampling rate; with the 120000 ms
                    // default that is at most about 480 samples.
                    Task.Delay(TimeSpan.FromMilliseconds(250)).Wait();
                }
                double VerifiedPassTimesProcent;
                // Example: 300 passing samples of 480 give Math.Round(62.5, 2) = 62.5. With no
                // passes the result is 0 without dividing.
                VerifiedPassTimesProcent = (VerifiedTimes > 0) ? Math.Round((VerifiedTimes / TotalTimes) * 100.0, 2) : 0.0;
                //logic to verify that ME was in CM0-PG.
                logger.LogAction("Verify ME in CM0-PG");
                // A strict majority is required: 240 passes of 480 is not more than 240 and fails.
                // If an abort ends the loop before any sample, both counts are 0 and the result is
                // failure.
                if (VerifiedTimes > (TotalTimes / 2))
                {
                    // Placeholders are used out of order: {0} is the pass percentage, {1} passes,
                    // {2} failures, {3} total samples.
                    logger.LogResult("Succeeded.\n Number of passed checks = {1} \n Number of faild checks = {2} \n Number of all checks = {3} \nME is in CM0-PG for {0}% of the time", VerifiedPassTimesProcent, VerifiedTimes, TotalTimes - VerifiedTimes, TotalTimes);
                    return true;
                }
                else
                {
                    // Here {0} reports the failing share, which is 100 minus the pass percentage.
                    logger.LogResult("Failed.\n Number of passed checks = {1} \n Number of faild checks = {2} \n Number of all checks = {3} \n ME is not in CM0-PG, failed for {0}% of the time", 100.0 - VerifiedPassTimesProcent, VerifiedTimes, TotalTimes - VerifiedTimes, TotalTimes);
                    return false;
                }

            }
            catch (Exception ex)
            {
                _debugLog.Error(ex);
                throw;
            }
        }
        private void GetPWRMBASE(IResultLogger logger, out uint PWRMBASERegisterValue)
        {
            //Read PWRMBASE register(D31:F2) offset 0x48
            logger.LogAction("Reading from PCI Config Space B:0x{0:X} D:0x{1:X} F:0x{2:X}, Offset 0x{3:X}", PWRMBASE_Bus, PWRMBASE_Device, PWRMBASE_Function, PWRMBASE_Offset);
            // The offset is divided by 4 before the call, so 0x48 is passed as 0x12. The returned
            // 32-bit value becomes the base for both PPFEAR reads on the older path.
            PWRMBASERegisterValue = PciConfigSpace.Read(PWRMBASE_Bus, PWRMBASE_Device, PWRMBASE_Function, PWRMBASE_Offset / 4);
            logger.LogResult("Register {0} has a value {1:X}", PWRMBASE_Name, PWRMBASERegisterValue);
            Wait(1);
        }
        /// <summary>
        /// Returns both the full register and the selected byte; exceptions from the memory read
        /// are logged and rethrown.
        /// </summary>
        private void ReadRegister(uint PWRMBASERegisterValue, uint Offsset, uint StartBit, out uint RegisterValue, out uint BitValue)
        {
            try
            {
                // Reads 4 bytes at base plus offset. The first GetBitField keeps all 32 bits, and
                // the second takes 8 bits from StartBit, so StartBit 24 on 0xF8000000 yields 0xF8.
                RegisterValue = KernelMemorySpace.ReadProtectedPhysicalMemory(PWRMBASERegisterValue + Offsset, 4);
                RegisterValue = (uint)lanmeNia.Utility.GetBitField(RegisterValue, 0, 32, 32);
                BitValue = (uint)lanmeNia.Utility.GetBitField(RegisterValue, StartBit, 8, 32);
            }
            catch (Exception ex)
            {
                _debugLog.Error(ex);
                throw;
            }
        }
        private uint ReadRegisterFromMemory(uint registerValue, uint offset)
        {
            byte StartBit = 0;
            byte BitLength = 32;
            uint RegisterLength = 32;
            ulong result;
            // Returns the full 32-bit field (start 0, length 32), so callers do their own byte
            // extraction.
            result = KernelMemorySpace.ReadProtectedPhysicalMemory(registerValue + offset, 4); // read the register value bit by bit
            return (uint)lanmeNia.Utility.GetBitField(result, StartBit, BitLength, RegisterLength);
        }
    }
}
