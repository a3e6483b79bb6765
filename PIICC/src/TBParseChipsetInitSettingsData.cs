/*
 * Parses the chipset init settings text supplied in ChipsetInitSettings and logs one report
 * covering its header fields, the MPHY group table and the entry list. The block has no failing
 * path of its own: it returns true after logging. Any parsing or formatting exception is rethrown
 * with a wrapped message.
 */
using Intel.PeTS.TDK;
using System;
using System.Text;
using System.Linq;

using UtilsICC.ICC;
using Utils.ResultsLog;

namespace PIICC
{
    [TestBlock(Name = "ParseChipsetInitSettingsData", Description = "Parsing Chipset Init Settings data")]
    class TBParseChipsetInitSettingsData : ITestBlock
    {
        public string ChipsetInitSettings { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            ICCUtils iccUtility = new ICCUtils();
            // Never changed, so a completed parse always returns true.
            var testResult = true;

            try
            {
                var chipsetInitSettings = iccUtility.ParseChipsetInitSettingsData(ChipsetInitSettings);
                logger.LogAction("Get MPHY (Chipset Init) Settings");

                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(string.Format("CRC: 0x{0:X}", chipsetInitSettings.CRC));
                stringBuilder.AppendLine(string.Format("Version: {0}", chipsetInitSettings.Version));
                stringBuilder.AppendLine(string.Format("Product: {0}", chipsetInitSettings.Product));
                stringBuilder.AppendLine(string.Format("Stepping: {0}", chipsetInitSettings.Stepping));
                // Length is cast to int before hex formatting; for example, 256 prints as 0x100.
                stringBuilder.AppendLine(string.Format("Length: 0x{0:X}", (int)chipsetInitSettings.Length));
                stringBuilder.AppendLine("");
                stringBuilder.AppendLine("MPHY Group table registers (Contains group ID and offset into entry table):");

                for (int i = 0; i < chipsetInitSettings.GroupTable.Count; ++i)
                {
                    // Group rows are numbered from 0, and the 0x is literal text placed before the
                    // element's string form, so the row reads as hex only if that string is hex
                    // digits.
                    stringBuilder.AppendLine(string.Format("GroupTable[{0}]: 0x{1}", i, chipsetInitSettings.GroupTable.ElementAt(i)));
                }

                stringBuilder.AppendLine("");
                stringBuilder.AppendLine("MPHY Entries (Each entry defines an IOSF SB address and value.):");

                for (int i = 0; i < chipsetInitSettings.Entries.Count; ++i)
                {
                    // Entries are numbered from 1, unlike the group table, so the first entry
                    // prints as Entry #1.
                    stringBuilder.AppendLine(string.Format("Entry #{0}: 0x{1}", i+1, chipsetInitSettings.Entries.ElementAt(i)));
                }
                
                logger.LogResult("{0}", stringBuilder.ToString());
                return testResult; 
            }
            catch (Exception e)
            {
                throw new Exception("Error while parsing Chipset Init Settings: \n" + e.Message);
            }
        }
    }
}
