/*
 * Test block that reads SMBIOS structures from the file named by SmbiosBinName and checks the
 * first Intel ASF structure against the expected values in SMBIOS_INTEL_ASF.TableExpectedData.
 * Exec logs SUCCESS, or a failure message naming the fields that did not match. Any exception,
 * including the wrapped one from Helper.GetSmbiosTables, becomes the failure text instead.
 */
using System;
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
    [TestBlock(Name = "VerifyASFTableExistence", Description = "Verify The Correctness of ASF Table(129) Fields")]
    internal class TBVerifyASFTableExistence : ITestBlock
    {

        public string SmbiosBinName { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool retValue = false;
            logger.LogAction("Verify ASF Table(129) feilds are correct");

            string resString = "Incorrct Fields: ";
            try
            {
                retValue = VerifyASFTable(ref resString);

            }
            catch (Exception e)
            {
                retValue = false;
                resString = e.Message;
            }

            logger.LogResult(retValue ? "SUCCESS" : ("Failure: " + resString));
            return retValue;
        }

        bool VerifyASFTable(ref string resString)
        {
            // The returned array is indexed by SMBIOS type number, and the slot for each listed
            // type holds the structures of that type read from the file.
            ArrayList[] smbiosTables = Helper.GetSmbiosTables(SmbiosBinName, BiosTables.SmbiosTableTypesDesc, true);

            if (smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_ASF].Count == 0)
            {
                resString = "Missing ASF Table";
                return false;
            }

            StringBuilder resStrBuilder = new StringBuilder();
            resString = "Incorrct Fields: ";

            bool ret = true;
            // Only the first ASF structure is checked, and any later ones are ignored.
            SMBIOS_INTEL_ASF asfTable = (SMBIOS_INTEL_ASF)smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_ASF][0];
            // This reads the text strings that follow the formatted area, using the header length
            // to find where they start. Description and SystemID hold SMBIOS string numbers, which
            // GetSmbiosTableTextString resolves against this array.
            string[] _strings = BiosTables.GetSmbiosTableTextStrings(asfTable, asfTable._tableData.Header.Length);

            // Every check runs even after an earlier one fails, so the result lists all mismatched
            // fields instead of stopping at the first.
            if (asfTable._tableData.Header.Length != SMBIOS_INTEL_ASF.TableExpectedData._length)
            {
                resStrBuilder.Append("Length");
                ret = false;
            }

            if (BiosTables.GetSmbiosTableTextString(_strings, asfTable._tableData.Description) != SMBIOS_INTEL_ASF.TableExpectedData._description)
            {
                resStrBuilder.Append(", Description");
                ret = false;
            }

            if (asfTable._tableData.StructureVersion != SMBIOS_INTEL_ASF.TableExpectedData._struct_version)
            {
                resStrBuilder.Append(",Structure Version");
                ret = false;
            }

            if (BiosTables.GetSmbiosTableTextString(_strings, asfTable._tableData.SystemID) != SMBIOS_INTEL_ASF.TableExpectedData._systemID)
            {
                resStrBuilder.Append(",System ID");
                ret = false;
            }

            if (asfTable.AttributesToString() != SMBIOS_INTEL_ASF.TableExpectedData._attribute)
            {
                resStrBuilder.Append(",Attributes");
                ret = false;
            }
            resString = resStrBuilder.ToString();
            return ret;

        }
    }
}
