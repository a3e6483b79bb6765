using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.Manageability.HardwareAssets;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using static Intel.Manageability.HardwareAssets.MemoryModule;
using static Intel.Manageability.HardwareAssets.Processor;

namespace lanmeNia
{
    public static class HardwareAssetInterface
    {
        public const int ERROR_STRING_MAX_LENGTH = 1024;
        public const int ASSET_TYPE_MAX_COUNT = 12;
        public const int ASSET_SAME_TYPE_MAX_COUNT = 30;

        public const int PT_STRING_MAX_LENGTH = 65;
        public const int ASSET_MODEL_NUMBER_LENGTH = 40;
        public const int ASSET_SERIAL_NUMBER_LENGTH = 20;

        /// <summary>
        /// Types of assets that the system access library can validate
        /// </summary>
        public enum ASSET_TYPE : byte
        {
            BIOS = 2,
            COMPUTER_SYSTEM = 3,
            BASEBOARD = 4,
            PROCESSOR = 5,
            MEMORY_MODULE = 6,
            FIELD_REPLACEABLE_UNIT = 7,
            MEDIA_DEVICE = 8,
            PORTABLE_BATTERY = 9,
            VPRO_VERIFICATION_TABLE = 10,
            AMT_INFORMATION = 11,
        };
        public static readonly BiosTables.ENUM_VALUE_DESC[] AssetTypesDesc = new BiosTables.ENUM_VALUE_DESC[]
        {
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.BIOS, "BIOS"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.COMPUTER_SYSTEM, "Computer System"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.BASEBOARD, "Baseboard"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.PROCESSOR, "Processor"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.MEMORY_MODULE, "Memory Module"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.FIELD_REPLACEABLE_UNIT, "Field Replaceable Unit"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.MEDIA_DEVICE, "Media Device"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.PORTABLE_BATTERY, "Portable Battery"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.VPRO_VERIFICATION_TABLE, "vPro Verification Table"),
            new BiosTables.ENUM_VALUE_DESC((UInt32)ASSET_TYPE.AMT_INFORMATION, "AMT Information"),
        };


        /// <summary>
        /// Structure used to hold the result of each asset field validation.
        /// </summary>
        public struct AssetFieldValidationResult
        {
            public string FieldName;
            public string AssetValue;
            public string SmbiosValue;
            public bool Valid;

            public AssetFieldValidationResult(string fieldName, string assetValue, string smbiosValue, bool valid)
            {
                FieldName = fieldName;
                AssetValue = assetValue;
                SmbiosValue = smbiosValue;
                Valid = valid;
            }
        } // end structure AssetFieldValidationResult

        /// <summary>
        /// The following method takes the BIOS information corresponding asset and SMBIOS data and validates if they are
        /// the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        /// </summary>
        /// <param name="assetBiosInfo">BIOS object of type BIOSInfo class, contains BIOS information from the assets</param>
        /// <param name="smbiosBiosInfo">BIOS data, of type SMBIOS_BIOS_INFORMATION class, from the SMBIOS</param>
        /// <param name="badFieldCount">This specifies the number of asset fields that do not match the SMBIOS data. Only bad/incorrect field counts are stored in this variable.</param>
        /// <returns>The return structure contains a list of 21 asset fields that the method validates.</returns>
        public static AssetFieldValidationResult[] AssetValidation(
            this BIOSInfo assetBiosInfo, BiosTables.SMBIOS_BIOS_INFORMATION smbiosBiosInfo, out int badFieldCount
            )
        {
            // Both inputs are required. An ArgumentNullException is thrown before badFieldCount is
            // assigned, so callers get no count when this happens.
            if (assetBiosInfo == null)
            {
                throw new ArgumentNullException("assetBiosInfo");
            }
            if (smbiosBiosInfo == null)
            {
                throw new ArgumentNullException("smbiosBiosInfo");
            }

            AssetFieldValidationResult bf;
            var results = new List<AssetFieldValidationResult>();

            // reset the bad field count
            badFieldCount = 0;

            // SMBIOS string fields store a 1-based index into the text strings that follow the
            // formatted part of the structure, so the strings are collected once and then looked
            // up by that index.
            String[] textStrings = BiosTables.GetSmbiosTableTextStrings(smbiosBiosInfo, smbiosBiosInfo._tableData.Header.Length);

            /* Manufacturer (string) */
            bf = new AssetFieldValidationResult
            {
                FieldName = "Vendor",
                AssetValue = "\"" + assetBiosInfo.Vendor + "\"",
                SmbiosValue = "\"" + GetSmbiosTableTextString(textStrings, smbiosBiosInfo._tableData.Vendor) + "\"",
            };
            // BIOS vendor and version are not trimmed, so a difference in leading or trailing
            // spaces counts as a mismatch here. The quotes make an empty value show up as "" in
            // the results.
            bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
            badFieldCount += (bf.Valid) ? (0) : (1);
            results.Add(bf);

            /* Version (string) */
            bf = new AssetFieldValidationResult
            {
                FieldName = "Version",
                AssetValue = "\"" + assetBiosInfo.Version + "\"",
                SmbiosValue = "\"" + GetSmbiosTableTextString(textStrings, smbiosBiosInfo._tableData.BIOSVersion) + "\""
            };
            bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
            badFieldCount += (bf.Valid) ? (0) : (1);
            results.Add(bf);

            /* Release Date (string) */
            String[] dateFormats = { "MM/dd/yyyy", "MM-dd-yyyy", "M-dd-yyyy", "MM-d-yyyy", "M-d-yyyy", "M/dd/yyyy", "MM/d/yyyy", "M/d/yyyy" };
            // The asset date is parsed with DateTime.Parse under the current culture and then
            // rewritten as MM/dd/yyyy with the invariant culture. This lets it go through the same
            // exact-format parse as the SMBIOS string. An asset date that DateTime.Parse rejects
            // throws here, before any comparison is made.
            bf = new AssetFieldValidationResult
            {
                FieldName = "Release Date",
                AssetValue = DateTime.Parse(assetBiosInfo.ReleaseDate).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                SmbiosValue = GetSmbiosTableTextString(textStrings, smbiosBiosInfo._tableData.BIOSReleaseDate)
            };
            DateTime date1, date2;
            // Dates are compared as DateTime values rather than as strings, so "1/5/2020" and
            // "01/05/2020" count as a match. Only month-first layouts with '/' or '-' are
            // accepted.
            bool dateGood = DateTime.TryParseExact(bf.AssetValue, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date1);
            bool dateGood2 = DateTime.TryParseExact(bf.SmbiosValue, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date2);
            // If either date fails to parse, the whole BIOS validation throws. In that case no
            // partial result list is returned.
            if (!dateGood || !dateGood2)
            {
                throw new Exception("Unable to parse BIOS release date");
            }
            // Quotes are added only after parsing, because a quoted string would not match any of
            // the accepted date formats.
            bf.AssetValue = "\"" + bf.AssetValue + "\"";
            bf.SmbiosValue = "\"" + bf.SmbiosValue + "\"";
            bf.Valid = (date1.CompareTo(date2) == 0);
            badFieldCount += (bf.Valid) ? 0 : 1;
            results.Add(bf);

            /* Now the 18 BIOS Characteristics. The names of all 18 fields in BIOSInfo and SMBIOS_BIOS_INFORMATION classes are identical,
             * and so we can treat them the same way and iterate over them */
            String[] bits =
            {
                   "BIOS_characteristics_not_supported", "ISA", "MCA", "EISA", "PCI", "PCMCIA", "PnP", "APM", "BIOS_upgradeable",
                   "BIOS_shadowing_allowed", "VL_VESA", "ESCD", "CD_Boot", "Selectable_boot", "BIOS_ROM_socketed", "Boot_from_PC_card",
                   "EDD_spec", "NEC_PC_98"
            };
            // Each name must be a readable property on both BIOSInfo and SMBIOS_BIOS_INFORMATION.
            // GetProperty returns null for a missing name, and the GetValue call below would then
            // throw. Adding or renaming an entry therefore means changing both types.
            foreach (String fieldName in bits)
            {
                bf = new AssetFieldValidationResult();
                PropertyInfo pi_bios = typeof(BIOSInfo).GetProperty(fieldName);
                PropertyInfo pi_smbios = typeof(BiosTables.SMBIOS_BIOS_INFORMATION).GetProperty(fieldName);

                /* the 6th iteration should set FieldName to "PC_Card(PCMCIA)" */
                bf.FieldName = fieldName;
                // Only the displayed field name changes here; the PCMCIA property is still the one
                // that is read.
                if (fieldName == "PCMCIA")
                {
                    bf.FieldName = "PC_Card(PCMCIA)";
                }

                /* ASSET_BIOSInfo_BIOSCarasteristics and SMBIOS_BIOS_INFORMATION_BIOSCharacteristics
                 * fields are UInt64 type and the own different fields defined as bit fields. Get those bit field fields
                 * from both classes and then compare */
                bf.AssetValue = String.Format("{0:X2}", pi_bios.GetValue(assetBiosInfo, null));
                // Both values go through the same X2 format string, so they compare equal exactly
                // when the two properties give the same formatted text.
                bf.SmbiosValue = String.Format("{0:X2}", pi_smbios.GetValue(smbiosBiosInfo, null));
                bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
                badFieldCount += (bf.Valid) ? 0 : 1;
                results.Add(bf);
            }

            return results.ToArray();
        }

