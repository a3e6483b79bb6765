/*
 * Reads the ICC boot status report as a hex string, treats it as a 32-bit mask and reports the
 * name of every set bit from bootEvtNames. A zero mask passes outright. Otherwise the block fails
 * only when some reported line carries an Error label, so warning and info bits alone still pass.
 * A retrieval failure reported through the out flag is logged as a failure, and any exception is
 * rethrown with a wrapped message.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using System.Text;
using System.Globalization;

using UtilsICC.ICC;
using ConfigMe.DataStructure.Entiteis;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "BootStatusReport", Description = "Checks if ICC FW does not reports any boot time failures")]
    class TBBootStatusReport : ITestBlock
    {
        public bool Exec(ref IResultLogger logger) 
        {
            ICCUtils iccUtility = new ICCUtils();

            try
            {
                var testResult = true;
                // The initial true is discarded, because GetBootStatusReport sets testResult
                // through the out parameter.
                var bootStatusReport = iccUtility.GetBootStatusReport(out testResult);
                // uint.Parse with HexNumber does not accept a 0x prefix, so the prefix is stripped
                // first; the log later prints this stripped text after its own 0x.
                bootStatusReport = bootStatusReport.Replace("0x", string.Empty);

                // Parsing runs before testResult is checked, so a report string that is not hex
                // ends in the wrapped exception rather than the Failed log.
                uint intBootStatusReport = uint.Parse(bootStatusReport, NumberStyles.HexNumber);
                char[] binMask =
                    System.Convert.ToString(intBootStatusReport, 2).ToCharArray();
                // Convert.ToString gives the most significant bit first, and reversing makes index
                // i equal to bit i; for example, 0x6 gives "110", which reverses to "011", so bits
                // 1 and 2 are set.
                Array.Reverse(binMask);

                if (testResult)
                {
                    logger.LogAction("Getting icc_boot_status_report Value");
                    logger.LogResult(string.Format("icc_boot_status_report Value is 0x{0}", bootStatusReport));

                    logger.LogAction("Getting ICC Boot Status Report");
                    if (intBootStatusReport == 0)
                    {
                            logger.LogResult("Test Passed");
                    }
                    else
                    {
                        var bootEventStatusResult = new StringBuilder();
                        var stringBuilder = new StringBuilder();
                        int i = 0;
                        // i follows the array position, so each set bit prints bootEvtNames at its
                        // bit number; a uint gives at most 32 digits, matching the table's 32
                        // entries.
                        foreach (char c in binMask)
                        {
                            
                            if (c.Equals('1'))
                            {
                                // Bits 25 and 26 have no label in the table, so their severity is
                                // decided here: Error if bit 10 or bit 11 is also set, Warning
                                // otherwise. Reaching bit 25 means the array has at least 26
                                // digits, so indexes 10 and 11 exist.
                                if (i == 25 || i == 26)
                                {
                                    if (binMask[10].Equals('1') || binMask[11].Equals('1'))
                                    {
                                        bootEventStatusResult.AppendFormat("\nError: {0} ",bootEvtNames[i]);
                                    }
                                    else
                                    {
                                        bootEventStatusResult.AppendFormat("\nWarning: {0} ",bootEvtNames[i]);
                                    }
                                }

                                else
                                {
                                    bootEventStatusResult.AppendFormat("\n{0} ",bootEvtNames[i]);
                                }
                            }
                            i++;
                        }

                        stringBuilder.AppendFormat("Getting ICC Boot Event Status{0}",bootEventStatusResult.ToString());
                        // Failure is decided by text: 0x02000400 (bits 10 and 25) produces two
                        // Error lines and fails, while 0x00100000 (bit 20, a Warning) passes.
                        if (bootEventStatusResult.ToString().Contains("Error"))
                        {
                            stringBuilder.Append("\n Test Faild");
                            logger.LogResult(stringBuilder.ToString());
                            testResult = false;
                        }
                        else
                        {
                            stringBuilder.Append("\n Test Passed");
                            logger.LogResult(stringBuilder.ToString());
                        }
                    }
                }
                else
                {
                    logger.LogActionAndResult("Getting ICC Boot Status Report", "Failed, Error while getting the Boot Status Report");
                }
                return testResult;

            }
            catch (Exception e)
            {
                throw new Exception("Failed, Error while getting the Boot Status Report: \n" + e.Message);
            }
        }

        /// <summary>
        /// Indexed by bit position of the boot status mask, starting at bit 0. Most entries carry
        /// their own Error, Warning or Info prefix, and that prefix drives the pass or fail text
        /// check.
        /// </summary>
        static string[] bootEvtNames = new string[] { "Error: IccBootRecoveryFailure", "Error: RecoveredFromIccWdtTimeout", "Error: CmosBatteryRemoved", "Error: RevertToProfile0", "Error: IccProfileSelectionFailure", "Error: IccProfileIndexOutOfRange", "Warning: BootSettingsInvalid", "Error: OemSettingsInvalid",
                    "Error: IccCrdrCreationFailure", "Error: IccCrdrEnforcedToBasic", "Error: OemClkRangeMinViolation", "Error: OemClkRangeMaxViolation", "Error: OemSprPrcntMaxViolation", "Error: IntelRecordViolatedClkRangeLimits", "Error: IntelRecordApplyingFailure", "Error: OemRecordViolatedClkRangeLimits",
                    "Error: OemRecordApplyingFailure", "Error: PermUobViolatedClkRangeLimits", "Error: PermUobApplyingFailure", "Info: DynRecViolatedClkRangeLimits", "Warning: DynamicContextApplied", "Warning: GetIccProfileHeciCmdReceived", "Warning: SetClockEnablesHeciCmdReceived", "Warning: LockIccRegistersHeciCmdReceived",
                    "Error: SusramRecoveryFailure", "IntelCRDRSkuReducedEnhancedUpperRange", "IntelCRDRSkuReducedExtremeRanges", "Info: OemRecordViolatedMEClkRestrictions", "Info: UobRecordViolatedMEClkRestrictions", "Info: IccDontCheckForPMBit9HwWorkaround", "Info: IccPerformPMBit9HwWorkaround", "Info: IccDidntReceiveClockSwitchIoctl" };
    }
}
