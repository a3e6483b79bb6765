/*
 * Test block that loads a saved SMBIOS dump from the current test's log folder and checks the
 * first Intel AMT structure field by field against SMBIOS_INTEL_AMT.TableExpectedData. Each
 * mismatch appends a label to the result text and clears the pass flag. Exec then logs SUCCESS, or
 * "Failure: " followed by that text. If an exception occurs, its message is logged and the block
 * returns false.
 */
using System;
using System.IO;
using Intel.PeTS.TDK;
using Utils.Configuration;
using Utils.ResultsLog;
using lanmeNia;
using static lanmeNia.BiosTables;
using PIBiosTables;
using System.Collections;
using System.Text;

namespace PIGeneral
{
    [TestBlock(Name = "VerifyAmtTable", Description = "Verify  Amt Table(130) Fields correctness")]
    internal class TBVerifyAmtTable: ITestBlock
    {
        
        public string SmbiosBinFileName { get; set; }       

        /// <summary>
        /// TestContext supplies TestLogDirectory for building the dump path, so it needs to be set
        /// before Exec, because VerifyAMTTable reads it first.
        /// </summary>
        public TestContext TestContext { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool retValue = false;
            logger.LogAction("Verify AMT Table(130) fields are correct");

            string resString = "Incorrect Fields: ";
            try
            {
                retValue = VerifyAMTTable(ref resString);

                logger.LogResult(retValue ? "SUCCESS" : ("Failure: " + resString));
            }
            catch (Exception e)
            {
                logger.LogResult("Verifying Amt Table Files Failed : " + e.Message);
            }

            return retValue;
        }
        bool VerifyAMTTable(ref string resString)
        {

            // The path is joined from the results log location, the test log directory and the
            // file name, then stored back into SmbiosBinFileName. Helper.GetFullPath then anchors
            // it to the executable's folder. Path.Combine returns an already rooted path
            // unchanged, so an absolute results location is used as it stands.
            SmbiosBinFileName = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory, SmbiosBinFileName);
            ArrayList[] smbiosTables = Helper.GetSmbiosTables(Helper.GetFullPath(SmbiosBinFileName), BiosTables.SmbiosTableTypesDesc, true);

            if (smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_AMT].Count == 0)
            {
                resString = "Missing AMT Table";
                return false;
            }

            StringBuilder resStrBuilder = new StringBuilder();
            // The prefix is part of the builder, so a failed result is logged as "Failure:
            // Incorrect Fields: " followed by the labels.
            resStrBuilder.Append("Incorrect Fields: ");

            var ret = true;

            SMBIOS_INTEL_AMT amtTable = (SMBIOS_INTEL_AMT)smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_AMT][0];
            BiosTables.GetSmbiosTableTextStrings(amtTable, amtTable._tableData.Header.Length);

            if (amtTable._tableData.Header.Type != SMBIOS_INTEL_AMT.TableExpectedData._type)
            {
                resStrBuilder.Append(" Type");
                ret = false;
            }

            if (amtTable._tableData.Header.Length != SMBIOS_INTEL_AMT.TableExpectedData._length)
            {
                resStrBuilder.Append("Length");
                ret = false;
            }

            if (amtTable._tableData.AMTSignature != SMBIOS_INTEL_AMT.TableExpectedData._amtSygnature)
            {
                resStrBuilder.Append("AMT Signature");
                ret = false;
            }

            if (amtTable._tableData.AmtSupported != SMBIOS_INTEL_AMT.TableExpectedData._amtSupport)
            {
                resStrBuilder.Append(" Amt Support Disabled");
                ret = false;
            }

            if (amtTable._tableData.AmtEnabled != SMBIOS_INTEL_AMT.TableExpectedData._amtEnabled)
            {
                resStrBuilder.Append(" AMT Disabled");
                ret = false;
            }

            if (amtTable._tableData.ExtendedData != SMBIOS_INTEL_AMT.TableExpectedData._extendedData)
            {
                resStrBuilder.Append(" Extended Data");
                ret = false;
            }

            // Each OEMCapabilities1 check compares the value that Utility.GetBitField extracts
            // from that field with its own expected value, and labels any mismatch by bit number
            // in the result.
            if (Utility.GetBitField(amtTable._tableData.OEMCapabilities1, 0, 1, 8) != SMBIOS_INTEL_AMT.TableExpectedData._OEMCapabilities1_bit0)
            {
                resStrBuilder.Append(" OEMCapabilities1 bit 0 is False");
                ret = false;
            }

            if (Utility.GetBitField(amtTable._tableData.OEMCapabilities1, 1, 1, 8) != SMBIOS_INTEL_AMT.TableExpectedData._OEMCapabilities1_bit1)
            {
                resStrBuilder.Append(" OEMCapabilities1 bit 1 is False");
                ret = false;
            }

            resString = resStrBuilder.ToString();

            return ret;

        }
    }
}
