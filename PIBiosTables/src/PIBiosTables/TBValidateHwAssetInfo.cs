/*
 * Compares the hardware asset inventory read over an AMT connection with the SMBIOS tables parsed
 * from a binary dump, shows the comparison per category in a rich text window, and saves it as an
 * RTF file. Exec loads the tables into SMBiosTables and fetches the asset data, then calls
 * ValidateHWAsset, which builds the window on the main thread and passes it to
 * DisplayHardwareAssetValidation. That method runs one Display method per category. Each Display
 * method writes a header, a count row and one row per field result from
 * HardwareAssetInterface.AssetValidation, appends mismatched fields to the shared conflicts
 * buffer, and returns its error count. The counts feed a summary table, the result log and the
 * pass or fail outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Amt;
using ConfigCore;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Manageability.HardwareAssets;
using Intel.PeTS.TDK;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using lanmeNia;
using static lanmeNia.BiosTables;
using static lanmeNia.HardwareAssetInterface;

namespace PIBiosTables
{
    /// <summary>
    /// The block is registered under the name ValidateHwAssetInfo. Exec is its entry point, and
    /// Dispose releases the four fonts the block creates.
    /// </summary>
    [TestBlock(Name = "ValidateHwAssetInfo", Description = "Validating Hardware Asset Infromation")]
    internal class TBValidateHwAssetInfo : ITestBlock, IDisposable
    {
        // Confilcted Data in Asset Compared to SMBIOS
        private StringBuilder conflicts = new StringBuilder();

        // Fonts for the RichTextBox to show validation results
        Font _titleFont = new Font("Courier New", 14, FontStyle.Bold);
        Color _titleColor = Color.DarkBlue;

        Font _subTitleFont = new Font("Courier New", 12, FontStyle.Bold);
        Color _subTitleColor = Color.Blue;

        Font _headingFont = new Font("Courier New", 10, FontStyle.Bold);
        Color _headingColor = Color.Black;

        Font _normalFont = new Font("Courier New", 10, FontStyle.Regular);
        Color _normalColor = Color.Black;

        // Test Steps Title
        string testBlockTitle = "Validate Hardware Asset Information";

        // AMTT Originated HW Asset Info
        private HardwareAssetInfo _amttOriginatedHAInfo;
        /// <summary>
        /// Exec replaces the value on every run. Each Display method reads its category from this
        /// property, so Exec must have set it before the window is built.
        /// </summary>
        public HardwareAssetInfo AmttOriginatedHAInfo { get { return _amttOriginatedHAInfo; } set { _amttOriginatedHAInfo = value; } }

        // SMBios tables data
        ArrayList[] SMBiosTables;

        /// <summary>
        /// Static, so one file name is shared by every instance of this block. It is combined with
        /// the results, log and share folders to locate the dump.
        /// </summary>
        public static string SmbiosBinName { get; set; }
        /// <summary>
        /// ValidateHWAsset sets this to the results folder of the current test case before any
        /// Display method runs. DisplayComputerSystemAssetValidation depends on it to find the
        /// dump.
        /// </summary>
        public string TmsTestCaseLocalPath { get; set; }

        public string SutTestCaseShareName { get; set; }

        /// <summary>
        /// Supplies the connection settings that Exec passes to AMTInstanceFactory.CreateEX.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Provides TestLogDirectory, the folder under AppConfig.ResultsLogsLocation where both the
        /// dump and the RTF output live.
        /// </summary>
        public TestContext TestContext { get; set; }

        /// <summary>
        /// Base name only; ValidateHWAsset appends an underscore, a timestamp and .rtf, so each run
        /// writes a new file.
        /// </summary>
        public string HardwareAssetValidRtfFileName { get; set; }

        /// <summary>
        /// Executes the test block
        /// </summary>
        /// <param name="logger">Logger for TDK</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Stays false unless validation completes, so an exception from any step below ends
            // the block as failed.
            bool isSuccess = false;
            try
            {
                // Create the SMBiosReader, this has the selected smbios tables as per the given type.
                String smbiosBinFullName = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory, SutTestCaseShareName, SmbiosBinName);
                // The combined path is resolved to a full path before the dump is parsed.
                smbiosBinFullName = Helper.GetFullPath(smbiosBinFullName);
                // The parsed tables must be loaded before validation, because every Display method
                // except the computer system one reads SMBiosTables.
                SMBiosTables = GetSmbiosTables(smbiosBinFullName);

                // Get the Hardware asset Information which was collected by AMTT in the beginning of the test case execution
                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                    _amttOriginatedHAInfo = new HardwareAssetInfo(amtInstance);
                
                // ValidateHWAsset returns false when any category reports an error or when
                // building or saving the window throws. Both cases take this branch.
                if (!ValidateHWAsset(ref logger))
                {
                    isSuccess = DisplayConflicts(ref logger);
                    isSuccess = false;
                    logger.LogActionAndResult("Validate Hardware Asset Information", "There are Asset Confilcts that are shown in the form");
                }
                else
                {
                    isSuccess = true;
                    logger.LogActionAndResult("Validating HW asset Information", "Success");
                }
            }
            catch (Exception e)
            {
                // Catches failures from reading the dump, creating the AMT connection or
                // collecting the asset data. The message is logged and the block fails instead of
                // propagating the exception.
                logger.LogActionAndResult("Validate HW asset Information", "Failure" + e.Message);
                isSuccess = false;
            }

            return isSuccess;
        }
        /// <summary>
        /// Reads the SMBIOS tables from the given binary file.
        /// </summary>
        /// <returns>The SMBIOS tables grouped by type</returns>
        ArrayList[] GetSmbiosTables(string smbiosBinName)
        {
            // Reads the dump and groups its structures by type, using
            // BiosTables.SmbiosTableTypesDesc for the type descriptions.
            return Helper.GetSmbiosTables(smbiosBinName, lanmeNia.BiosTables.SmbiosTableTypesDesc, true);
        }

        private bool DisplayConflicts(ref IResultLogger logger)
        {
            return true;
        }

        /// <summary>
        /// Displays Hardware Asset Information and SMBIOS Table validation result in RichTextBox in BiosTablesUI form
        /// </summary>
        /// <returns></returns>
        private bool DisplayHardwareAssetValidation(BiosTablesUI1 ui, ref IResultLogger logger)
        {
            // Returned only if no exception occurs; on an exception the method throws instead of
            // returning false.
            bool result = false;
            try
            {
                // Everything is appended in order, so the window reads top to bottom: title, one
                // section per category, then the summary.
                ui.AppendData("Hardware Asset Information Validation Results\n", _titleFont, _titleColor);

                // The buffer is cleared so rows from an earlier run on this instance are not mixed
                // with this run's conflicts.
                conflicts.Clear();
                // The calls run in this order, and each appends its section to the window as it
                // goes. Reordering them reorders the sections on screen and in the saved RTF.
                int noOfErrorsInSmbiosBIOSInformation = DisplayBiosInfoAssetValidation(ui);
                int noOfErrorsInSmbiosComputerSystem = DisplayComputerSystemAssetValidation(ui);
                int noOfErrorsInSmbiosBaseboard = DisplayBaseBoardAssetValidation(ui);
                int noOfErrorsInSmbiosProcessor = DisplayProcessorAssetValidation(ui);
                int noOfErrorsInSmbiosMemoryModuleOptional = DisplayMemoryDeviceAssetValidation(ui);
                int noOfErrorsInSmbiosVproTable = DisplayVProAssetValidation(ui);
                int noOfErrorsInSmbiosAmtInformation = DisplayAmtAssetValidation(ui);
                //Summary
                int totalNoOfErrors = noOfErrorsInSmbiosBIOSInformation + noOfErrorsInSmbiosComputerSystem
                                                                         + noOfErrorsInSmbiosBaseboard
                                                                         + noOfErrorsInSmbiosProcessor
                                                                         + noOfErrorsInSmbiosVproTable
                                                                         + noOfErrorsInSmbiosAmtInformation;
                // The summary is written after all sections, because it needs every count. A count
                // row with 60 and 20 padding looks like "BIOS" padded to 60 characters followed by
                // the number.
                ui.AppendData("\nValidation Result Summary\n\n", _subTitleFont, _subTitleColor);
                ui.AppendData(string.Format("Total # of Error(s):"), _headingFont, _headingColor);
                ui.AppendData(string.Format(" {0}\n\n", totalNoOfErrors), _normalFont, _normalColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Hardware Asset Type", "Error Count"), _headingFont, _headingColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "BIOS", noOfErrorsInSmbiosBIOSInformation), _normalFont, _normalColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Computer System", noOfErrorsInSmbiosComputerSystem), _normalFont, _normalColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Baseboard", noOfErrorsInSmbiosBaseboard), _normalFont, _normalColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Processor", noOfErrorsInSmbiosProcessor), _normalFont, _normalColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Memory Module", noOfErrorsInSmbiosMemoryModuleOptional), _normalFont, _normalColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Intel vPro Verification Table", noOfErrorsInSmbiosVproTable), _normalFont, _normalColor);
                ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Intel AMT Information", noOfErrorsInSmbiosAmtInformation), _normalFont, _normalColor);
                // The same counts go to the result log, so they remain available without opening
                // the RTF file.
                logger.LogActionAndResult("Hardware Asset Validation Results Summary ", totalNoOfErrors.ToString());
                logger.LogActionAndResult("Total # of error(s) ", totalNoOfErrors.ToString());
                logger.LogActionAndResult("# of errors found in BIOS ", noOfErrorsInSmbiosBIOSInformation.ToString());
                logger.LogActionAndResult("# of errors found in Computer System ", noOfErrorsInSmbiosComputerSystem.ToString());
                logger.LogActionAndResult("# of errors found in Baseboard ", noOfErrorsInSmbiosBaseboard.ToString());
                logger.LogActionAndResult("# of errors found in Processor ", noOfErrorsInSmbiosProcessor.ToString());
                logger.LogActionAndResult("# of errors found in Memory Module (Optional table)", noOfErrorsInSmbiosMemoryModuleOptional.ToString());
                logger.LogActionAndResult("# of errors found in vPro Verification Table ", noOfErrorsInSmbiosVproTable.ToString());
                logger.LogActionAndResult("# of errors found in AMT Verification Table ", noOfErrorsInSmbiosAmtInformation.ToString());
                // The block passes only when the summed count is exactly zero. One mismatched
                // field anywhere in the summed categories makes it fail.
                if (0 == totalNoOfErrors) result = true; else result = false;
            }
            catch (Exception e)
            {
                result = false;
                // ValidateHWAsset catches this, logs the message and records the run as failed. An
                // exception in any section therefore stops the remaining sections and the summary.
                throw new Exception("Failed to display hardware asset validation results:\n" + e.Message);
            }
            return result;
        }
        /// <summary>
        /// Displays Computer System Validation Results
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private int DisplayComputerSystemAssetValidation(BiosTablesUI1 ui)
        {
            // Unlike the other categories, this one parses the dump again from
            // TmsTestCaseLocalPath. It therefore relies on ValidateHWAsset having set that path
            // first.
            ArrayList[] smbiosTypes = Helper.GetSmbiosTables(Path.Combine(TmsTestCaseLocalPath, SmbiosBinName), BiosTables.SmbiosTableTypesDesc, true);
            int numErrors = 0;
            // SMBIOS type 1 holds the system information structure; it is used as the index into
            // the parsed table array.
            const int smbiosType = 1;

            ui.AppendData($"\nComputer System\n", _subTitleFont, _subTitleColor);
            ui.AppendData($"\n{"",-60}{"Match",-10}{"Hardware Asset Information",-40}{$"SMBIOS Table (Type {smbiosType})", -40}\n", _headingFont, _headingColor);
            ui.AppendData($"{"# of Types Found", -60}", _headingFont, _headingColor);
            Intel.Manageability.HardwareAssets.ComputerSystem hwComputerSystemInfo = AmttOriginatedHAInfo.ComputerSystem;
            ArrayList smbiosComputerSystemArray = smbiosTypes[smbiosType];
            // The asset side has a single ComputerSystem object, so the expected count is the
            // constant 1. If SMBIOS has two type 1 entries, the row shows False, 1 and 2, and one
            // error is counted.
            ui.AppendData($"{(1 == smbiosComputerSystemArray.Count),-10}{1,-40}{smbiosComputerSystemArray.Count,-40}\n", _normalFont, _normalColor);
            numErrors += (1 == smbiosComputerSystemArray.Count) ? 0 : 1;

            ui.AppendData($"\n{"Type Entry " + (1).ToString() + " Fields:"}\n", _headingFont, _headingColor);
            // Only the first type 1 entry is compared. With no type 1 entry this indexing throws,
            // and that exception ends the whole display run.
            SMBIOS_SYSTEM_INFORMATION smbiosValue = (SMBIOS_SYSTEM_INFORMATION)smbiosComputerSystemArray[0];
            int noOfErrors;
            // AssetValidation returns one result per compared field and reports, through
            // noOfErrors, how many of them it counts as errors. That number is added below rather
            // than counting the invalid rows here.
            AssetFieldValidationResult[] results = lanmeNia.HardwareAssetInterface.AssetValidation(hwComputerSystemInfo, smbiosValue, out noOfErrors);
            for (int i = 0; i < results.Length; i++)
            {
                ui.AppendData($"{"  " + results[i].FieldName,-60}{results[i].Valid,-10}{results[i].AssetValue,-40}{results[i].SmbiosValue,-40}\n", _normalFont, _normalColor);
                if (!results[i].Valid)
                {
                    // A mismatched field goes both to the window row above and to the shared
                    // conflicts buffer.
                    conflicts.Append($"{"  " + results[i].FieldName,-60}{results[i].AssetValue,-10}{results[i].SmbiosValue,-20}\n");
                }
            }

            numErrors += noOfErrors;

            ui.AppendData($"\n{"# of Error(s):"}", _headingFont, _headingColor);
            ui.AppendData($" {numErrors}\n", _normalFont, _normalColor);
            return numErrors;
        }
        /// <summary>
        /// Displays BIos Information Validation Results
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private int DisplayBiosInfoAssetValidation(BiosTablesUI1 ui)
        {
            int numErrors = 0;
            // SMBIOS type 0 holds BIOS information. A system can report more than one entry, so
            // this category compares counts rather than expecting exactly one.
            const int smbiosType = 0;

            ui.AppendData($"\nBIOS Information\n", _subTitleFont, _subTitleColor);
            ui.AppendData($"\n{"",-60}{"Match",-10}{"Hardware Asset Information", -40}{$"SMBIOS Table (Type {smbiosType})", -40}\n", _headingFont, _headingColor);
            ui.AppendData($"{"# of Types Found", -60}", _headingFont, _headingColor);
            BIOSInfo[] hwBiosInfo = AmttOriginatedHAInfo.BIOSesInfo;
            ArrayList smbiosBIOSInfoArray = SMBiosTables[smbiosType];
            ui.AppendData($"{(hwBiosInfo.Length == smbiosBIOSInfoArray.Count),-10}{hwBiosInfo.Length,-40}{smbiosBIOSInfoArray.Count,-40}\n", _normalFont, _normalColor);
            // A count mismatch adds one error, however large the difference is.
            numErrors += (hwBiosInfo.Length == smbiosBIOSInfoArray.Count) ? 0 : 1;
            // Entries are paired by position up to the shorter list. For example, with 2 asset
            // entries and 1 SMBIOS entry, only entry 1 is compared, and the extra asset entry
            // shows up only through the count error above.
            for (int entry = 0; entry < hwBiosInfo.Length && entry < smbiosBIOSInfoArray.Count; entry++)
            {
                ui.AppendData($"\n{"Type Entry " + (entry + 1).ToString() + " Fields:"}\n", _headingFont, _headingColor);
                BIOSInfo hwValue = hwBiosInfo[entry];
                SMBIOS_BIOS_INFORMATION smbiosValue = (SMBIOS_BIOS_INFORMATION)smbiosBIOSInfoArray[entry];
                int noOfErrors;
                AssetFieldValidationResult[] results = lanmeNia.HardwareAssetInterface.AssetValidation(hwValue, smbiosValue, out noOfErrors);
                for (int i = 0; i < results.Length; i++)
                {
                    ui.AppendData($"{"  " + results[i].FieldName,-60}{results[i].Valid,-10}{results[i].AssetValue,-40}{results[i].SmbiosValue,-40}\n", _normalFont, _normalColor);
                    if (!results[i].Valid)
                    {
                        conflicts.Append($"{"  " + results[i].FieldName,-60}{results[i].AssetValue,-10}{results[i].SmbiosValue,-20}\n");
                    }
                }

                numErrors += noOfErrors;
            }
            ui.AppendData($"\n{"# of Error(s):"}", _headingFont, _headingColor);
            ui.AppendData($" {numErrors}\n", _normalFont, _normalColor);
            return numErrors;
        }

        /// <summary>
        /// Displays Processor Asset Validation Results
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private int DisplayProcessorAssetValidation(BiosTablesUI1 ui)
        {
            int numErrors = 0;
            // SMBIOS type 4 holds processor information, one structure per socket.
            const int smbiosType = 4;

            ui.AppendData($"\nProcessor\n", _subTitleFont, _subTitleColor);
            ui.AppendData($"\n{"",-60}{"Match",-10}{"Hardware Asset Information", -40}{$"SMBIOS Table (Type {smbiosType})", -40}\n", _headingFont, _headingColor);
            ui.AppendData($"{"# of Types Found", -60}", _headingFont, _headingColor);
            Intel.Manageability.HardwareAssets.Processor[] hwProcInfo = AmttOriginatedHAInfo.CPUs;
            ArrayList smbiosProcInfoArray = SMBiosTables[smbiosType];

            // Only entries whose Status field yields 1 from GetBitField with these arguments are
            // counted. The expected count can therefore be lower than the number of type 4
            // structures.
            int smbiosProcessorCount = 0;
            for (int i = 0; i < smbiosProcInfoArray.Count; i++)
            {
                SMBIOS_PROCESSOR_INFORMATION smbiosProcInfo = (SMBIOS_PROCESSOR_INFORMATION)smbiosProcInfoArray[i];
                if (((uint)Utility.GetBitField(smbiosProcInfo._tableData.Status, 6, 1, 32)) == 1)
                    smbiosProcessorCount++;
            }
            ui.AppendData($"{(hwProcInfo.Length == smbiosProcessorCount),-10}{hwProcInfo.Length,-40}{smbiosProcessorCount,-40}\n", _normalFont, _normalColor);
            // The asset CPU count is compared with the filtered count, not with the raw number of
            // type 4 structures.
            numErrors += (hwProcInfo.Length == smbiosProcessorCount) ? 0 : 1;
            // Field pairing uses the unfiltered list by index. Asset CPU n is compared with the
            // nth type 4 structure, whatever that structure's Status value is.
            for (int entry = 0; entry < hwProcInfo.Length && entry < smbiosProcInfoArray.Count; entry++)
            {
                ui.AppendData($"\n{"Type Entry " + (entry + 1).ToString() + " Fields:"}\n", _headingFont, _headingColor);
                Intel.Manageability.HardwareAssets.Processor hwValue = hwProcInfo[entry];
                SMBIOS_PROCESSOR_INFORMATION smbiosValue = (SMBIOS_PROCESSOR_INFORMATION)smbiosProcInfoArray[entry];
                int noOfErrors;
                AssetFieldValidationResult[] results = HardwareAssetInterface.AssetValidation(hwValue, smbiosValue, out noOfErrors);
                for (int i = 0; i < results.Length; i++)
                {
                    ui.AppendData($"{"  " + results[i].FieldName,-60}{results[i].Valid,-10}{results[i].AssetValue,-40}{results[i].SmbiosValue,-40}\n", _normalFont, _normalColor);
                    if (!results[i].Valid)
                    {
                        conflicts.Append($"{"  " + results[i].FieldName,-60}{results[i].AssetValue,-10}{results[i].SmbiosValue,-20}\n");
                    }
                }

                numErrors += noOfErrors;
            }
            ui.AppendData($"\n{"# of Error(s):"}", _headingFont, _headingColor);
            ui.AppendData($" {numErrors}\n", _normalFont, _normalColor);
            return numErrors;
        }
        /// <summary>
        /// Displays Memory Device Asset Validation Results
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private int DisplayMemoryDeviceAssetValidation(BiosTablesUI1 ui)
        {
            int numErrors = 0;
            // SMBIOS type 17 holds memory devices. These are matched by bank label instead of by
            // position, because the two sources need not list modules in the same order.
            const int smbiosType = 17;

            ui.AppendData($"\nMemory Modules\n", _subTitleFont, _subTitleColor);
            ui.AppendData($"\n{"",-60}{"Match",-10}{"Hardware Asset Information", -40}{$"SMBIOS Table (Type {smbiosType})", -40}\n", _headingFont, _headingColor);
            ui.AppendData($"{"# of Types Found", -60}", _headingFont, _headingColor);
            Dictionary<string, Intel.Manageability.HardwareAssets.MemoryModule> hwMemoryDevices = new Dictionary<string, Intel.Manageability.HardwareAssets.MemoryModule>();

            // Asset modules are keyed by BankLabel. When a label repeats, the first module is
            // kept, the repeat adds one error, and it is left out of the comparison.
            foreach (Intel.Manageability.HardwareAssets.MemoryModule memoryModule in AmttOriginatedHAInfo.MemoryModules)
            {
                String key = $"{memoryModule.BankLabel}";
                if (hwMemoryDevices.ContainsKey(key))
                {
                    ui.AppendData($"{"Memory Module with Serial Number " + key + " already found in asset",-60}", _headingFont, _headingColor);
                    numErrors += 1;
                }
                else
                {
                    hwMemoryDevices[key] = memoryModule;
                }
            }

            ArrayList smbiosMemoryDeviceArray = SMBiosTables[smbiosType];
            Dictionary<string, SMBIOS_MEMORY_DEVICE> smbiosMemoryDevices = new Dictionary<string, SMBIOS_MEMORY_DEVICE>();
            foreach (SMBIOS_MEMORY_DEVICE smbiosMemoryDevice in smbiosMemoryDeviceArray)
            {
                // Type 17 entries with a Size of 0 are skipped, so they are neither counted nor
                // compared.
                if (0 != smbiosMemoryDevice._tableData.Size)
                { 
                    String key = $"{smbiosMemoryDevice.GetBankLabel()}";

                    // A repeated SMBIOS bank label is handled the same way as on the asset side:
                    // the first entry wins and each repeat adds one error.
                    if (smbiosMemoryDevices.ContainsKey(key))
                    {
                        ui.AppendData($"{"Memory Module with Serial Number " + key + " already found in Bios",-60}", _headingFont, _headingColor);
                        numErrors += 1;
                    }
                    else
                    {
                        smbiosMemoryDevices[key] = smbiosMemoryDevice;
                    }
                }
            }

            ui.AppendData($"{(hwMemoryDevices.Count == smbiosMemoryDevices.Count),-10}{hwMemoryDevices.Count,-40}{smbiosMemoryDevices.Count, -40}\n", _normalFont, _normalColor);
            // The count check uses the deduplicated dictionaries, so duplicates are not counted a
            // second time here.
            numErrors += (smbiosMemoryDevices.Count == hwMemoryDevices.Count) ? 0 : 1;

            int entry = 0;

            // Copies of both dictionaries start as the full key sets. Each matched key is removed
            // from both, so whatever remains afterwards had no partner on the other side.
            Dictionary<string, Intel.Manageability.HardwareAssets.MemoryModule> leftOver = new Dictionary<string, Intel.Manageability.HardwareAssets.MemoryModule>(hwMemoryDevices);
            Dictionary<string, SMBIOS_MEMORY_DEVICE> smbiosLeftOver = new Dictionary<string, SMBIOS_MEMORY_DEVICE>(smbiosMemoryDevices);

            // Only keys present in both sources are compared, and entry numbers increase only for
            // matches. Type Entry numbering therefore counts matched pairs, not SMBIOS positions.
            foreach (KeyValuePair<string, Intel.Manageability.HardwareAssets.MemoryModule> asset in hwMemoryDevices)
            {
                SMBIOS_MEMORY_DEVICE smbiosMemoryModule = null;

                if (smbiosMemoryDevices.ContainsKey(asset.Key))
                {
                    smbiosMemoryModule = smbiosMemoryDevices[asset.Key];
                }

                if (null != smbiosMemoryModule)
                {
                    entry++;
                    ui.AppendData($"\n{"Type Entry " + (entry).ToString() + " Fields:"}\n", _headingFont, _headingColor);
                    
                    AssetFieldValidationResult[] results = HardwareAssetInterface.AssetValidation(asset.Value, smbiosMemoryModule, out int noOfErrors);
                    for (int i = 0; i < results.Length; i++)
                    {
                        ui.AppendData($"{"  " + results[i].FieldName,-60}{results[i].Valid,-10}{results[i].AssetValue,-40}{results[i].SmbiosValue,-40}\n", _normalFont, _normalColor);
                        if (!results[i].Valid)
                        {
                            conflicts.Append($"{"  " + results[i].FieldName,-60}{results[i].AssetValue,-10}{results[i].SmbiosValue,-20}\n");
                        }
                    }

                    numErrors += noOfErrors;

                    // The key is removed from both leftover copies. This is possible because the
                    // loop enumerates hwMemoryDevices itself, not the copies.
                    leftOver.Remove(asset.Key);
                    smbiosLeftOver.Remove(asset.Key);
                }
            }

            // Each unmatched module adds one error on top of the count check. For example, if the
            // asset has labels A and B and SMBIOS has B and C, the counts match (2 and 2), B is
            // compared, and A and C remain, adding 2 errors.
            int leftOverSize = leftOver.Count + smbiosLeftOver.Count;
            if (0 != leftOverSize)
            { 
                ui.AppendData($"{hwMemoryDevices.Count.ToString() + " Memory Modules found in Hardware Asset Information are missing in SMBIOS table",-60}", _headingFont, _headingColor);
                foreach (KeyValuePair<string, Intel.Manageability.HardwareAssets.MemoryModule> pair in leftOver)
                {
                    // Each leftover entry is printed with its key and the default string form of
                    // its value object.
                    ui.AppendData($"{"\n" + $"Key: {pair.Key}\nValue: {pair.Value}\n",-60}", _headingFont, _headingColor);
                }

                ui.AppendData($"{smbiosMemoryDevices.Count.ToString() + " Memory Modules found in SMBIOS table are missing in Hardware Asset Information",-60}", _headingFont, _headingColor);
                foreach (KeyValuePair<string, SMBIOS_MEMORY_DEVICE> pair in smbiosLeftOver)
                {
                    ui.AppendData($"{"\n" + $"Key: {pair.Key}\nValue: {pair.Value}\n",-60}", _headingFont, _headingColor);
                }

                // The leftover errors are added once for both sides together, after both lists
                // have been printed.
                numErrors += leftOverSize;
            }

            ui.AppendData($"\n{"# of Error(s):"}", _headingFont, _headingColor);
            ui.AppendData($" {numErrors}\n", _normalFont, _normalColor);
            return numErrors;
        }
        /// <summary>
        /// Displays Amt Status Validation Results
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private int DisplayAmtAssetValidation(BiosTablesUI1 ui)
        {
            int numErrors = 0;
            // Type 130 is read from the parsed table array in the same way as the standard types.
            // Exactly one entry is expected.
            const int smbiosType = 130; // Values are in 128 - 256 block

            ui.AppendData($"\nIntel AMT Information\n", _subTitleFont, _subTitleColor);
            ui.AppendData($"\n{"",-60}{"Match",-10}{"Hardware Asset Information", -40}{$"SMBIOS Table (Type {smbiosType})", -40}\n", _headingFont, _headingColor);
            ui.AppendData($"{"# of Types Found", -60}", _headingFont, _headingColor);
            Intel.Manageability.HardwareAssets.AmtInformation hwAmtInfo = AmttOriginatedHAInfo.AmtInfo;
            ArrayList smbiosAmtInfoArray = SMBiosTables[smbiosType];
            // As with the computer system, the asset side holds a single AmtInfo object, so the
            // expected count is 1.
            ui.AppendData($"{(1 == smbiosAmtInfoArray.Count),-10}{1,-40}{smbiosAmtInfoArray.Count,-40}\n", _normalFont, _normalColor);
            numErrors += (1 == smbiosAmtInfoArray.Count) ? 0 : 1;

            ui.AppendData($"\n{"Type Entry " + (1).ToString() + " Fields:"}\n", _headingFont, _headingColor);
            // Only the first type 130 entry is compared. With no such entry this indexing throws,
            // which aborts the whole display run.
            SMBIOS_INTEL_AMT smbiosValue = (SMBIOS_INTEL_AMT)smbiosAmtInfoArray[0];
            AssetFieldValidationResult[] results = HardwareAssetInterface.AssetValidation(hwAmtInfo, smbiosValue, out int noOfErrors);
            for (int i = 0; i < results.Length; i++)
            {
                ui.AppendData($"{"  " + results[i].FieldName,-60}{results[i].Valid,-10}{results[i].AssetValue,-40}{results[i].SmbiosValue,-40}\n", _normalFont, _normalColor);
                if (!results[i].Valid)
                {
                    conflicts.Append($"{"  " + results[i].FieldName,-60}{results[i].AssetValue,-10}{results[i].SmbiosValue,-20}\n");
                }
            }

            numErrors += noOfErrors;

            ui.AppendData($"\n{"# of Error(s):"}", _headingFont, _headingColor);
            ui.AppendData($" {numErrors}\n", _normalFont, _normalColor);
            return numErrors;
        }
        /// <summary>
        /// Displays BaseBoard Asset Validation Results
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private int DisplayBaseBoardAssetValidation(BiosTablesUI1 ui)
        {
            int numErrors = 0;
            // SMBIOS type 2 holds baseboard information. Boards are paired by position up to the
            // shorter list, and a count mismatch adds one error.
            const int smbiosType = 2;

            ui.AppendData($"\nBaseboard\n", _subTitleFont, _subTitleColor);
            ui.AppendData($"\n{"",-60}{"Match",-10}{"Hardware Asset Information", -40}{$"SMBIOS Table (Type {smbiosType})", -40}\n", _headingFont, _headingColor);
            ui.AppendData($"{"# of Types Found", -60}", _headingFont, _headingColor);
            Intel.Manageability.HardwareAssets.BaseBoard[] hwBaseBoardInfo = AmttOriginatedHAInfo.BaseBoards;
            ArrayList smbiosBaseBoardInfoArray = SMBiosTables[smbiosType];
            ui.AppendData($"{(hwBaseBoardInfo.Length == smbiosBaseBoardInfoArray.Count),-10}{hwBaseBoardInfo.Length,-40}{smbiosBaseBoardInfoArray.Count,-40}\n", _normalFont, _normalColor);
            numErrors += (hwBaseBoardInfo.Length == smbiosBaseBoardInfoArray.Count) ? 0 : 1;
            for (int entry = 0; entry < hwBaseBoardInfo.Length && entry < smbiosBaseBoardInfoArray.Count; entry++)
            {
                ui.AppendData($"\n{"Type Entry " + (entry + 1).ToString() + " Fields:"}\n", _headingFont, _headingColor);
                Intel.Manageability.HardwareAssets.BaseBoard hwValue = hwBaseBoardInfo[entry];
                SMBIOS_BASE_BOARD_INFORMATION smbiosValue = (SMBIOS_BASE_BOARD_INFORMATION)smbiosBaseBoardInfoArray[entry];
                AssetFieldValidationResult[] results = HardwareAssetInterface.AssetValidation(hwValue, smbiosValue, out int noOfErrors);
                for (int i = 0; i < results.Length; i++)
                {
                    ui.AppendData($"{"  " + results[i].FieldName,-60}{results[i].Valid,-10}{results[i].AssetValue,-40}{results[i].SmbiosValue,-40}\n", _normalFont, _normalColor);
                    if (!results[i].Valid)
                    {
                        conflicts.Append($"{"  " + results[i].FieldName,-60}{results[i].AssetValue,-10}{results[i].SmbiosValue,-20}\n");
                    }
                }

                numErrors += noOfErrors;
            }
            ui.AppendData($"\n{"# of Error(s):"}", _headingFont, _headingColor);
            ui.AppendData($" {numErrors}\n", _normalFont, _normalColor);
            return numErrors;
        }

        /// <summary>
        /// Displays vPro SMBIOS Asset Validation Results
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private int DisplayVProAssetValidation(BiosTablesUI1 ui)
        {
            int numErrors = 0;
            const int smbiosType = 131; // Values are in 128 - 256 block

            ui.AppendData($"\nvPro Verification Table\n", _subTitleFont, _subTitleColor);
            ui.AppendData($"\n{"",-60}{"Match",-10}{"Hardware Asset Information", -40}{$"SMBIOS Table (vPro Specific Type {smbiosType})", -40}\n", _headingFont, _headingColor);
            ui.AppendData($"{"# of Types Found", -60}", _headingFont, _headingColor);
            Intel.Manageability.HardwareAssets.VproVerificationTable hwvProInfo = AmttOriginatedHAInfo.VproTable;
            // The raw type 131 list is replaced below by a filtered copy, so every later count and
            // index uses only the filtered entries.
            var smbiosvProInfoArray = SMBiosTables[smbiosType];
            ArrayList vProEntries = new ArrayList();

            foreach (var smbiosEntry in smbiosvProInfoArray)
            {
                // Only type 131 structures whose StructureIdentifier equals this constant are
                // kept. Other structures that share type 131 are left out of the count and the
                // comparison.
                if (
                   ((SMBIOS_INTEL_VPRO)smbiosEntry)._tableData.StructureIdentifier == 1869762678u
                    )
                    vProEntries.Add(smbiosEntry);
            }
            smbiosvProInfoArray = vProEntries;
            ui.AppendData($"{(1 == smbiosvProInfoArray.Count),-10}{1,-40}{smbiosvProInfoArray.Count,-40}\n", _normalFont, _normalColor);
            // Exactly one matching structure is expected; zero or several add one error.
            numErrors += (1 == smbiosvProInfoArray.Count) ? 0 : 1;
            ui.AppendData($"\n{"Type Entry " + 1.ToString() + " Fields:"}\n", _headingFont, _headingColor);
            // The first filtered entry is compared. If the filter leaves nothing, this indexing
            // throws and the display run ends through the caller's catch.
            SMBIOS_INTEL_VPRO smbiosValue = (SMBIOS_INTEL_VPRO)smbiosvProInfoArray[0];
            AssetFieldValidationResult[] results = HardwareAssetInterface.AssetValidation(hwvProInfo, smbiosValue, out int noOfErrors);
            for (int i = 0; i < results.Length; i++)
            {
                ui.AppendData($"{"  " + results[i].FieldName,-60}{results[i].Valid,-10}{results[i].AssetValue,-40}{results[i].SmbiosValue,-40}\n", _normalFont, _normalColor);
                if (!results[i].Valid)
                {
                    conflicts.Append($"{"  " + results[i].FieldName,-60}{results[i].AssetValue,-10}{results[i].SmbiosValue,-20}\n");
                }
            }

            numErrors += noOfErrors;

            ui.AppendData($"\n{"# of Error(s):"}", _headingFont, _headingColor);
            ui.AppendData($" {numErrors}\n", _normalFont, _normalColor);
            return numErrors;
        }
        /// <summary>
        /// Fetches Hardware Asset Information, get corresponding SMBIOS tables, validates Hardware Asset Information against SMBIOS tables.
        /// </summary>
        /// <param name="logger">TDK Logger</param>
        /// <returns>True if the test block passes else False</returns>
        private bool ValidateHWAsset(ref IResultLogger logger)
        {
            // Captured and assigned inside the lambda below. Its value after RunFromMainThread
            // returns is the result of the display run.
            bool bRes = true;
            // This sets the folder for the RTF file. DisplayComputerSystemAssetValidation also
            // reads the dump from it, so this assignment must come before the window is built.
            TmsTestCaseLocalPath = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory, SutTestCaseShareName);
            string hardwareAssetValidRtfFileName = this.TmsTestCaseLocalPath + "\\" + this.HardwareAssetValidRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";

            // The folder is created if missing, so that SaveData has a place to write the RTF
            // file.
            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }
            // A ref parameter cannot be captured by a lambda in C#, so the logger is copied to a
            // local that the lambda can use.
            IResultLogger myLogger = logger;
            // The window is created, filled and saved on the main thread, which is where WinForms
            // controls must be built and used.
            ThreadContextManager.RunFromMainThread(() =>
            {
                try
                {
                    BiosTablesUI1 ui = new BiosTablesUI1(testBlockTitle, "Review Hardware Asset Information Validation results below.",
                                                                   "Hardware Asset Validation Results", "");

                    // Filling the window also computes the pass or fail result, and SaveData runs
                    // only if that call does not throw.
                    bRes = DisplayHardwareAssetValidation(ui, ref myLogger);
                    ui.SaveData(hardwareAssetValidRtfFileName);
                    myLogger.LogActionAndResult("Location of Hardware Asset Information Validation Results Rich Text Format File ", hardwareAssetValidRtfFileName);
                    myLogger.LogActionAndResult("Hardware Asset Information matches SMBIOS Table Structures ", bRes ? "Yes (PASS)" : "No (FAIL)");
                }
                catch (Exception e)
                {
                    // Any exception from building the window, filling it or saving the file is
                    // logged here and turns the result into a failure. Nothing propagates to Exec
                    // from this point.
                    myLogger.LogActionAndResult("HW Asset validation", "Failure:\n" + e.Message);
                    bRes = false;
                }
            });
            return bRes;
        }
        #region IDispose Support
        // Flag to detect redundant calls
        private bool disposed = false;
        /// <summary>
        /// Disposes the object
        /// </summary>
        /// <param name="disposing">whether it is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls harmless; calling Dispose a second time does nothing.
            if (disposed) return;

            // The fonts are released only on an explicit Dispose. When called from the finalizer
            // (disposing is false), the method just sets the flag and leaves managed objects
            // alone.
            if (disposing)
            {
                if (null != _titleFont) _titleFont.Dispose();
                if (null != _subTitleFont) _subTitleFont.Dispose();
                if (null != _headingFont) _headingFont.Dispose();
                if (null != _normalFont) _normalFont.Dispose();
            }

            disposed = true;
        }
        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose() suppresses finalization.
        /// </summary>
        ~TBValidateHwAssetInfo() { Dispose(false); }
        #endregion
        /// <summary>
        /// Dispose Method
        /// </summary>
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because the resources have already been released, so the
            // finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
