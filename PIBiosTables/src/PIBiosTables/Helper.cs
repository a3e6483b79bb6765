using System;
using System.IO;
using System.Windows.Forms;
using lanmeNia;
using System.Collections;
using Utils.Configuration;
using static lanmeNia.BiosTables;
using System.Linq;

namespace PIBiosTables
{
    /// <summary>
    /// Wraps SMBIOS table loading into an array indexed by table type number.
    /// </summary>
    class Helper
    {
        #region Methods
        
        /// <summary>
        /// Read All the desired tables and put them into an array list(the size of this array is #tables in  ISP-BIOS AND ASF+)
        /// </summary>
        /// <param name="smbiosFileName">the file from which to load data</param>
        /// <param name="smbiosTableTypesDesc">enum of smbios tables strings</param>
        /// <param name="displaySmbiosEntryPoint">if true will dump all the tables according to the level set </param>
        /// <exception cref="Exception"></exception>
        /// <returns></returns>
        internal static ArrayList[] GetSmbiosTables(string smbiosFileName, ENUM_VALUE_DESC[] smbiosTableTypesDesc, bool displaySmbiosEntryPoint)
        {
            // Only types listed in the description array are filled; the other slots stay null,
            // and indexing beyond 131 still throws.
            ArrayList[] tables = new ArrayList[132]; // size 132 to prevent index out of bounds exceptions

            try
            {
                for (int i = 0; i < smbiosTableTypesDesc.Length; i++)
                {
                    uint type = smbiosTableTypesDesc[i].Value;

                    // The type is narrowed to a byte, so description values above 255 would wrap;
                    // values of 132 or more already fail on the array index.
                    tables[type] = lanmeNia.BiosTables.GetSmbiosTables((SMBIOS_TABLE_TYPE)(byte)type, smbiosFileName, CPTSMBIOSTableFactory.Factory);
                }
            }
            catch (Exception e)
            {
                // The original exception type and stack trace are lost; only the message is kept.
                throw new Exception("Failed to get content of SMBIOS Table Structures due to the following:\n" + e.Message);
            }

            return tables;
        }

        internal static string GetFullPath(string path)
        {
            // Resolves against the executable's folder; an absolute path argument replaces it
            // entirely in Path.Combine.
            return Path.Combine(new FileInfo(System.Windows.Forms.Application.ExecutablePath).Directory.FullName,path);
        }

        /// <summary>
        /// The SMBIOS version label for a firmware version, by its major number: "9.1" and "10.0"
        /// give 2.7.1, "7.0" gives 2.6; a version without a number is compared as text with "8.0".
        /// </summary>
        internal static string SmbiosVersionLabel(string firmwareVersion)
        {
            int major;
            bool isNewSmbios = int.TryParse((firmwareVersion ?? string.Empty).Split('.')[0], out major)
                ? major >= 8
                : String.Compare(firmwareVersion, "8.0") >= 0;
            return isNewSmbios ? "2.7.1" : "2.6";
        }

        #endregion
    }
}