        /// <summary>
        /// The following method takes the System information corresponding asset and SMBIOS data and validates if they are
        /// the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        /// </summary>
        /// <param name="assetComputerSystem">System object of type ComputerSystem class, contains System information from the assets</param>
        /// <param name="smbiosComputerSystem">System data, of type SMBIOS_SYSTEM_INFORMATION class, from the SMBIOS</param>
        /// <param name="badFieldCount">This specifies the number of asset fields that do not match the SMBIOS data. Only bad/incorrect field counts are stored in this variable.</param>
        /// <returns>The return structure contains a list of 5 asset fields which the method verifies.</returns>
        public static AssetFieldValidationResult[] AssetValidation(
            this ComputerSystem assetComputerSystem, BiosTables.SMBIOS_SYSTEM_INFORMATION smbiosComputerSystem, out int badFieldCount
            )
        {
            // Both inputs are required, and each is checked before any field is read.
            if (assetComputerSystem == null)
            {
                throw new ArgumentNullException("assetComputerSystem");
            }
            if (smbiosComputerSystem == null)
            {
                throw new ArgumentNullException("smbiosComputerSystem");
            }

            AssetFieldValidationResult bf;
            var results = new List<AssetFieldValidationResult>();

            // reset the bad field count
            badFieldCount = 0;

            // Every text field in this method is trimmed on both sides before it is quoted, so
            // padding that differs only in whitespace still matches.
            String[] textStrings = BiosTables.GetSmbiosTableTextStrings(smbiosComputerSystem, smbiosComputerSystem._tableData.Header.Length);

            /* Create array of parameters to validate */
            string[,] parametersToValidate =
            {
                {"Manufacturer", "\"" + assetComputerSystem.Manufacturer.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                    smbiosComputerSystem._tableData.Manufacturer).Trim() + "\""},
                {"Product", "\"" + assetComputerSystem.Product.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                    smbiosComputerSystem._tableData.ProductName).Trim() + "\""},
                {"Version", "\"" + assetComputerSystem.Version.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                    smbiosComputerSystem._tableData.Version).Trim() + "\""},
                {"Serial Number", "\"" + assetComputerSystem.SerialNumber.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                    smbiosComputerSystem._tableData.SerialNumber).Trim() + "\""},
                {"UUID", null, null }
            };
            // The UUID row is filled in after the array is built. Each side renders its own UUID
            // to text, with UUIDToString doing this for the SMBIOS side, and the two strings are
            // compared ordinally. Different byte-order or letter-case rendering would count as a
            // mismatch.
            parametersToValidate[4, 1] = "\"" + assetComputerSystem.UUID.ToString().Trim() + "\"";
            parametersToValidate[4, 2] = "\"" + BiosTables.SMBIOS_SYSTEM_INFORMATION.UUIDToString(smbiosComputerSystem._tableData.UUID).Trim() + "\"";

            // Each row is {field name, asset value, SMBIOS value}. The loop relies on that
            // three-column layout.
            for (int i = 0; i < parametersToValidate.GetLength(0); i++)
            {
                bf = new AssetFieldValidationResult
                {
                    FieldName = parametersToValidate[i, 0],
                    AssetValue = parametersToValidate[i, 1],
                    SmbiosValue = parametersToValidate[i, 2]
                };
                bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
                badFieldCount += (bf.Valid) ? (0) : (1);
                results.Add(bf);
            }
            return results.ToArray();
        }

        /// <summary>
        /// The following method takes the Base Board information corresponding asset and SMBIOS data and validates if they are
        /// the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        /// </summary>
        /// <param name="assetBaseBoard">Base board object of type BaseBoard class, contains base board information from the assets</param>
        /// <param name="smbiosBaseBoard">System data, of type SMBIOS_BASE_BOARD_INFORMATION class, from the SMBIOS</param>
        /// <param name="badFieldCount">This specifies the number of asset fields that do not match the SMBIOS data. Only bad/incorrect field counts are stored in this variable.</param>
        /// <returns>The return structure contains a list of 6 asset fields which the method verifies.</returns>
        public static AssetFieldValidationResult[] AssetValidation(this BaseBoard assetBaseBoard,
                                      BiosTables.SMBIOS_BASE_BOARD_INFORMATION smbiosBaseBoard, out int badFieldCount)
        {
            // The base board comparison differs from the others in two ways: the Asset Tag
            // placeholder is replaced, and the comparison ignores case.
            AssetFieldValidationResult bf;
            var results = new List<AssetFieldValidationResult>();

            if (assetBaseBoard == null)
            {
                throw new ArgumentNullException("assetBaseBoard");
            }
            if (smbiosBaseBoard == null)
            {
                throw new ArgumentNullException("smbiosBaseBoard");
            }

            // reset the bad field count
            badFieldCount = 0;

            // The Replaceable row reads a one-bit field at bit 3 of FeatureFlags and turns it into
            // a bool before formatting. The asset side is formatted with the same format string,
            // so both sides come out in the same textual form.
            String[] textStrings = BiosTables.GetSmbiosTableTextStrings(smbiosBaseBoard, smbiosBaseBoard._tableData.Header.Length);

            /* Create array of parameters to validate */
            string[,] parametersToValidate =
                {
                    {"Manufacturer", "\"" + assetBaseBoard.Manufacturer.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                                                    smbiosBaseBoard._tableData.Manufacturer).Trim() + "\""},
                    {"Product", "\"" + assetBaseBoard.Product.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                                                    smbiosBaseBoard._tableData.Product).Trim() + "\""},
                    {"Version", "\"" + assetBaseBoard.Version.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                                                    smbiosBaseBoard._tableData.Version).Trim() + "\""},
                    {"Serial Number", "\"" + assetBaseBoard.SerialNumber.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                                                    smbiosBaseBoard._tableData.SerialNumber).Trim() + "\""},
                    {"Asset Tag", "\"" + assetBaseBoard.AssetTag.Trim() + "\"", "\"" + GetSmbiosTableTextString(textStrings,
                                                    smbiosBaseBoard._tableData.AssetTag).Trim() + "\""},
                    {"Replaceable", string.Format("{0:X2}", assetBaseBoard.Replaceable).Trim(), string.Format("{0:X2}",
                                (byte)Utility.GetBitField(smbiosBaseBoard._tableData.FeatureFlags, 3, 1, 8) == 1).Trim()}
                };

            // Rows are compared in the order listed, and the results keep that order.
            for (int i = 0; i < parametersToValidate.GetLength(0); i++)
            {
                bf = new AssetFieldValidationResult
                {
                    FieldName = parametersToValidate[i, 0],
                    AssetValue = parametersToValidate[i, 1],
                    SmbiosValue = parametersToValidate[i, 2]
                };

                // For Managed Platform Carrier
                if (bf.FieldName == "Asset Tag" && bf.AssetValue.Contains("CIM_Card"))
                {
                    // An asset tag holding the CIM_Card placeholder text is treated as empty. It
                    // then matches an SMBIOS string index of 0, which GetSmbiosTableTextString
                    // turns into "".
                    bf.AssetValue = "\"\"";
                }

                // Ignore case of the smbios values since various smbios strings are not stored with consistent casing
                bf.Valid = (bf.AssetValue.Equals(bf.SmbiosValue, StringComparison.InvariantCultureIgnoreCase));
                badFieldCount += (bf.Valid) ? (0) : (1);
                results.Add(bf);
            }
            return results.ToArray();
        }

        /// <summary>
        /// The following method takes the Processor information corresponding asset and SMBIOS data and validates if they are
        /// the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        /// </summary>
        /// <param name="assetProcessor">Processor object of type Processor class, contains processor information from the assets</param>
        /// <param name="smbiosProcessor">System data, of type SMBIOS_PROCESSOR_INFORMATION class, from the SMBIOS</param>
        /// <param name="badFieldCount">This specifies the number of asset fields that do not match the SMBIOS data. Only bad/incorrect field counts are stored in this variable.</param>
        /// <returns>The return structure contains a list of 9 asset fields which the method verifies.</returns>
        public static AssetFieldValidationResult[] AssetValidation(this Processor assetProcessor,
                                                           BiosTables.SMBIOS_PROCESSOR_INFORMATION smbiosProcessor, out int badFieldCount)
        {
            // Processor rows are built one cell at a time because several of them need conversions
            // first: the stepping nibble, status bits, enum names and the family special case.
            AssetFieldValidationResult bf;

            if (assetProcessor == null)
            {
                throw new ArgumentNullException("assetProcessor");
            }
            if (smbiosProcessor == null)
            {
                throw new ArgumentNullException("smbiosProcessor");
            }

            var results = new List<AssetFieldValidationResult>();

            // reset the bad field count
            badFieldCount = 0;

            String[] textStrings = BiosTables.GetSmbiosTableTextStrings(smbiosProcessor, smbiosProcessor._tableData.Header.Length);

            /* Specific to processor upgrade as asset code is using smbios code enum value */
            byte processorUpgrade = smbiosProcessor._tableData.ProcessorUpgrade;
            String PFamily;
            // The SMBIOS family byte is converted to a string and checked against 45, 46 and 47.
            // When it holds one of these and the asset reports ProcessorFamily.Other, the asset
            // side uses the raw number instead. Enum.ToString on an undefined value gives its
            // number, so the SMBIOS side below prints "47" and the two sides match.
            if (smbiosProcessor._tableData.ProcessorFamily.ToString() == "47"
                && assetProcessor.Family == ProcessorFamily.Other)
            {
                PFamily = "47";
            }
            else if (smbiosProcessor._tableData.ProcessorFamily.ToString() == "46"
                && assetProcessor.Family == ProcessorFamily.Other)
            {
                PFamily = "46";
            }
            else if (smbiosProcessor._tableData.ProcessorFamily.ToString() == "45"
                && assetProcessor.Family == ProcessorFamily.Other)
            {
                PFamily = "45";
            }
            else
                PFamily = assetProcessor.Family.ToString();

            /* Variable to hold processor stepping info */
            String _stepping = assetProcessor.Stepping;

            /* Create array of parameters to validate */
            int steppingValue = 0;
            // If the stepping text is not a decimal integer, TryParse leaves steppingValue at 0 and the
            // asset side shows 0x00.
            int.TryParse(_stepping, out steppingValue);
            string[,] parametersToValidate = new String[9, 3];
            parametersToValidate[0, 0] = "Stepping";
            parametersToValidate[0, 1] = string.Format("0x{0:X2}", steppingValue);
            // Stepping is the low nibble of ProcessorID. For example, a ProcessorID ending in 0xA7
            // gives 0x07, which matches an asset stepping of "7".
            parametersToValidate[0, 2] = string.Format("0x{0:X2}", smbiosProcessor._tableData.ProcessorID & 0x0F);

            parametersToValidate[1, 0] = "Max Socket Speed";
            // D4 pads both speeds to at least four digits, so 800 becomes "0800MHz" on both sides.
            // Values of 10000 or more print in full.
            parametersToValidate[1, 1] = string.Format("{0:D4}MHz", assetProcessor.MaxClockSpeed);
            parametersToValidate[1, 2] = string.Format("{0:D4}MHz", smbiosProcessor._tableData.MaxSpeed);

            parametersToValidate[2, 0] = "Status";
            parametersToValidate[2, 1] = assetProcessor.Status.ToString();
            // Only the low three bits of the SMBIOS Status byte are cast to ProcessorStatus. The
            // higher bits play no part in this comparison.
            parametersToValidate[2, 2] = ((ProcessorStatus)(smbiosProcessor._tableData.Status & 0x07)).ToString();

            parametersToValidate[3, 0] = "Type";
            parametersToValidate[3, 1] = assetProcessor.Role;
            // The Role strings from both objects are compared exactly as they are given.
            parametersToValidate[3, 2] = smbiosProcessor.Role;

            parametersToValidate[4, 0] = "Family";
            parametersToValidate[4, 1] = PFamily;
            parametersToValidate[4, 2] = ((ProcessorFamily)smbiosProcessor._tableData.ProcessorFamily).ToString();

            parametersToValidate[5, 0] = "Upgrade Information";
            parametersToValidate[5, 1] = assetProcessor.UpgradeInformation.ToString();
            // An upgrade byte that is not defined in ProcessorUpgrade becomes "Unknown" on the
            // SMBIOS side. An asset value of Unknown then matches any such byte.
            parametersToValidate[5, 2] = (Enum.IsDefined(typeof(Intel.Manageability.HardwareAssets.Processor.ProcessorUpgrade), (int)processorUpgrade) ? ((Intel.Manageability.HardwareAssets.Processor.ProcessorUpgrade)processorUpgrade).ToString() : "Unknown");

            parametersToValidate[6, 0] = "Socket Designation";
            // The processor text fields are not trimmed, so whitespace differences count as
            // mismatches.
            parametersToValidate[6, 1] = "\"" + assetProcessor.PhysicalPosition + "\"";
            parametersToValidate[6, 2] = "\"" + GetSmbiosTableTextString(textStrings, smbiosProcessor._tableData.SocketDesignation) + "\"";

            parametersToValidate[7, 0] = "Manufacturer";
            parametersToValidate[7, 1] = "\"" + assetProcessor.Manufacturer + "\"";
            parametersToValidate[7, 2] = "\"" + GetSmbiosTableTextString(textStrings, smbiosProcessor._tableData.ProcessorManufacturer) + "\"";

            parametersToValidate[8, 0] = "Version";
            parametersToValidate[8, 1] = "\"" + assetProcessor.Version + "\"";
            parametersToValidate[8, 2] = "\"" + GetSmbiosTableTextString(textStrings, smbiosProcessor._tableData.ProcessorVersion) + "\"";

            for (int i = 0; i < parametersToValidate.GetLength(0); i++)
            {
                bf = new AssetFieldValidationResult
                {
                    FieldName = parametersToValidate[i, 0],
                    AssetValue = parametersToValidate[i, 1],
                    SmbiosValue = parametersToValidate[i, 2]
                };
                bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
                badFieldCount += (bf.Valid) ? (0) : (1);
                results.Add(bf);
            }
            return results.ToArray();
        }

        ///<summary>
        ///The following method takes the Memory Module information corresponding asset and SMBIOS data and validates if they are
        ///the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        ///</summary>
        public static AssetFieldValidationResult[] AssetValidation(this MemoryModule assetMemoryDevice,
                                                               BiosTables.SMBIOS_MEMORY_DEVICE smbiosMemoryDevice, out int badFieldCount)
        {
            // Memory rows trim both sides, and the asset tag is cut down first so that it can be
            // compared with the bare SMBIOS tag.
            AssetFieldValidationResult bf;

            if (assetMemoryDevice == null)
            {
                throw new ArgumentNullException("assetMemoryDevice");
            }
            if (smbiosMemoryDevice == null)
            {
                throw new ArgumentNullException("smbiosMemoryDevice");
            }

            var results = new List<AssetFieldValidationResult>();

            // reset the bad field count
            badFieldCount = 0;

            // Everything from "(#" onward is dropped from the asset tag, along with the spaces
            // before it. For example, "Tag1 (#2)" becomes "Tag1". A tag without "(#" is kept
            // whole.
            int assetAssetTagIndex = assetMemoryDevice.AssetTag.IndexOf("(#");
            assetAssetTagIndex = (assetAssetTagIndex == -1) ? (assetMemoryDevice.AssetTag.Length) : (assetAssetTagIndex);
            string assetAssetTag = assetMemoryDevice.AssetTag.Substring(0, assetAssetTagIndex).TrimEnd();
            /* Create array of parameters to validate */
            string[,] parametersToValidate =
            {
                {"Size", string.Format("{0}MB", assetMemoryDevice.Capacity / (1024 * 1024)).Trim(),
                            string.Format("{0}MB", smbiosMemoryDevice._tableData.Size).Trim()},
                {"Form Factor", assetMemoryDevice.FormFactor.ToString().Trim(),
                            ((FormFactorEnum)smbiosMemoryDevice._tableData.FormFactor).ToString().Trim()},
                {"Type", assetMemoryDevice.Type.ToString().Trim(),
                            ((MemoryType)smbiosMemoryDevice._tableData.MemoryType).ToString().Trim()},
                {"Manufacturer", "\"" + assetMemoryDevice.Manufacturer.Trim() + "\"",
                            "\"" + smbiosMemoryDevice.GetManufacturer().Trim() + "\""},
                {"Serial Number", "\"" + assetMemoryDevice.SerialNumber.Trim() + "\"",
                            "\"" + smbiosMemoryDevice.GetSerialNumber().Trim() + "\""},
                {"Asset Tag", "\"" + assetAssetTag.Trim() + "\"",
                            "\"" + smbiosMemoryDevice.GetAssetTag().Trim() + "\""}
            };

            for (int i = 0; i < parametersToValidate.GetLength(0); i++)
            {
                bf = new AssetFieldValidationResult
                {
                    FieldName = parametersToValidate[i, 0],
                    AssetValue = parametersToValidate[i, 1],
                    SmbiosValue = parametersToValidate[i, 2]
                };

                // For Managed Platform Carrier
                if (bf.FieldName == "Asset Tag" && bf.AssetValue.Contains("CIM_PhysicalMemory Tag"))
                {
                    // An asset tag holding the CIM_PhysicalMemory Tag placeholder text is treated
                    // as empty, so it matches an SMBIOS tag given as "".
                    bf.AssetValue = "\"\"";
                }

                bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
                badFieldCount += (bf.Valid) ? (0) : (1);
                results.Add(bf);
            }
            return results.ToArray();
        }

        ///<summary>
        ///The following method takes the Portable Battery information corresponding asset and SMBIOS data and validates if they are
        ///the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        ///</summary>
        public static AssetFieldValidationResult[] AssetValidation(this PortableBattery assetPortableBattery,
                                                               BiosTables.SMBIOS_PORTABLE_BATTERY smbiosPortableBattery, out int badFieldCount)
        {
            // Battery rows mix hex-formatted numbers, which are not quoted, with quoted strings.
            // The SBDS date is decoded into a date string first.
            AssetFieldValidationResult bf;

            if (assetPortableBattery == null)
            {
                throw new ArgumentNullException("assetPortableBattery");
            }
            if (smbiosPortableBattery == null)
            {
                throw new ArgumentNullException("smbiosPortableBattery");
            }

            var results = new List<AssetFieldValidationResult>();

            // reset the bad field count
            badFieldCount = 0;

            String[] textStrings = BiosTables.GetSmbiosTableTextStrings(smbiosPortableBattery, smbiosPortableBattery._tableData.Header.Length);

            /* To convert the SBDS Manufacture Date into a date we need to parse out the different bits.
             * Note that this only operations on the decimal value since the validation for this is that the decimal values match
             * and we want to make sure the Date we display is fairly accurate as well.
             *
             * The end result is a date string in the format d/M/yyyy which can then be trivially displayed.
             */
            UInt16 SBDSManDate = smbiosPortableBattery._tableData.SBDSManufactureDate;
            // The SBDS date packs the year minus 1980 into bits 9-15, the month into bits 5-8 and
            // the day into bits 0-4. For example, 0x4A21 gives year 37 + 1980 = 2017, month 1 and
            // day 1, which prints as "1/1/2017".
            int year = (int)Utility.GetBitField(SBDSManDate, 9, 7, 16) + 1980;
            int month = (int)Utility.GetBitField(SBDSManDate, 5, 4, 16);
            int day = (int)Utility.GetBitField(SBDSManDate, 0, 5, 16);
            // When the month or the day is zero, the date is treated as unset and becomes "". Any
            // other out-of-range value, such as month 13 or day 31 in a 30-day month, makes the
            // DateTime constructor throw. The "/" in the format is replaced by the current
            // culture's date separator.
            string SBDSManDateString = (month != 0 && day != 0) ? (new DateTime(year, month, day).ToString("d/M/yyyy")) : ("");
            /* Create array of parameters to validate */
            string[,] parametersToValidate =
            {
                {"OEM Specific", string.Format("0x{0:X8}", assetPortableBattery.OEMSpecific),
                            string.Format("0x{0:X8}", smbiosPortableBattery._tableData.OEMSpecific)},
                {"SBDS Manufacture Date", assetPortableBattery.SBDSManufactureDate, SBDSManDateString},
                {"Design Capacity (multiplied by the Design Capacity Multiplier)",
                            string.Format("0x{0:X4}", assetPortableBattery.DesignCapacity),
                            string.Format("0x{0:X4}", smbiosPortableBattery._tableData.DesignCapacity * smbiosPortableBattery._tableData.DesignCapacityMultiplier)},
                {"Design Voltage", string.Format("0x{0:X4}", assetPortableBattery.DesignVoltage),
                            string.Format("0x{0:X4}", smbiosPortableBattery._tableData.DesignVoltage)},
                {"SBDS Serial Number", string.Format("0x{0:X4}", assetPortableBattery.SBDSSerialNumber),
                            string.Format("0x{0:X4}", smbiosPortableBattery._tableData.SBDSSerialNumber)},
                {"Design Capacity Multiplier", string.Format("0x{0:X2}", assetPortableBattery.DesignCapacityMultiplier),
                            string.Format("0x{0:X2}", smbiosPortableBattery._tableData.DesignCapacityMultiplier)},
                {"Device Chemistry", string.Format("0x{0:X2}", assetPortableBattery.DeviceChemistryX),
                            string.Format("0x{0:X2}", smbiosPortableBattery._tableData.DeviceChemistry)},
                {"Max Error In Battery Data", string.Format("0x{0:X2}", assetPortableBattery.MaximumErrorInBatteryData),
                            string.Format("0x{0:X2}", smbiosPortableBattery._tableData.MaximumErrorInBatteryData)},
                {"Serial Number", "\"" + assetPortableBattery.SerialNumber + "\"",
                            "\"" + GetSmbiosTableTextString(textStrings, smbiosPortableBattery._tableData.SerialNumber) + "\""},
                {"SBDS Version Number", "\"" + assetPortableBattery.SBDSVersionNumber + "\"",
                            "\"" + GetSmbiosTableTextString(textStrings, smbiosPortableBattery._tableData.SBDSVersionNumber) + "\""},
                {"Location", "\"" + assetPortableBattery.Location + "\"",
                            "\"" + GetSmbiosTableTextString(textStrings, smbiosPortableBattery._tableData.Location) + "\""},
                {"Manufacturer", "\"" + assetPortableBattery.Manufacturer + "\"",
                            "\"" + GetSmbiosTableTextString(textStrings, smbiosPortableBattery._tableData.Manufacturer) + "\""},
                {"Manufacture Date", "\"" + assetPortableBattery.ManufactureDate + "\"",
                            "\"" + GetSmbiosTableTextString(textStrings, smbiosPortableBattery._tableData.ManufactureDate) + "\""},
                {"Device Name", "\"" + assetPortableBattery.DeviceName + "\"",
                            "\"" + GetSmbiosTableTextString(textStrings, smbiosPortableBattery._tableData.DeviceName) + "\""},
                {"SBDS Device Chemistry", "\"" + assetPortableBattery.SBDSDeviceChemistry + "\"",
                            "\"" + GetSmbiosTableTextString(textStrings, smbiosPortableBattery._tableData.SBDSDeviceChemistry) + "\""}
            };

            for (int i = 0; i < parametersToValidate.GetLength(0); i++)
            {
                bf = new AssetFieldValidationResult
                {
                    FieldName = parametersToValidate[i, 0],
                    AssetValue = parametersToValidate[i, 1],
                    SmbiosValue = parametersToValidate[i, 2]
                };

                bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
                badFieldCount += (bf.Valid) ? (0) : (1);
                results.Add(bf);
            }

            return results.ToArray();
        }

        ///<summary>
        ///The following method takes the AmtInformation corresponding asset and SMBIOS data and validates if they are
        ///the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        ///</summary>
        public static AssetFieldValidationResult[] AssetValidation(this AmtInformation assetAmt, BiosTables.SMBIOS_INTEL_AMT smbiosAmt,
                                                   out int badFieldCount)
        {
            // AMT rows compare the text of bool values ("True" or "False") and two-digit hex
            // bytes.
            AssetFieldValidationResult bf;

            if (assetAmt == null)
            {
                throw new ArgumentNullException("assetAmt");
            }
            if (smbiosAmt == null)
            {
                throw new ArgumentNullException("smbiosAmt");
            }

            var results = new List<AssetFieldValidationResult>();

            // reset the bad field count
            badFieldCount = 0;

            String[] textStrings = BiosTables.GetSmbiosTableTextStrings(smbiosAmt, smbiosAmt._tableData.Header.Length);

            // OEMCapabilities2 is kept as a whole byte. It is only named through BIOS_ScreenEnum,
            // and an undefined value prints as "Unknown".
            byte Oem_Capabilities2 = smbiosAmt._tableData.OEMCapabilities2;

            /* Create array of parameters to validate */
            string[,] parametersToValidate =
            {
                { "AMT Supported", string.Format("{0}", assetAmt.AmtSupported),
                               string.Format("{0}", (smbiosAmt._tableData.AmtSupported == 1))},

                {"AMT Enabled", string.Format("{0}", assetAmt.AmtEnabled),
                                string.Format("{0}", (smbiosAmt._tableData.AmtEnabled == 1))},

                {"IDER Enabled", string.Format("{0}", assetAmt.IDEREnabled),
                                string.Format("{0}", (smbiosAmt._tableData.IDEREnabled == 1))},

                {"SOL Enabled", string.Format("{0}", assetAmt.SOLEnabled),
                                string.Format("{0}", (smbiosAmt._tableData.SOLEnabled == 1))},

                {"Network Enabled", string.Format("{0}", assetAmt.NetworkEnabled),
                                string.Format("{0}", (smbiosAmt._tableData.NetworkEnabled == 1))},

                {"Extended Data", string.Format("0x{0:X2}", assetAmt.ExtendedData),
                                string.Format("0x{0:X2}", smbiosAmt._tableData.ExtendedData)},

                {"OEM Capabilities: IDER Available", assetAmt.IDE_Redirection_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x01) != 0).ToString()},

                {"OEM Capabilities: SOL Available", assetAmt.SOL_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x02) !=0 ).ToString()},

                {"OEM Capabilities: BIOS Refresh Available", assetAmt.BIOS_Reflash_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x04) != 0).ToString()},

                {"OEM Capabilities: BIOS Boot into Setup Screen Available", assetAmt.BIOS_Boot_Into_Setup_Screen_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x08) != 0).ToString()},

                {"OEM Capabilities: BIOS Pause before booting Available", assetAmt.BIOS_Pause_Before_Booting_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x10) != 0).ToString()},

                {"OEM Capabilities: BIOS Boot from Floppy Available", assetAmt.BIOS_Boot_From_Floppy_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x20) == 0).ToString()},

                {"OEM Capabilities: BIOS Boot from CD Available", assetAmt.BIOS_Boot_From_CD_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x40) == 0).ToString()},

                {"OEM Capabilities: KVM Available", assetAmt.KVM_available.ToString(),
                                ((smbiosAmt._tableData.OEMCapabilities1 & 0x80) != 0).ToString()},

                {"OEM Capabilities: Terminal Emulation", assetAmt.BIOS_Screen.ToString(),
                            (Enum.IsDefined(typeof(AmtInformation.BIOS_ScreenEnum), (int)Oem_Capabilities2)
                                ? ((AmtInformation.BIOS_ScreenEnum)Oem_Capabilities2).ToString() : "Unknown")},

                {"OEM Capabilities 3", string.Format("0x{0:X2}", assetAmt.OEMCapabities3),
                                string.Format("0x{0:X2}", smbiosAmt._tableData.OEMCapabilities3)},

                {"OEM Capabilities 4", string.Format("0x{0:X2}", assetAmt.OEMCapabities4),
                                string.Format("0x{0:X2}", smbiosAmt._tableData.OEMCapabilities4)},

                {"KVM Enabled", assetAmt.KVMEnabled.ToString(),
                                (smbiosAmt._tableData.KVMEnabled != 0).ToString()}
            };

            for (int i = 0; i < parametersToValidate.GetLength(0); i++)
            {
                bf = new AssetFieldValidationResult
                {
                    FieldName = parametersToValidate[i, 0],
                    AssetValue = parametersToValidate[i, 1],
                    SmbiosValue = parametersToValidate[i, 2]
                };
                bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
                badFieldCount += (bf.Valid) ? (0) : (1);
                results.Add(bf);
            }

            return results.ToArray();
        }

        ///<summary>
        ///The following method takes the VproVerificationTable corresponding asset and SMBIOS data and validates if they are
        ///the same or not. If they are different, the relevant fields are populated with the incorrect/mismatch values.
        ///</summary>
        public static AssetFieldValidationResult[] AssetValidation(this VproVerificationTable assetVPro,
                                                           BiosTables.SMBIOS_INTEL_VPRO smbiosVPro, out int badFieldCount)
        {
            // vPro rows rebuild version numbers and PCI addresses from packed SMBIOS fields, so
            // that they take the same text form as the asset objects.
            AssetFieldValidationResult bf;

            if (assetVPro == null)
            {
                throw new ArgumentNullException("assetVPro");
            }
            if (smbiosVPro == null)
            {
                throw new ArgumentNullException("smbiosVPro");
            }

            var results = new List<AssetFieldValidationResult>();

            // reset the bad field count
            badFieldCount = 0;

            /* Create array of parameters to validate */
            string[,] parametersToValidate =
           {
                {"CPU Capability: VMX Enabled", assetVPro.Cpu.VMX_enabled.ToString(),
                            ((smbiosVPro._tableData.CPUCapabilities & 0x01) != 0).ToString()},
                {"CPU Capability: SMX Enabled", assetVPro.Cpu.SMX_enabled.ToString(),
                            ((smbiosVPro._tableData.CPUCapabilities & 0x02) != 0).ToString()},
                {"CPU Capability: LT TXT Available", assetVPro.Cpu.LT_TXT_available.ToString(),
                            ((smbiosVPro._tableData.CPUCapabilities & 0x04) != 0).ToString()},
                {"CPU Capability: LT TXT Enabled", assetVPro.Cpu.LT_TXT_enabled.ToString(),
                            ((smbiosVPro._tableData.CPUCapabilities & 0x08) != 0).ToString()},
                {"CPU Capability: VTx Available", assetVPro.Cpu.VTx_available.ToString(),
                            ((smbiosVPro._tableData.CPUCapabilities & 0x10) != 0).ToString()},
                {"CPU Capability: VTx Enabled", assetVPro.Cpu.VTx_enabled.ToString(),
                            ((smbiosVPro._tableData.CPUCapabilities & 0x20) != 0).ToString()},
                {"Intel® MEBX Version", new Version((int)assetVPro.MebxVersion.MajorVersion, (int)assetVPro.MebxVersion.MinorVersion,
                                                (int)assetVPro.MebxVersion.Hotfix, (int)assetVPro.MebxVersion.Build).ToString(),
                            new Version((int)Utility.GetBitField(smbiosVPro._tableData.MEBXVersion, 0, 16, 64), (int)Utility.GetBitField(smbiosVPro._tableData.MEBXVersion, 16, 16, 64),
                                                (int)Utility.GetBitField(smbiosVPro._tableData.MEBXVersion, 32, 16, 64), (int)Utility.GetBitField(smbiosVPro._tableData.MEBXVersion, 48, 16, 64)).ToString()},
                {"PCH Capability", string.Format("{0:X4}:{1:X4}:{2:X4}:{3:X4}", assetVPro.Chipset.PCI_Device_Function_Number,
                                                assetVPro.Chipset.PCI_Device_Device_Number, assetVPro.Chipset.PCI_Device_Bus_Number,
                                                assetVPro.Chipset.PCI_Device_ID_Number),
                            string.Format("{0:X4}:{1:X4}:{2:X4}:{3:X4}", Utility.GetBitField(smbiosVPro._tableData.PCHCapabilities, 0, 3, 64), Utility.GetBitField(smbiosVPro._tableData.PCHCapabilities, 3, 5, 64),
                                                            Utility.GetBitField(smbiosVPro._tableData.PCHCapabilities, 8, 8, 64), Utility.GetBitField(smbiosVPro._tableData.PCHCapabilities, 16, 16, 64))},
                {"ME Platform Capabilities: ME Enabled", assetVPro.Me.MeEnabled.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x0001) != 0).ToString()},
                {"ME Platform Capabilities: AMT Supported", assetVPro.Me.AMT_FW_supported.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x0008) != 0).ToString()},
                {"ME Platform Capabilities: Std Manageability Supported", assetVPro.Me.Standard_Manageability_supported.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x0010) != 0).ToString()},
                {"ME Platform Capabilities: Small Business Advantage Supported", assetVPro.Me.Small_Buisness_supported.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x0020) != 0).ToString()},
                {"ME Platform Capabilities: Manageability Upgrade Supported", assetVPro.Me.Manageability_Upgrade_supported.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x0040) != 0).ToString()},
                {"ME Platform Capabilities: AT Supported", assetVPro.Me.AT_supported.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x2000) != 0).ToString()},
                {"ME Platform Capabilities: KVM Supported", assetVPro.Me.KVM_supported.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x4000) != 0).ToString()},
                {"ME Platform Capabilities: Local Wakeup Timer Supported", assetVPro.Me.Local_Wakeup_Timer_supported.ToString(),
                            ((smbiosVPro._tableData.MECapabilities[0] & 0x8000) != 0).ToString()},
                {"ME Platform Capabilities: ME FW Version",
                            new Version((int)assetVPro.Me.FWVersion.MajorVersion, (int)assetVPro.Me.FWVersion.MinorVersion,
                                                        (int)assetVPro.Me.FWVersion.Hotfix, (int)assetVPro.Me.FWVersion.Build).ToString(),
                            new Version((int)Utility.GetBitField(smbiosVPro._tableData.MECapabilities[1], 16, 16, 32), (int)Utility.GetBitField(smbiosVPro._tableData.MECapabilities[1], 0, 16, 32),
                                                        (int)Utility.GetBitField(smbiosVPro._tableData.MECapabilities[2], 16, 16, 32), (int)Utility.GetBitField(smbiosVPro._tableData.MECapabilities[2], 0, 16, 32)).ToString()},
                {"ME Platform Configuration State: AT Configured/Enrolled", assetVPro.ConfigurationState.AT.ToString(),
                            ((smbiosVPro._tableData.MeConfigurationState & 0x20) != 0).ToString()},
                {"Network Device - LAN - Wired NIC",
                            string.Format("{0:X4}:{1:X4}:{2:X4}:{3:X4}", assetVPro.NetDevs.PCI_Device_Function_Number,
                                                assetVPro.NetDevs.PCI_Device_Device_Number, assetVPro.NetDevs.PCI_Device_Bus_Number,
                                                assetVPro.NetDevs.PCI_Device_ID_Number),
                            string.Format("{0:X4}:{1:X4}:{2:X4}:{3:X4}", Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[0], 0, 3, 32), Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[0], 3, 5, 32),
                                                            Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[0], 8, 8, 32), Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[0], 16, 16, 32))},
                {"Network Device - LAN - Wireless NIC", string.Format("{0:X4}:{1:X4}:{2:X4}:{3:X4}", assetVPro.NetDevs.Wireless_PCI_Device_Function_Number,
                                                assetVPro.NetDevs.Wireless_PCI_Device_Device_Number, assetVPro.NetDevs.Wireless_PCI_Device_Bus_Number,
                                                assetVPro.NetDevs.Wireless_PCI_Device_ID_Number),
                            string.Format("{0:X4}:{1:X4}:{2:X4}:{3:X4}", Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[1], 16, 3, 32), Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[1], 19, 5, 32),
                                                            Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[1], 24, 8, 32), Utility.GetBitField(smbiosVPro._tableData.NetworkDevice[2], 0, 16, 32))},
                {"BIOS Security Capabilities: VT-d Setup Suported", assetVPro.Bios.Can_Setup_VTd.ToString(),
                            ((smbiosVPro._tableData.BIOSSecurityCapabilities & 0x02) != 0).ToString()},
                {"BIOS Security Capabilities: TXT Setup Suported", assetVPro.Bios.Can_Setup_TXT.ToString(),
                            ((smbiosVPro._tableData.BIOSSecurityCapabilities & 0x04) != 0).ToString()},
                {"BIOS Security Capabilities: VT-x Setup Suported", assetVPro.Bios.Can_Setup_VTx.ToString(),
                            ((smbiosVPro._tableData.BIOSSecurityCapabilities & 0x20) != 0).ToString()},
                {"BIOS Security Capabilities: PBA for Recovery Supported by AT", assetVPro.Bios.Supports_PBA_for_Recovery.ToString(),
                            ((smbiosVPro._tableData.BIOSSecurityCapabilities & 0x40) != 0).ToString()},
                {"BIOS Security Capabilities: WWAN Suported by AT", assetVPro.Bios.Supports_WWAN.ToString(),
                            ((smbiosVPro._tableData.BIOSSecurityCapabilities & 0x80) != 0).ToString()}
            };

            // All vPro comparisons are exact, ordinal string comparisons.
            for (int i = 0; i < parametersToValidate.GetLength(0); i++)
            {
                bf = new AssetFieldValidationResult
                {
                    FieldName = parametersToValidate[i, 0],
                    AssetValue = parametersToValidate[i, 1],
                    SmbiosValue = parametersToValidate[i, 2]
                };
                bf.Valid = (bf.AssetValue.CompareTo(bf.SmbiosValue) == 0);
                badFieldCount += (bf.Valid) ? (0) : (1);
                results.Add(bf);
            }
            return results.ToArray();
        }

        ///<summary>
        ///The following method returns text from textStrings using the given index value.
        ///If specified textStringsNumber exceeds the bounds of textStrings contents, it means we have an
        ///asset mismatch for the corresponding field since the asset string had more pt_strings than the
        ///corresponding SMBIOS structure's string. Return appropriate error in this case.
        ///</summary>
        private static String GetSmbiosTableTextString(String[] textStrings, UInt32 textStringNumber)
        {
            // Any exception raised while looking up the string, including a null textStrings, is
            // wrapped in lanmeNiaException.
            try
            {
                /* For the textString == 0, it must be procssed specially as it indicates in the SMBIOS Structure Table
                 * that the field was not specifed, for example not a part of SBDS for a Portable Battery structure.
                 * This usually means that checks on it are often dependent on other pertinent values for correctness
                 * (such as checking the whole structure is empty).
                 */
                if (textStringNumber == 0)
                {
                    // String number 0 means the field was not specified, so it maps to "". Asset
                    // values that are empty or replaced by a placeholder compare against this.
                    return "";
                }
                else if (textStringNumber > textStrings.Length)
                {
                    // An index past the end returns error text instead of throwing. The field then
                    // shows up as a mismatch, and the remaining fields are still validated.
                    return String.Format("ERROR: Unable to obtain string from the SMIBOS Structure Table's dimiStrucBuffer field. The specified String Number, {0}, out of bounds in dimiStrucBuffer.", textStringNumber);
                }
                // String numbers are 1-based, so number 1 is textStrings[0].
                return textStrings[textStringNumber - 1];
            }
            catch (Exception e)
            {
                // The exception details are appended to the status message, so the original cause
                // travels with the wrapped exception.
                StatusCode sc = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                sc.message += " Failure is due to the following:" + "\n" + e.ToString();
                throw new lanmeNiaException(sc);
            }
        }

    } // end static class HardwareAssetInterface
} // end namespace lanmeNia
