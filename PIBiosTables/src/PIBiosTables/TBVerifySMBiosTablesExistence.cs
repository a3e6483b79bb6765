/*
 * Checks that a parsed SMBIOS binary dump holds at least one table of each required type and logs
 * the outcome. Exec logs the action, runs checkTableExist, then logs SUCCESS or FAIL with that
 * method's message. Before parsing, checkTableExist combines SmbiosBinFileName with the results
 * log location and the test's log directory and overwrites the property with the result, so it
 * must start as a relative name and TestContext must be set.
 */
using System.IO;
using System.Collections;
using System.Text;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;
using static lanmeNia.BiosTables;
using Utils.Configuration;
using Utils;

namespace PIBiosTables {
	[TestBlock(Name="VerifySMBiosTablesExistence", Description="Verify Existence of Tables (0,1,2,3,4,17,19) in SMBios Tables")]
	class TBVerifySMBiosTablesExistence : ITestBlock {
		public string SmbiosBinFileName {
			get;
			set;
		}
		public TestContext TestContext {
			get;
			set;
		}

		/// <summary>
		/// Each entry's numeric value serves as an index into the array of parsed tables.
		/// </summary>
		private SMBIOS_TABLE_TYPE[] SmbiosTablesCheckExists = new SMBIOS_TABLE_TYPE[] {
			SMBIOS_TABLE_TYPE.BIOS_INFORMATION,
			SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION,
			SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION,
			SMBIOS_TABLE_TYPE.SYSTEM_ENCLOSURE,
			SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION,
			SMBIOS_TABLE_TYPE.MEMORY_DEVICE,
			SMBIOS_TABLE_TYPE.MEMORY_ARRAY_MAPPED_ADDRESS
		};

		public bool Exec(ref IResultLogger logger) {
			logger.LogAction("Verify that tables with types: 0,1,2,3,4,17,19 exist ");
			string msg = "";
            if (checkTableExist(ref msg))
            {
                logger.LogResult("SUCCESS");
                return true;
            }
            else
            {
                logger.LogResult("FAIL: " + msg);
                return false;
            }
        }

		private bool checkTableExist(ref string resString)
		{
			StringBuilder missingTables = new StringBuilder("Missing Tables: ");
			bool exist = true;

			SmbiosBinFileName = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory, SmbiosBinFileName);

			SmbiosBinFileName = Helper.GetFullPath(SmbiosBinFileName);
			ArrayList[] smbiosTables = Helper.GetSmbiosTables(SmbiosBinFileName, BiosTables.SmbiosTableTypesDesc, true);
			for (int i = 0; i < SmbiosTablesCheckExists.Length; i++)
			{
				uint type = (byte)SmbiosTablesCheckExists[i];
				if (smbiosTables[type].Count == 0)
				{
					// exist turns false only after the first missing type, so the separator
					// precedes later ones: missing 2 and 17 gives "Missing Tables: 2, 17".
					if (exist == false)
						missingTables.Append(", ");
					missingTables.Append(type);
					exist = false;
				}
			}
			if (exist == true)
			{
				// Drops the "Missing Tables" prefix so the success message stands alone.
				missingTables.Clear();
				missingTables.Append("All BiosTables Tables Exist");				
			}
			resString = missingTables.ToString();
			return exist;			
		}
	}
}
