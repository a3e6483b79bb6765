/*
 * Runs a manual test block, selected by step number, that captures the SMBIOS structures of the
 * system under test, shows them for operator review, checks that required and vendor-specific
 * table types are present, and compares the tables with hardware asset data read through an
 * IAMTInstance. Exec dispatches on TestStep. Step 1 writes the binary SMBIOS file into a freshly
 * recreated share on the SUT. Step 2 copies that file to the local machine, parses it into the
 * static _smbiosTables array and shows it in a dialog. Steps 3, 4, 5 and 7 read that parsed array,
 * and step 7 also reads the static _amtOriginatedHAInfo snapshot that only step 6 fills, so the
 * steps depend on earlier steps having run in the same process. The per-type validation methods
 * add every mismatched field to the conflicts builder, which DisplayConflicts shows for a final
 * operator decision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Amt;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Manageability.HardwareAssets;
using Intel.PeTS.TDK;
using log4net;
using OSUtils;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;
using lanmeNia;

namespace PIBiosTables {
  /// <summary>
  ///   Generate SMBIOS tables from an Intel vPro SUT.
  /// </summary>
  [TestBlock(Name = "TBSmbiosTablesGeneration", Description = "SMBIOS Tables Generation Test Block(s).", Manual = true)]
  public class TBSmbiosTablesGeneration : ITestBlock, IDisposable {
    /// <summary>
    /// Used only by Exec's outer catch, which passes it to ReportUserAndDebugLog together with the
    /// result logger.
    /// </summary>
    static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBSmbiosTablesGeneration));
    /// <summary>
    /// Parsed SMBIOS structures indexed by table type number. GetSmbiosTables replaces it with a
    /// 132-slot array and fills only the types in the descriptor list, so every other slot stays
    /// null. The field is static, so any instance in this process sees what step 2 parsed; steps 3,
    /// 4, 5 and 7 treat null as "step 2 has not run".
    /// </summary>
    private static ArrayList[] _smbiosTables;
    /// <summary>
    /// Filled only when GetSmbiosTables is called with displaySmbiosEntryPoint set to true;
    /// displaySMBios prints it under the entry point heading.
    /// </summary>
    private BiosTables.SMBIOS_ENTRY_POINT _smbiosEntryPoint;
    /// <summary>
    /// Set once by Dispose(bool), so a second Dispose call, or the finalizer running after Dispose,
    /// does nothing.
    /// </summary>
    private bool disposed;
    /// <summary>
    /// Holds one fixed-width row (field name, asset value, SMBIOS value) for each field that
    /// AssetValidation reports as not valid. It is cleared at the start of each validation pass and
    /// read by DisplayConflicts. Because the field is per instance, step 7 must validate and
    /// display on the same object.
    /// </summary>
    StringBuilder conflicts = new StringBuilder();
    /// <summary>
    /// The report columns are padded with format widths such as {0,-60}, so a monospaced face keeps
    /// the dialog and the saved RTF aligned. The four fonts are released in Dispose(true); the
    /// colors need no disposal.
    /// </summary>
    private readonly Font _titleFont = new Font("Courier New", 14, FontStyle.Bold);
    private readonly Color _titleColor = Color.DarkBlue;
    private readonly Font _subTitleFont = new Font("Courier New", 12, FontStyle.Bold);
    private readonly Color _subTitleColor = Color.Blue;
    private readonly Font _headingFont = new Font("Courier New", 10, FontStyle.Bold);
    private readonly Color _headingColor = Color.Black;
    private readonly Font _normalFont = new Font("Courier New", 10, FontStyle.Regular);
    private readonly Color _normalColor = Color.Black;

    /// <summary>
    /// Table types that step 3 requires to have at least one entry. checkTableExist casts each one
    /// to byte to get its index in _smbiosTables. The step 3 log text lists the type numbers by
    /// hand, so keep it in step with this array.
    /// </summary>
    private readonly BiosTables.SMBIOS_TABLE_TYPE[] SmbiosTablesCheckExists = new BiosTables.SMBIOS_TABLE_TYPE[] {
      BiosTables.SMBIOS_TABLE_TYPE.BIOS_INFORMATION,
      BiosTables.SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION,
      BiosTables.SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION,
      BiosTables.SMBIOS_TABLE_TYPE.SYSTEM_ENCLOSURE,
      BiosTables.SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION,
      BiosTables.SMBIOS_TABLE_TYPE.MEMORY_DEVICE,
      BiosTables.SMBIOS_TABLE_TYPE.MEMORY_ARRAY_MAPPED_ADDRESS,
    };

    /// <summary>
    /// Window title passed to every BiosTablesUI1 form this block creates.
    /// </summary>
    private const string testBlockTitle = "SMBIOS Tables Generation";

    #region Constructors
    /// <summary>
    ///   Initialize TBSmbiosTablesGeneration class.
    /// </summary>
    public TBSmbiosTablesGeneration() {
      // TestStep starts at 0, which no case in Exec handles, so the harness must set a step number
      // before calling Exec. Otherwise the default branch throws and Exec returns false.
      TestStep = 0;
      SutTestStep = false;
    }
    #endregion
    #region Properties
    /// <summary>
    ///   TMS system configuration data, ConfigCore, which the current platform test is being executed on.
    /// </summary>
    [ConfigMember]
    public SystemBlock ConfigSystemBlock { get; set; }

    /// <summary>
    ///   Intel Management Engine configuration data, ConfigMe, which the current platform test is being executed on.
    /// </summary>
    [ConfigMember]
    public MeBlock ConfigMeBlock { get; set; }

    /// <summary>
    ///   Specifies what platform test step and block execution should be performed. Test Blocks that perform a SUT
    ///   platform test step and block set this property to zero. Defaults to performing a SUT platform test step and
    ///   block.
    /// </summary>
    public int TestStep { get; set; }

    /// <summary>
    ///   Method of execution communication between test harness and test module. If set to TRUE interaction with the SUT
    ///   may be performed.
    /// </summary>
    public bool SutTestStep { get; set; }

    /// <summary>
    /// Holds the already-absolute folder path built by the SutTestCaseSharePath setter; it stays
    /// null until that setter runs.
    /// </summary>
    private string _sutTestCaseSharePath;
    /// <summary>
    ///   Full path of Share on the SUT where SMBIOS Binary File will be generated.
    ///
    /// 
    ///   Eg: c:\TestCasesSUT\SmbiosTablesGeneration
    /// 
    /// </summary>
    public string SutTestCaseSharePath {
      // Returns the combined absolute path, not the value that was assigned.
      get {
        return _sutTestCaseSharePath;
      }

      set {
        // Puts the absolute form of the current directory and a backslash in front of the assigned
        // value, so callers assign a relative folder name. For example, assigning "Smbios" while
        // the process runs in C:\Run stores "C:\Run\Smbios". An absolute value would still get the
        // prefix.
        _sutTestCaseSharePath = Utility.GetAbsolutePath(".") + "\\" + value;
      }
    }

    /// <summary>
    ///   Name of Share on the SUT where SMBIOS Binary file will be generated.
    /// </summary>
    public string SutTestCaseShareName { get; set; }

    /// <summary>
    /// Absolute local folder built by the TmsTestCaseLocalPath setter; displaySMBios and
    /// validateHWAsset create it if it is missing.
    /// </summary>
    private string _tmsTestCaseLocalPath;
    /// <summary>
    ///   Full path of directory on the TMS where SMBIOS Binary file will be generated from the SUT.
    ///
    /// 
    ///   Eg: c:\TestCasesLocal\SmbiosTablesGeneration
    /// 
    /// </summary>
    public string TmsTestCaseLocalPath {
      get {
        return _tmsTestCaseLocalPath;
      }

      set {
        // Same prefixing rule as SutTestCaseSharePath: the assigned value is treated as relative
        // to the current directory.
        _tmsTestCaseLocalPath = Utility.GetAbsolutePath(".") + "\\" + value;
      }
    }

    /// <summary>
    ///   Name of file where the SMBIOS Structures Content is captured in binary format.
    /// </summary>
    public string SmbiosBinFileName { get; set; }

    /// <summary>
    ///   Name of file where the SMBIOS Structures Content is displayed in Rich Text format (RTF).
    /// </summary>
    public string SmbiosRtfFileName { get; set; }

    /// <summary>
    ///   Name of file where the Hardware Asset Information is captured in binary format.
    /// </summary>
    public string HardwareAssetBinFileName { get; set; }

    /// <summary>
    ///   Name of file where the Hardware Asset Information content is displayed in Rich Text format (RTF).
    /// </summary>
    public string HardwareAssetRtfFileName { get; set; }

    /// <summary>
    ///   Name of file where the Hardware Asset Information validation results are displayed.
    /// </summary>
    public string HardwareAssetValidRtfFileName { get; set; }

    /// <summary>
    ///   Name of file where the SMBIOS Structures Content is captured in binary format after the hardware change has
    ///   been made.
    /// </summary>
    public string Smbios2BinFileName { get; set; }

    /// <summary>
    ///   Name of file where the Hardware Asset Information content is captured in binary format after the hardware
    ///   change has been made.
    /// </summary>
    public string HardwareAsset2BinFileName { get; set; }

    /// <summary>
    ///   Name of file where the SMBIOS Hardware Configuration Changes content is displayed in Rich Text format (RTF).
    /// </summary>
    public string HwConfigChangesRtfFileName { get; set; }

    /// <summary>
    ///   Hold on The WMI information received from the WMIOutput.txt
    /// </summary>
    public string WMIOutput { get; set; }

    private enum ResultID {
      ID
    }

    private enum FormID {
      SMBIOS_GENERATION,
      SMBIOS_130,
      HW_ASSET
    }

    #endregion Properties

    #region Public Methods
    /// <summary>
    ///   This method is the entry point into the physical sut test module performing platform test step and block activities.
    /// </summary>
    /// <param name="logger">
    ///   A reference to the test module's log.
    /// </param>
    /// <returns>
    ///   Boolean value indicating test result.
    /// </returns>
    public bool Exec(ref IResultLogger logger) {
      // Stays false unless a step sets it, so any path that breaks out early reports failure.
      bool result = false;

      try {
        // Initialize runs only for steps that interact with the SUT. The finally block below calls
        // Exit on every path.
        if (SutTestStep) {
          NalwinWrapper.Initialize();
        }

        switch (TestStep) {
          // Step 1 runs on the SUT. It rebuilds the share folder from scratch and writes the
          // SMBIOS binary into it.
          case 1:
            logger.LogAction("Obtain SMBIOS from SUT and save raw content to a binary file ");

            // Create a network share on the SUT to store SMBIOS Tables binary content
            if (WindowsShare.Exists(SutTestCaseShareName)) {
              // Every share with this name is removed so that the new WindowsShare below can be
              // created under the same name.
              WindowsShare.DeleteAllSharesWithName(SutTestCaseShareName);
            }

            // Need to delete previous test case files prior to rerunning test case.
            if (Directory.Exists(SutTestCaseSharePath)) {
              // The recursive delete clears files left by an earlier run before the folder is
              // created again.
              Directory.Delete(SutTestCaseSharePath, recursive: true);
            }

            Directory.CreateDirectory(SutTestCaseSharePath);

            // The constructor publishes the folder under SutTestCaseShareName; step 2 later reads
            // the file through this share name from the other machine.
            var share = new WindowsShare(SutTestCaseSharePath, SutTestCaseShareName, WindowsShare.SHARE_TYPE.DISK_DRIVE,
              "SMBIOS Tables Generation shared test case folder.", out WindowsShare.SHARE_STATUS_CODE statusCode);

            // The output path is built from share.Path rather than SutTestCaseSharePath.
            string fileNameBin = share.Path + "\\" + SmbiosBinFileName;

            // The content written comes from the WMIOutput property, which the harness must set
            // before this step.
            BiosTables.WriteSmbiosFile(fileNameBin,WMIOutput);
            result = true;
            logger.LogResult("SUCCESS");
            break;
          // Step 2 runs on the local machine. Any exception from displaySMBios is kept as text in
          // reason, so both result lines are still logged and the failure message is attached to
          // the verdict.
          case 2:
            logger.LogAction("Copy SMBIOS binary file from share on SUT to TMS ");
            string reason = "";

            try {
              result = displaySMBios(ref logger);
            } catch (Exception e) {
              reason = e.Message;
            }

            logger.LogResult(result ? "SUCCESS" : "Failure");
            // The PASS/FAIL verdict is the operator's answer from the dialog, returned as result
            // by displaySMBios.
            logger.LogActionAndResult("Review and verify all the SMBIOS Structure Tables listed below are included and formatted correctly ", result ? "Yes (PASS)" : "No (FAIL): " + reason);
            break;

          case 3://SmbiosTablesCheckExists
            // _smbiosTables is null until step 2 has parsed a file in this process, so steps 3, 4,
            // 5 and 7 stop here with a missing-data failure.
            if (_smbiosTables == null) {
              logger.LogActionAndResult("Failure: Missing Data", "Missing Bios Tables, You should run 2 first steps to get it");
              result = false;
              break;
            }

            logger.LogAction("Verify that tables with types: 0,1,2,3,4,17,19 exist ");
            string missingTables = "";
            // checkTableExist fills missingTables with either the list of missing type numbers or
            // an all-present message.
            result = checkTableExist(ref missingTables);

            if (result) {
              logger.LogResult("SUCCESS");
            } else {
              logger.LogResult("FAIL: " + missingTables);
            }

            break;
          case 4://SmbiosTables 129 
            if (_smbiosTables == null) {
              logger.LogActionAndResult("Failure: Missing Data", "Missing Bios Tables, You should run 2 first steps to get it");
              result = false;
              break;
            }

            logger.LogAction("Verify ASF Table(129)feilds are correct");
            string asfFieldErrors = "Incorrct Fields: ";
            // VerifyASFTable overwrites asfFieldErrors on every path, so the initial text here is
            // never logged as it is.
            result = VerifyASFTable(ref asfFieldErrors);
            logger.LogResult(result ? "SUCCESS" : "Failure: " + asfFieldErrors);
            break;
          case 5://SmbiosTables 130
            if (_smbiosTables == null) {
              logger.LogActionAndResult("Failure: Missing Data", "Missing Bios Tables, You should run 2 first steps to get it");
              result = false;
              break;
            }

            logger.LogAction("Verify AMT Table(130) feilds are correct");
            string amtFieldErrors = "Incorrct Fields: ";
            // As with step 4, VerifyAMTTable replaces amtFieldErrors with either a missing-table
            // message or the list of mismatched fields.
            result = VerifyAMTTable(ref amtFieldErrors);
            logger.LogResult(result ? "SUCCESS" : "Failure: " + amtFieldErrors);
            break;
          // Step 6 reads only from the management engine, so it needs no _smbiosTables guard. Its
          // result is the snapshot stored in _amtOriginatedHAInfo for step 7.
          case 6://get Hw Asset Info
            try {
              result = _getHwAsset(ref logger);
            } catch (Exception e) {
              logger.LogActionAndResult("Get HW Asset Data", "Failure" + e.Message);
              result = false;
            }

            break;
          case 7://HwAsset Validation
            if (_smbiosTables == null) {
              logger.LogActionAndResult("Failure: Missing Data", "Missing Bios Tables, You should run 2 first steps to get it");
              result = false;
              break;
            }

            try {
              // When validation finds mismatches, the step result becomes the operator's answer in
              // the conflicts dialog. A run with mismatches can therefore still pass if the
              // operator accepts them; with no mismatches it passes without a dialog.
              if (!validateHWAsset(ref logger)) {
                result = DisplayConflicts(ref logger);
              } else
                result = true;
            } catch (Exception e) {
              logger.LogActionAndResult("Validate HW asset Information", "Failure" + e.Message);
              result = false;
            }

            break;
          default:
            // Step numbers outside 1 to 7, including the default 0, end here; the outer catch
            // reports the message and returns false.
            throw new Exception(string.Format("Unable to perform SMBIOS Table " +
                                              "Generation test step/block; TestStep parameter value, {0}," +
                                              " not a valid step number.", TestStep));
        }
        return result;
      } catch (Exception exc) {
        // Any exception not handled inside a case is reported to both the debug log and the result
        // log, and the step fails.
        exc.ReportUserAndDebugLog(_debugLog, logger, exc.Message);
        return false;
      } finally {
        NalwinWrapper.Exit();
      }
    }

    /// <summary>
    /// Disposes the fonts and tells the runtime that the finalizer no longer needs to run.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion Public Methods

    /// <summary>
    /// Managed fonts are released only when called from Dispose(); on the finalizer path (disposing
    /// false), only the flag is set.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (disposed) {
        return;
      }

      if (disposing) {
        _titleFont?.Dispose();
        _subTitleFont?.Dispose();
        _headingFont?.Dispose();
        _normalFont?.Dispose();
      }

      disposed = true;
    }

    /// <summary>
    /// Runs only if Dispose was never called, and releases nothing managed.
    /// </summary>
    ~TBSmbiosTablesGeneration() {
      Dispose(false);
    }


        /// <summary>
        /// Snapshot of the hardware asset data. The constructor reads each property of
        /// amt.HardwareAsset once and keeps the returned values, so the validation methods can use
        /// them after _getHwAsset has disposed the IAMTInstance. Batteries is set to null instead
        /// of being read, and SetUpdateMediaDeviceTableState and BatteriesEx throw
        /// NotSupportedException.
        /// </summary>
        private class HardwareAssetInfo : IHardwareAsset {
          public HardwareAssetInfo(IAMTInstance amt) {
            BIOSesInfo = amt.HardwareAsset.BIOSesInfo;
            ComputerSystem = amt.HardwareAsset.ComputerSystem;
            BaseBoards = amt.HardwareAsset.BaseBoards;
            CPUs = amt.HardwareAsset.CPUs;
            MemoryModules = amt.HardwareAsset.MemoryModules;
            FRUs = amt.HardwareAsset.FRUs;
            MediaDevices = amt.HardwareAsset.MediaDevices;
            Batteries = null;
            Sensors = amt.HardwareAsset.Sensors;
            VproTable = amt.HardwareAsset.VproTable;
            AmtInfo = amt.HardwareAsset.AmtInfo;
            Fans = amt.HardwareAsset.Fans;
            PowerSupplies = amt.HardwareAsset.PowerSupplies;
          }
          public void SetUpdateMediaDeviceTableState(bool enable, bool isPersistent) {
            throw new System.NotSupportedException();
          }

          public BIOSInfo[] BIOSesInfo { get; private set; }

          public ComputerSystem ComputerSystem { get; private set; }

          public BaseBoard[] BaseBoards { get; private set; }

          public Processor[] CPUs { get; private set; }

          public MemoryModule[] MemoryModules { get; private set; }

          public FieldReplaceableUnit[] FRUs { get; private set; }

          public MediaDevice[] MediaDevices { get; private set; }

          public PortableBattery[] Batteries { get; private set; }

          public Sensor[] Sensors { get; private set; }

          public VproVerificationTable VproTable { get; private set; }

          public AmtInformation AmtInfo { get; private set; }

          public Fan[] Fans { get; private set; }

          public PowerSupply[] PowerSupplies { get; private set; }

          public PortableBatteryEx[] BatteriesEx {
            get { throw new System.NotSupportedException(); }
          }


        }

        /// <summary>
        /// Set by step 6 and read by each Display*AssetValidation method; it is static, so it stays
        /// in place between Exec calls in the same process.
        /// </summary>
        private static HardwareAssetInfo _amtOriginatedHAInfo;


    #region Private Methods
    // Get the SMBIOS structure tables (vector of type 'system/base baord/memory/etc') from the respective SMBIOS structures.
    private void GetSmbiosTables(string smbiosFileName,
                                 BiosTables.ENUM_VALUE_DESC[] smbiosTableTypesDesc,
                                 bool displaySmbiosEntryPoint) {
      // Each call allocates a fresh 132-slot array, replacing any earlier tables, and fills one
      // slot for each descriptor. Each descriptor value is used both as the array index and, after
      // a byte cast, as the table type to extract, so every value must be below 132. Types not in
      // the descriptor list keep a null slot, which later code that indexes them without a check
      // would dereference.
      try {
        _smbiosTables = new ArrayList[132];

        for (int i = 0; i < smbiosTableTypesDesc.Length; i++) {
          uint smbiosTableType = smbiosTableTypesDesc[i].Value;

          _smbiosTables[smbiosTableType] = BiosTables.GetSmbiosTables((BiosTables.SMBIOS_TABLE_TYPE)(byte)smbiosTableType, smbiosFileName, BiosTables.CPTSMBIOSTableFactory.Factory);
        }

        if (displaySmbiosEntryPoint) {
          // The entry point is only re-read when asked for; otherwise _smbiosEntryPoint keeps
          // whatever an earlier call stored.
          _smbiosEntryPoint = BiosTables.GetSmbiosEntryPoint(smbiosFileName);
        }
      } catch (Exception e) {
        // Only the message of the original exception is carried into the new one; its type and
        // stack trace are not kept.
        throw new Exception("Failed to get content of SMBIOS Table Structures due to the following:\n" + e.Message);
      }
    }

    // Display Hardware Asset Information validation results.
    private bool DisplayHardwareAssetValidation(
      BiosTablesUI1 ui, ref IResultLogger logger) {
      // Clears conflicts, then runs the seven per-type displays in a fixed order. Each display
      // appends its section to ui and returns its error count. The counts are then shown as a
      // summary table, logged, and used to decide the boolean result. Every per-type method
      // expects both _amtOriginatedHAInfo and the matching _smbiosTables slot to be set.
      try {
        ui.AppendData("Hardware Asset Information Validation Results\n", _titleFont, _titleColor);

        conflicts.Clear();

        int biosErrorCount = DisplayBiosInfoAssetValidation(ui);
        int computerSystemErrorCount = DisplayComputerSystemAssetValidation(ui);
        int baseBoardErrorCount = DisplayBaseBoardAssetValidation(ui);
        int processorErrorCount = DisplayProcessorAssetValidation(ui);
        int memoryModuleErrorCount = DisplayMemoryDeviceAssetValidation(ui);
        int vProErrorCount = DisplayVProAssetValidation(ui);
        int amtErrorCount = DisplayAmtAssetValidation(ui);

        int totalErrorCount = (biosErrorCount + computerSystemErrorCount + baseBoardErrorCount + processorErrorCount
                               + vProErrorCount + amtErrorCount
                               );

        ui.AppendData("\nValidation Result Summary\n\n", _subTitleFont, _subTitleColor);
        ui.AppendData(string.Format("Total # of Error(s):"), _headingFont, _headingColor);
        ui.AppendData(string.Format(" {0}\n\n", totalErrorCount), _normalFont, _normalColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Hardware Asset Type", "Error Count"), _headingFont, _headingColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "BIOS", biosErrorCount), _normalFont, _normalColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Computer System", computerSystemErrorCount), _normalFont, _normalColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Baseboard", baseBoardErrorCount), _normalFont, _normalColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Processor", processorErrorCount), _normalFont, _normalColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Memory Module", memoryModuleErrorCount), _normalFont, _normalColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Intel vPro Verification Table", vProErrorCount), _normalFont, _normalColor);
        ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Intel AMT Information", amtErrorCount), _normalFont, _normalColor);

        logger.LogActionAndResult("Hardware Asset Validation Results Summary ", "");
        logger.LogActionAndResult("Total # of error(s) ", totalErrorCount.ToString());
        logger.LogActionAndResult("# of errors found in BIOS ", biosErrorCount.ToString());
        logger.LogActionAndResult("# of errors found in Computer System ", computerSystemErrorCount.ToString());
        logger.LogActionAndResult("# of errors found in Baseboard ", baseBoardErrorCount.ToString());
        logger.LogActionAndResult("# of errors found in Processor ", processorErrorCount.ToString());
        logger.LogActionAndResult("# of errors found in Memory Module (Optional table)", memoryModuleErrorCount.ToString());
        logger.LogActionAndResult("# of errors found in vPro Verification Table ", vProErrorCount.ToString());
        logger.LogActionAndResult("# of errors found in AMT Verification Table ", amtErrorCount.ToString());
        return totalErrorCount == 0;
      } catch (Exception e) {
        throw new Exception("Failed to display hardware asset validation results:\n" + e.Message);
      }
    }

    // Display BIOS Asset Information validation results.
    private int DisplayBiosInfoAssetValidation(BiosTablesUI1 ui) {
      // Compares BIOS entries by position. A difference in the number of entries adds one error,
      // and only the first min(asset count, SMBIOS count) pairs are compared field by field. For
      // example, two asset entries against one SMBIOS entry give one compared pair plus one count
      // error, on top of that pair's field errors.
      int errorCount = 0;

      ui.AppendData("\nBIOS Information\n", _subTitleFont, _subTitleColor);
      ui.AppendData(string.Format("\n{0,-60}{1,-10}{2,-40}{3,-40}\n", "", "Match", "Hardware Asset Information", string.Format("SMBIOS Table (Type {0})", (uint)BiosTables.SMBIOS_TABLE_TYPE.BIOS_INFORMATION)), _headingFont, _headingColor);
      ui.AppendData(string.Format("{0,-60}", "# of Types Found"), _headingFont, _headingColor);

      BIOSInfo[] biosesInfo = _amtOriginatedHAInfo.BIOSesInfo;
      ArrayList smbiosTypes = _smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.BIOS_INFORMATION];
      ui.AppendData(string.Format("{0,-10}{1,-40}{2,-40}\n", biosesInfo.Length == smbiosTypes.Count, biosesInfo.Length, smbiosTypes.Count), _normalFont, _normalColor);
      errorCount += (biosesInfo.Length == smbiosTypes.Count) ? 0 : 1;

      for (int i = 0; i < biosesInfo.Length && i < smbiosTypes.Count; i++) {
        ui.AppendData(string.Format("\n{0}\n", "Type Entry " + (i + 1).ToString() + " Fields:"), _headingFont, _headingColor);

        BIOSInfo biosInfo = biosesInfo[i];
        BiosTables.SMBIOS_BIOS_INFORMATION smbiosBios = (BiosTables.SMBIOS_BIOS_INFORMATION)smbiosTypes[i];

        int errorCountTypeIns;
        // AssetValidation returns one result per compared field and puts the number of mismatches
        // into errorCountTypeIns, which is added to the section total below.
        HardwareAssetInterface.AssetFieldValidationResult[] assetFieldValidationResults = HardwareAssetInterface.AssetValidation(biosInfo, smbiosBios, out errorCountTypeIns);

        for (int j = 0; j < assetFieldValidationResults.Length; j++) {
          ui.AppendData(string.Format("{0,-60}{1,-10}{2,-40}{3,-40}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].Valid, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue), _normalFont, _normalColor);
          if (!assetFieldValidationResults[j].Valid) {
            // Conflict rows use narrower columns (60/10/20) than the dialog rows (60/10/40/40)
            // because they go into the separate conflicts dialog.
            conflicts.AppendFormat("{0,-60}{1,-10}{2,-20}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue);
          }
        }

        errorCount += errorCountTypeIns;
      }

      ui.AppendData(string.Format("\n{0}", "# of Error(s):"), _headingFont, _headingColor);
      ui.AppendData(string.Format(" {0}\n", errorCount), _normalFont, _normalColor);

      return errorCount;
    }

    // Display Computer System Asset Information validation results.
    private int DisplayComputerSystemAssetValidation(BiosTablesUI1 ui) {
      // The asset side always has exactly one computer system, so the count check expects exactly
      // one type 1 structure. Only the first SMBIOS entry is compared; if there are none,
      // smbiosTypes[0] throws and the whole validation pass fails through the caller's catch.
      int errorCount = 0;

      ui.AppendData("\nComputer System\n", _subTitleFont, _subTitleColor);
      ui.AppendData(string.Format("\n{0,-60}{1,-10}{2,-40}{3,-40}\n", "", "Match", "Hardware Asset Information", string.Format("SMBIOS Table (Type {0})", (uint)BiosTables.SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION)), _headingFont, _headingColor);
      ui.AppendData(string.Format("{0,-60}", "# of Types Found"), _headingFont, _headingColor);

      ComputerSystem systemInfo = _amtOriginatedHAInfo.ComputerSystem;
      const int cSystemInfoCount = 1;
      ArrayList smbiosTypes = _smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION];
      ui.AppendData(string.Format("{0,-10}{1,-40}{2,-40}\n", cSystemInfoCount == smbiosTypes.Count, cSystemInfoCount, smbiosTypes.Count), _normalFont, _normalColor);
      errorCount += (cSystemInfoCount == smbiosTypes.Count) ? 0 : 1;

      ui.AppendData(string.Format("\n{0}\n", "Type Entry " + (1).ToString() + " Fields:"), _headingFont, _headingColor);
      int errorCountTypeIns;
      BiosTables.SMBIOS_SYSTEM_INFORMATION smbiosSystemInfo = (BiosTables.SMBIOS_SYSTEM_INFORMATION)smbiosTypes[0];
      HardwareAssetInterface.AssetFieldValidationResult[] assetFieldValidationResults = HardwareAssetInterface.AssetValidation(systemInfo, smbiosSystemInfo, out errorCountTypeIns);

      for (int i = 0; i < assetFieldValidationResults.Length; i++) {
        ui.AppendData(string.Format("{0,-60}{1,-10}{2,-40}{3,-40}\n", "  " + assetFieldValidationResults[i].FieldName, assetFieldValidationResults[i].Valid, assetFieldValidationResults[i].AssetValue, assetFieldValidationResults[i].SmbiosValue), _normalFont, _normalColor);
        if (!assetFieldValidationResults[i].Valid) {
          conflicts.AppendFormat("{0,-60}{1,-10}{2,-20}\n", "  " + assetFieldValidationResults[i].FieldName, assetFieldValidationResults[i].AssetValue, assetFieldValidationResults[i].SmbiosValue);
        }
      }

      errorCount += errorCountTypeIns;

      ui.AppendData(string.Format("\n{0}", "# of Error(s):"), _headingFont, _headingColor);
      ui.AppendData(string.Format(" {0}\n", errorCount), _normalFont, _normalColor);

      return errorCount;
    }

    // Display Base Board Asset Information validation results.
    private int DisplayBaseBoardAssetValidation(BiosTablesUI1 ui) {
      // Same positional pairing and single count error as the BIOS section, applied to baseboards.
      int errorCount = 0;

      ui.AppendData("\nBaseboard\n", _subTitleFont, _subTitleColor);
      ui.AppendData(string.Format("\n{0,-60}{1,-10}{2,-40}{3,-40}\n", "", "Match", "Hardware Asset Information", string.Format("SMBIOS Table (Type {0})", (uint)BiosTables.SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION)), _headingFont, _headingColor);
      ui.AppendData(string.Format("{0,-60}", "# of Types Found"), _headingFont, _headingColor);

      BaseBoard[] baseBoards = _amtOriginatedHAInfo.BaseBoards;
      ArrayList smbiosTypes = _smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION];
      ui.AppendData(string.Format("{0,-10}{1,-40}{2,-40}\n", baseBoards.Length == smbiosTypes.Count, baseBoards.Length, smbiosTypes.Count), _normalFont, _normalColor);
      errorCount += (baseBoards.Length == smbiosTypes.Count) ? 0 : 1;

      for (int i = 0; i < baseBoards.Length && i < smbiosTypes.Count; i++) {
        ui.AppendData(string.Format("\n{0}\n", "Type Entry " + (i + 1).ToString() + " Fields:"), _headingFont, _headingColor);

        BaseBoard baseBoardInfo = baseBoards[i];
        BiosTables.SMBIOS_BASE_BOARD_INFORMATION smbiosBaseBoard = (BiosTables.SMBIOS_BASE_BOARD_INFORMATION)smbiosTypes[i];

        int errorCountTypeIns;
        HardwareAssetInterface.AssetFieldValidationResult[] assetFieldValidationResults = HardwareAssetInterface.AssetValidation(baseBoardInfo, smbiosBaseBoard, out errorCountTypeIns);

        for (int j = 0; j < assetFieldValidationResults.Length; j++) {
          ui.AppendData(string.Format("{0,-60}{1,-10}{2,-40}{3,-40}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].Valid, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue), _normalFont, _normalColor);
          if (!assetFieldValidationResults[j].Valid) {
            conflicts.AppendFormat("{0,-60}{1,-10}{2,-20}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue);
          }
        }

        errorCount += errorCountTypeIns;
      }

      ui.AppendData(string.Format("\n{0}", "# of Error(s):"), _headingFont, _headingColor);
      ui.AppendData(string.Format(" {0}\n", errorCount), _normalFont, _normalColor);

      return errorCount;
    }

    // Display Processor Asset Information validation results.
    private int DisplayProcessorAssetValidation(BiosTablesUI1 ui) {
      // Same positional pairing and single count error as the BIOS section. Processor order in the
      // asset array must match the order of the SMBIOS structures for the field comparison to be
      // meaningful.
      int errorCount = 0;

      ui.AppendData("\nProcessor\n", _subTitleFont, _subTitleColor);
      ui.AppendData(string.Format("\n{0,-60}{1,-10}{2,-40}{3,-40}\n", "", "Match", "Hardware Asset Information", string.Format("SMBIOS Table (Type {0})", (uint)BiosTables.SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION)), _headingFont, _headingColor);
      ui.AppendData(string.Format("{0,-60}", "# of Types Found"), _headingFont, _headingColor);

      Processor[] processors = _amtOriginatedHAInfo.CPUs;
      ArrayList smbiosTypes = _smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION];
      ui.AppendData(string.Format("{0,-10}{1,-40}{2,-40}\n", processors.Length == smbiosTypes.Count, processors.Length, smbiosTypes.Count), _normalFont, _normalColor);
      errorCount += (processors.Length == smbiosTypes.Count) ? 0 : 1;

      for (int i = 0; i < processors.Length && i < smbiosTypes.Count; i++) {
        ui.AppendData(string.Format("\n{0}\n", "Type Entry " + (i + 1).ToString() + " Fields:"), _headingFont, _headingColor);

        Processor processorInfo = processors[i];
        BiosTables.SMBIOS_PROCESSOR_INFORMATION smbiosProcessor = (BiosTables.SMBIOS_PROCESSOR_INFORMATION)smbiosTypes[i];

        int errorCountTypeIns;
        HardwareAssetInterface.AssetFieldValidationResult[] assetFieldValidationResults = HardwareAssetInterface.AssetValidation(processorInfo, smbiosProcessor, out errorCountTypeIns);

        for (int j = 0; j < assetFieldValidationResults.Length; j++) {
          ui.AppendData(string.Format("{0,-60}{1,-10}{2,-40}{3,-40}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].Valid, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue), _normalFont, _normalColor);
          if (!assetFieldValidationResults[j].Valid) {
            conflicts.AppendFormat("{0,-60}{1,-10}{2,-20}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue);
          }
        }

        errorCount += errorCountTypeIns;
      }

      ui.AppendData(string.Format("\n{0}", "# of Error(s):"), _headingFont, _headingColor);
      ui.AppendData(string.Format(" {0}\n", errorCount), _normalFont, _normalColor);

      return errorCount;
    }

    // Display Memory Device Asset Information validation results.
    private int DisplayMemoryDeviceAssetValidation(BiosTablesUI1 ui) {
      // Memory modules are paired by BankLabel instead of by position. Duplicate labels on either
      // side add one error each and keep only the first module. SMBIOS entries with Size 0 are
      // skipped as empty slots. Matched pairs are compared field by field. Each module left
      // unmatched on either side adds one more error; for example, asset labels {A, B} against
      // SMBIOS labels {A, C} give no count error (2 == 2), one field comparison for A, and two
      // unmatched errors for B and C.
      int errorCount = 0;

      ui.AppendData("\nMemory Modules\n", _subTitleFont, _subTitleColor);
      ui.AppendData(string.Format("\n{0,-60}{1,-10}{2,-40}{3,-40}\n", "", "Match", "Hardware Asset Information", string.Format("SMBIOS Table (Type {0})", (uint)BiosTables.SMBIOS_TABLE_TYPE.MEMORY_DEVICE)), _headingFont, _headingColor);
      ui.AppendData(string.Format("{0,-60}", "# of Types Found"), _headingFont, _headingColor);

      // Create memory module type dictionary with bank label as a key:
      var haMemModules = new Dictionary<string, MemoryModule>();
      // string.Format turns a null BankLabel into an empty string, so all modules without a label
      // share one key and count as duplicates.
      foreach (var module in _amtOriginatedHAInfo.MemoryModules) {
        string key = string.Format("{0}", module.BankLabel);

        if (haMemModules.ContainsKey(key)) {
          ui.AppendData(string.Format("{0,-60}", "Memory Module with Serial Number " + key + " already found in asset"),
              _headingFont, _headingColor);
          errorCount += 1;
        } else {
          haMemModules[key] = module;
        }
      }

      // Create SMBIOS memory module type dictionary with bank label as a key:
      ArrayList biosMemModules = _smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.MEMORY_DEVICE];

      var smbiosMemModules = new Dictionary<string, BiosTables.SMBIOS_MEMORY_DEVICE>();
      foreach (BiosTables.SMBIOS_MEMORY_DEVICE module in biosMemModules) {
        // A Size of 0 marks a slot with no module installed. Such entries are left out of both the
        // count and the pairing, so they never produce "missing" errors.
        if (module._tableData.Size == 0)
          continue; // empty slot

        string key = string.Format("{0}", module.GetBankLabel());

        if (smbiosMemModules.ContainsKey(key)) {
          ui.AppendData(string.Format("{0,-60}", "Memory Module with Serial Number " + key + " already found in Bios"),
              _headingFont, _headingColor);
          errorCount += 1;
        } else {
          smbiosMemModules[key] = module;
        }
      }

      ui.AppendData(string.Format("{0,-10}{1,-40}{2,-40}\n", haMemModules.Count == smbiosMemModules.Count, haMemModules.Count, smbiosMemModules.Count), _normalFont, _normalColor);
      // This count check uses the deduplicated and empty-slot-filtered dictionaries, not the raw
      // array lengths.
      errorCount += (smbiosMemModules.Count == haMemModules.Count) ? 0 : 1;

      int recordCounter = 0;
      // Working copies from which matched keys are removed; whatever stays in them afterwards is
      // the set of unmatched modules on each side.
      var modulesToLookup = new Dictionary<string, MemoryModule>(haMemModules);
      var lookupModules = new Dictionary<string, BiosTables.SMBIOS_MEMORY_DEVICE>(smbiosMemModules);

      foreach (KeyValuePair<string, MemoryModule> pair in haMemModules) {
        BiosTables.SMBIOS_MEMORY_DEVICE smbiosMemModule = null;

        // Modules that exist only on the asset side are skipped here and reported later through
        // modulesToLookup.
        if (smbiosMemModules.ContainsKey(pair.Key)) smbiosMemModule = smbiosMemModules[pair.Key];

        if (smbiosMemModule == null)
          continue;

        // recordCounter numbers only the matched pairs, so "Type Entry" labels stay consecutive
        // even when some modules are skipped.
        ++recordCounter;

        ui.AppendData(string.Format("\n{0}\n", "Type Entry " + recordCounter.ToString() + " Fields:"), _headingFont, _headingColor);

        int errorCountTypeIns;
        HardwareAssetInterface.AssetFieldValidationResult[] assetFieldValidationResults = HardwareAssetInterface.AssetValidation(pair.Value, smbiosMemModule, out errorCountTypeIns);

        for (int j = 0; j < assetFieldValidationResults.Length; j++) {
          ui.AppendData(string.Format("{0,-60}{1,-10}{2,-40}{3,-40}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].Valid, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue), _normalFont, _normalColor);
          if (!assetFieldValidationResults[j].Valid) {
            conflicts.AppendFormat("{0,-60}{1,-10}{2,-20}\n", "  " + assetFieldValidationResults[j].FieldName, assetFieldValidationResults[j].AssetValue, assetFieldValidationResults[j].SmbiosValue);
          }
        }

        errorCount += errorCountTypeIns;

        modulesToLookup.Remove(pair.Key);
        lookupModules.Remove(pair.Key);
      }

      // Each leftover key counts as one error, in addition to the single count-mismatch error
      // added above.
      int memCountErr = modulesToLookup.Count + lookupModules.Count;

      if (memCountErr != 0) {
        ui.AppendData(string.Format("{0,-60}", modulesToLookup.Count + " Memory Modules found in Hardware Asset Information are missing in SMBIOS table"),
            _headingFont, _headingColor);
        foreach (KeyValuePair<string, MemoryModule> pair in modulesToLookup) {
          // The Value shown is whatever the module type's ToString returns.
          ui.AppendData(string.Format("{0,-60}", "\nKey: " + pair.Key + "\nValue: " + pair.Value + "\n"),
              _headingFont, _headingColor);
        }

        ui.AppendData(string.Format("{0,-60}", lookupModules.Count + " Memory Modules found in SMBIOS table are missing in Hardware Asset Information"),
            _headingFont, _headingColor);
        foreach (KeyValuePair<string, BiosTables.SMBIOS_MEMORY_DEVICE> pair in lookupModules) {
          ui.AppendData(string.Format("{0,-60}", "\nKey: " + pair.Key + "\nValue: " + pair.Value + "\n"),
              _headingFont, _headingColor);
        }

        errorCount += memCountErr;
      }

      ui.AppendData(string.Format("\n{0}", "# of Error(s):"), _headingFont, _headingColor);
      ui.AppendData(string.Format(" {0}\n", errorCount), _normalFont, _normalColor);

      return errorCount;
    }

    // Display vPro Asset Information validation results.
    private int DisplayVProAssetValidation(
      BiosTablesUI1 ui) {
      // Keeps only the INTEL_VPRO entries whose StructureIdentifier equals the fixed constant
      // below, then expects exactly one of them. Only the first remaining entry is compared, so
      // with no match smbiosTypes[0] throws and the validation pass fails.
      int errorCount = 0;

      ui.AppendData("\nvPro Verification Table\n", _subTitleFont, _subTitleColor);
      ui.AppendData(string.Format("\n{0,-60}{1,-10}{2,-40}{3,-40}\n", "", "Match",
          "Hardware Asset Information",
          string.Format("SMBIOS Table (vPro Specific Type {0})",
              (uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_VPRO)),
          _headingFont, _headingColor);
      ui.AppendData(string.Format("{0,-60}", "# of Types Found"), _headingFont, _headingColor);

      VproVerificationTable vvt = _amtOriginatedHAInfo.VproTable;
      ArrayList smbiosTypes = _smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_VPRO];
      ArrayList types = new ArrayList();
      // The foreach casts every element of the slot to SMBIOS_INTEL_VPRO, so an element of another
      // type would throw InvalidCastException.
      foreach (BiosTables.SMBIOS_INTEL_VPRO type in smbiosTypes) {
        if (type._tableData.StructureIdentifier == 1869762678u)
          types.Add(type);
      }
      smbiosTypes = types;

      ui.AppendData(string.Format("{0,-10}{1,-40}{2,-40}\n", 1 == smbiosTypes.Count, 1, smbiosTypes.Count), _normalFont, _normalColor);
      errorCount += (1 == smbiosTypes.Count) ? 0 : 1;

      ui.AppendData(string.Format("\n{0}\n", "Type Entry " + (1).ToString() + " Fields:"), _headingFont, _headingColor);

      int errorCountTypeIns;
      BiosTables.SMBIOS_INTEL_VPRO smbiosVpro = (BiosTables.SMBIOS_INTEL_VPRO)smbiosTypes[0];
      HardwareAssetInterface.AssetFieldValidationResult[] assetFieldValidationResults = HardwareAssetInterface.AssetValidation(vvt, smbiosVpro, out errorCountTypeIns);

      for (int i = 0; i < assetFieldValidationResults.Length; i++) {
        ui.AppendData(string.Format("{0,-60}{1,-10}{2,-40}{3,-40}\n", "  " + assetFieldValidationResults[i].FieldName, assetFieldValidationResults[i].Valid, assetFieldValidationResults[i].AssetValue, assetFieldValidationResults[i].SmbiosValue), _normalFont, _normalColor);
        if (!assetFieldValidationResults[i].Valid) {
          conflicts.AppendFormat("{0,-60}{1,-10}{2,-20}\n", "  " + assetFieldValidationResults[i].FieldName, assetFieldValidationResults[i].AssetValue, assetFieldValidationResults[i].SmbiosValue);
        }
      }

      errorCount += errorCountTypeIns;

      ui.AppendData(string.Format("\n{0}", "# of Error(s):"), _headingFont, _headingColor);
      ui.AppendData(string.Format(" {0}\n", errorCount), _normalFont, _normalColor);

      return errorCount;
    }

    // Display Amt Asset Information validation results.
    private int DisplayAmtAssetValidation(BiosTablesUI1 ui) {
      // Same single-instance rule as the computer system: one asset record against the first
      // INTEL_AMT structure, with one error if the SMBIOS count is not exactly one.
      int errorCount = 0;

      ui.AppendData("\nIntel AMT Information\n", _subTitleFont, _subTitleColor);
      ui.AppendData(string.Format("\n{0,-60}{1,-10}{2,-40}{3,-40}\n", "", "Match", "Hardware Asset Information", string.Format("SMBIOS Table (Type {0})", (uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_AMT)), _headingFont, _headingColor);
      ui.AppendData(string.Format("{0,-60}", "# of Types Found"), _headingFont, _headingColor);

      AmtInformation amt = _amtOriginatedHAInfo.AmtInfo;
      const int cAmtInfoCount = 1;
      ArrayList smbiosTypes = _smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_AMT];
      ui.AppendData(string.Format("{0,-10}{1,-40}{2,-40}\n", cAmtInfoCount == smbiosTypes.Count, cAmtInfoCount, smbiosTypes.Count), _normalFont, _normalColor);
      errorCount += (cAmtInfoCount == smbiosTypes.Count) ? 0 : 1;

      ui.AppendData(string.Format("\n{0}\n", "Type Entry " + (1).ToString() + " Fields:"), _headingFont, _headingColor);
      int errorCountTypeIns;
      BiosTables.SMBIOS_INTEL_AMT smbiosAmt = (BiosTables.SMBIOS_INTEL_AMT)smbiosTypes[0];
      HardwareAssetInterface.AssetFieldValidationResult[] assetFieldValidationResults = HardwareAssetInterface.AssetValidation(amt, smbiosAmt, out errorCountTypeIns);

      for (int i = 0; i < assetFieldValidationResults.Length; i++) {
        ui.AppendData(string.Format("{0,-60}{1,-10}{2,-40}{3,-40}\n", "  " + assetFieldValidationResults[i].FieldName, assetFieldValidationResults[i].Valid, assetFieldValidationResults[i].AssetValue, assetFieldValidationResults[i].SmbiosValue), _normalFont, _normalColor);
        if (!assetFieldValidationResults[i].Valid) {
          conflicts.AppendFormat("{0,-60}{1,-10}{2,-20}\n", "  " + assetFieldValidationResults[i].FieldName, assetFieldValidationResults[i].AssetValue, assetFieldValidationResults[i].SmbiosValue);
        }
      }

      errorCount += errorCountTypeIns;

      ui.AppendData(string.Format("\n{0}", "# of Error(s):"), _headingFont, _headingColor);
      ui.AppendData(string.Format(" {0}\n", errorCount), _normalFont, _normalColor);

      return errorCount;
    }

    // Display SMBIOS  table structure information capturing changes in hardware configuration.
    private void DisplaySmbiosHwConfigChanges(BiosTablesUI1 ui, string smbiosFileName1, string smbiosFileName2,
      BiosTables.ENUM_VALUE_DESC[] smbiosTableTypesDesc) {
      // Parses the same table types from two SMBIOS files into local arrays, leaving the static
      // _smbiosTables untouched. It first prints a table of before and after counts per type. It
      // then lists every structure in the second file that ExistSmbiosTable cannot find in the
      // first file's list for the same type. Structures removed from the second file show up only
      // as a change in the count table.
      try {
        var tables1 = new ArrayList[132];
        var tables2 = new ArrayList[132];

        uint iType;
        string desc;
        bool tableCountChg = false;
        bool anyTableChg = false;

        ui.AppendData("System Management BIOS (SMBIOS) After Hardware Configuration\n", _titleFont, _titleColor);

        ui.AppendData("\nChanges in the number of SMBIOS Structure Tables\n", _subTitleFont, _subTitleColor);
        ui.AppendData(string.Format("\n{0,-35}{1,10}{2,8}{3,17}{4,17}\n",
            "Table Type Name", "Table Type", "Changed", "# Found (Before)", "# Found (After)"), _headingFont, _headingColor);

        for (int entryWithinTable = 0; entryWithinTable < smbiosTableTypesDesc.Length; entryWithinTable++) {
          // As in GetSmbiosTables, each descriptor value is used both as the array index and as
          // the byte-cast table type, so it must be below 132.
          iType = smbiosTableTypesDesc[entryWithinTable].Value;
          desc = smbiosTableTypesDesc[entryWithinTable].Description;
          tables1[iType] = BiosTables.GetSmbiosTables((BiosTables.SMBIOS_TABLE_TYPE)(byte)iType, smbiosFileName1, BiosTables.CPTSMBIOSTableFactory.Factory);

          tables2[iType] = BiosTables.GetSmbiosTables((BiosTables.SMBIOS_TABLE_TYPE)(byte)iType, smbiosFileName2, BiosTables.CPTSMBIOSTableFactory.Factory);

          if (tables1[iType].Count != tables2[iType].Count) {
            tableCountChg = true;
          }

          ui.AppendData(string.Format("{0,-35}{1,10}{2,8}{3,17}{4,17}\n",
              desc, iType, tables1[iType].Count != tables2[iType].Count, tables1[iType].Count, tables2[iType].Count), _normalFont, _normalColor);
        }

        if (tableCountChg) {
          ui.AppendData("\nChanges found in the number of SMBIOS Structure Tables: TRUE.\n", _headingFont, _headingColor);
        } else {
          ui.AppendData("\nChanges found in the number of SMBIOS Structure Tables: FALSE.\n", _headingFont, _headingColor);
        }

        for (int i = 0; i < smbiosTableTypesDesc.Length; i++) {
          iType = smbiosTableTypesDesc[i].Value;
          desc = smbiosTableTypesDesc[i].Description;

          for (int j = 0; j < tables2[iType].Count; j++) {
            // A structure counts as new when no entry of the same type in the first file matches
            // it, whatever its position.
            if (!BiosTables.ExistSmbiosTable(tables2[iType][j], tables1[iType])) {
              anyTableChg = true;

              // The type heading is written only when the new structure is the first entry of its
              // type; the per-entry heading below appears whenever the type has more than one
              // entry.
              if (j == 0) {
                ui.AppendData(string.Format("\n{0} - Type {1} <NEW>\n", desc, iType), _subTitleFont, _subTitleColor);
              }

              if (tables2[iType].Count > 1) {
                ui.AppendData(string.Format("\n{0} - Type {1} (Entry {2}) <NEW>\n",
                    desc, iType, j + 1), _headingFont, _headingColor);
              }

              ui.AppendData("\n" + tables2[iType][j].ToString(), _normalFont, _normalColor);
            }
          }
        }

        if (!anyTableChg) {
          ui.AppendData("\nCompare SMBIOS Table Structures to " + "content before hardware configuration\n", _subTitleFont, _subTitleColor);
          ui.AppendData("\nNO CHANGES FOUND.\n", _headingFont, _headingColor);
        }

        // The red warning appears only when neither the counts nor any structure changed.
        if (!tableCountChg && !anyTableChg) {
          ui.AppendData("\nNo changes found in SMBIOS Table Structures " + "after hardware configuration.\n", _subTitleFont, Color.Red);
        }
      } catch (Exception e) {
        throw new Exception("Failed to display changes found in SMBIOS Table Structures " + "after hardware configuration due to the following:\n" + e.Message);
      }
    }

    /// <summary>
    /// Copies the SMBIOS binary from the SUT share to TmsTestCaseLocalPath, replacing any earlier
    /// copy, then parses it into _smbiosTables and shows a report dialog on the main thread. It
    /// returns the operator's answer, or false if building or showing the dialog failed.
    /// </summary>
    private bool displaySMBios(ref IResultLogger logger) {
      string fileNameLocalBin = TmsTestCaseLocalPath + "\\" + SmbiosBinFileName;

      //copy to local TMS
      if (!Directory.Exists(TmsTestCaseLocalPath))
        Directory.CreateDirectory(TmsTestCaseLocalPath);

      if (File.Exists(fileNameLocalBin))
        File.Delete(fileNameLocalBin);

      string filePathRemote = SmbiosBinFileName;
      // The remote address is the default host network address from ConfigSystemBlock, and the
      // default OS user supplies the credentials. The file name alone is the remote path because
      // the share itself points at the folder.
      FileManagement.CopyRemoteFileToLocalFile(filePathRemote,
          fileNameLocalBin,
          remoteShareName: SutTestCaseShareName,
          remoteAddress: this.ConfigSystemBlock?.OsData?.HostNetworks?.Default?.Address,
          remoteUserName: this.ConfigSystemBlock.OsData.Users.DefaultUser.UserName,
          remoteUserPassword: this.ConfigSystemBlock.OsData.Users.DefaultUser.Password);

      //display from local TMS
      string smbiosFileName = TmsTestCaseLocalPath + "\\" + SmbiosBinFileName;

      if (!Directory.Exists(TmsTestCaseLocalPath))
        Directory.CreateDirectory(TmsTestCaseLocalPath);


      // The ref parameter cannot be captured by the lambda, so it is copied into a local first.
      IResultLogger myLogger = logger;
      // Parsing happens before the dialog code runs, so a parse failure throws out of this method
      // into step 2's catch rather than being logged by the lambda.
      GetSmbiosTables(smbiosFileName, BiosTables.SmbiosTableTypesDesc, displaySmbiosEntryPoint: true);
      // Captured local that the lambda sets. The method returns whatever it holds once
      // RunFromMainThread returns.
      bool Gui_res = false; ;
      ThreadContextManager.RunFromMainThread(() => {
        var ui =
          new BiosTablesUI1(testBlockTitle, "Review and verify all the " + "SMBIOS Structure Tables listed below are included and formatted correctly.", "SMBIOS Tables", "Are all the SMBIOS tables listed in the Compliance Guide included and correctly formatted?");

        try {
          uint iType;
          string desc;

          // The SMBIOS version shown in the title is derived from the firmware version in
          // ConfigMeBlock by Helper.SmbiosVersionLabel.
          ui.AppendData("System Management BIOS (SMBIOS) Version " + Helper.SmbiosVersionLabel(ConfigMeBlock.MeInfo.FirmwareVersion) + "\n", _titleFont, _titleColor);

          ui.AppendData("\nSummary of SMBIOS Structure Tables\n", _subTitleFont, _subTitleColor);
          ui.AppendData(string.Format("\n{0,-35}{1,10}{2,15}\n", "Table Type Name", "Table Type", "Number Found"), _headingFont, _headingColor);

          for (int entryWithinTable = 0; entryWithinTable < BiosTables.SmbiosTableTypesDesc.Length; ++entryWithinTable) {
            iType = BiosTables.SmbiosTableTypesDesc[entryWithinTable].Value;
            desc = BiosTables.SmbiosTableTypesDesc[entryWithinTable].Description;
            // Every slot indexed here was filled by GetSmbiosTables from the same
            // SmbiosTableTypesDesc list, so none of them is null.
            ui.AppendData(string.Format("{0,-35}{1,10}{2,15}\n", desc, iType, _smbiosTables[iType].Count == 0 ? "None" : _smbiosTables[iType].Count.ToString()), _normalFont, _normalColor);
          }

          ui.AppendData("\nSMBIOS Entry Point Structure\n", _subTitleFont, _subTitleColor);
          ui.AppendData(string.Format("\n{0}", _smbiosEntryPoint.ToString()), _normalFont, _normalColor);

          for (int entryWithinTable = 0; entryWithinTable < BiosTables.SmbiosTableTypesDesc.Length; ++entryWithinTable) {
            iType = BiosTables.SmbiosTableTypesDesc[entryWithinTable].Value;
            desc = BiosTables.SmbiosTableTypesDesc[entryWithinTable].Description;
            // A type with no structures still gets a heading and a not-available line, so every
            // listed type appears in the detailed section.
            if (_smbiosTables[iType].Count == 0) {
              ui.AppendData(string.Format("\n{0} - Type {1}\n", desc, iType), _subTitleFont, _subTitleColor);
              ui.AppendData("\nNOT AVIALABLE\n", _normalFont, _normalColor);
            }

            for (int j = 0; j < _smbiosTables[iType].Count; j++) {
              if (j == 0) {
                ui.AppendData(string.Format("\n{0} - Type {1}\n", desc, iType), _subTitleFont, _subTitleColor);
              }

              // Entry numbers are shown only when a type has more than one structure.
              if (_smbiosTables[iType].Count > 1) {
                ui.AppendData(string.Format("\n{0} - Type {1} (Entry {2})\n",
                    desc, iType, j + 1), _headingFont, _headingColor);
              }

              ui.AppendData("\n" + _smbiosTables[iType][j].ToString(), _normalFont, _normalColor);
            }
          }
        } catch (Exception ex) {
          myLogger.LogActionAndResult("Display SMBIOS Table form", "FAILURE: " + ex.Message);
          Gui_res = false;
          return;
        }

        try {
          // ShowDialog is modal; ui.Result holds the operator's answer to the question passed to
          // the constructor.
          ui.ShowDialog();
          Gui_res = ui.Result;
        } catch (Exception ex) {
          myLogger.LogActionAndResult("Display SMBIOS Table form", "FAILURE: " + ex.Message);
          Gui_res = false;
        }
      });
      return Gui_res;

    }

    /// <summary>
    /// Shows the rows collected in conflicts by the last validation pass and returns the operator's
    /// yes/no answer, or false if the form fails. Exec uses this answer as the step 7 result.
    /// </summary>
    private bool DisplayConflicts(ref IResultLogger logger) {
      IResultLogger myLogger = logger;
      bool Gui_res = false; 
      ThreadContextManager.RunFromMainThread(() => {
        var ui =
          new BiosTablesUI1(testBlockTitle, "Review and verify all the " + "SMBIOS Structure Tables listed below are included and formatted correctly.", "Conflicts", "Do these conflicts seem OK?");

        try {
          // The header uses tabs while the rows use padded fixed-width columns, so the two only
          // line up roughly.
          ui.AppendData(string.Format("{0}\t\t\t\t\t\t\t{1}{2}\n",
              "  Field Name", "Asset Value", " Smbios Value"), _subTitleFont, _subTitleColor);
          ui.AppendData(conflicts.ToString(), _normalFont, _normalColor);

        } catch (Exception ex) {
          myLogger.LogActionAndResult("Display SMBIOS Table form", "FAILURE: " + ex.Message);
          Gui_res = false;
          return;
        }

        try {
          ui.ShowDialog();
          Gui_res = ui.Result;
        } catch (Exception ex) {
          myLogger.LogActionAndResult("Display SMBIOS Table form", "FAILURE: " + ex.Message);
          Gui_res = false;
        }
      });
      return Gui_res;

    }

    /// <summary>
    /// Checks every type in SmbiosTablesCheckExists for at least one parsed structure and collects
    /// the type numbers of the empty ones. A comma goes before every number after the first, so two
    /// missing types a and b give "Missing Tables: a, b". When none are missing, the text is
    /// replaced with an all-present message and the method returns true.
    /// </summary>
    private bool checkTableExist(ref string resString) {
      var sb = new StringBuilder("Missing Tables: ");
      bool result = true;
      for (int i = 0; i < SmbiosTablesCheckExists.Length; ++i) {
        uint type = (byte)SmbiosTablesCheckExists[i];
        if (_smbiosTables[type].Count == 0) {
          // result is still true only before the first missing type is found, which is why it
          // doubles as the "first item" test for the separator.
          if (!result)
            sb.Append(", ");
          sb.Append(type);
          result = false;
        }
      }
      if (result == true) {
        sb.Clear();
        sb.Append("All BiosTables Tables Exist");
      }

      resString = sb.ToString();
      return result;
    }

    /// <summary>
    /// Returns false with "Missing ASF Table" when there is no INTEL_ASF structure. Otherwise it
    /// checks only the first one against TableExpectedData. Description and SystemID hold string
    /// numbers, which are resolved through the strings that follow the formatted area of
    /// Header.Length bytes. Each failed check adds a label to resString and clears result, so every
    /// mismatch is reported instead of stopping at the first.
    /// </summary>
    private bool VerifyASFTable(ref string resString) {
      if (_smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_ASF].Count == 0) {
        resString = "Missing ASF Table";
        return false;
      }
      resString = "Incorrct Fields: ";
      bool result = true;
      BiosTables.SMBIOS_INTEL_ASF smbiosTable = (BiosTables.SMBIOS_INTEL_ASF)_smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_ASF][0];
      // The string set starts after the formatted area, so its position depends on Header.Length
      // being right even when the length check below fails.
      string[] smbiosTextStrings = BiosTables.GetSmbiosTableTextStrings(smbiosTable, smbiosTable._tableData.Header.Length);

      if (smbiosTable._tableData.Header.Length != BiosTables.SMBIOS_INTEL_ASF.TableExpectedData._length) {
        resString += "Length";
        result = false;
      }

      if (BiosTables.GetSmbiosTableTextString(smbiosTextStrings, smbiosTable._tableData.Description) != BiosTables.SMBIOS_INTEL_ASF.TableExpectedData._description) {
        resString += ", Description";
        result = false;
      }

      if (smbiosTable._tableData.StructureVersion != BiosTables.SMBIOS_INTEL_ASF.TableExpectedData._struct_version) {
        resString += ",Structure Version";
        result = false;
      }

      if (BiosTables.GetSmbiosTableTextString(smbiosTextStrings, smbiosTable._tableData.SystemID) != BiosTables.SMBIOS_INTEL_ASF.TableExpectedData._systemID) {
        resString += ",System ID";
        result = false;
      }

      // The attribute flags are compared as text produced by AttributesToString, not as raw bits.
      if (smbiosTable.AttributesToString() != BiosTables.SMBIOS_INTEL_ASF.TableExpectedData._attribute) {
        resString += ",System ID";
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Checks the first INTEL_AMT structure against TableExpectedData: type, length, signature,
    /// support and enable values, extended data, and the two low bits of OEMCapabilities1. Each
    /// mismatch adds a label to resString; a missing table returns false with its own message.
    /// </summary>
    private bool VerifyAMTTable(ref string resString) {
      if (_smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_AMT].Count == 0) {
        resString = "Missing AMT Table";
        return false;
      }
      resString = "Incorrct Fields: ";
      bool result = true;
      BiosTables.SMBIOS_INTEL_AMT smbiosTable = (BiosTables.SMBIOS_INTEL_AMT)_smbiosTables[(uint)BiosTables.SMBIOS_TABLE_TYPE.INTEL_AMT][0];
      string[] smbiosTextStrings = BiosTables.GetSmbiosTableTextStrings(smbiosTable, smbiosTable._tableData.Header.Length);

      if (smbiosTable._tableData.Header.Type != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._type) {
        resString += " Type";
        result = false;
      }

      if (smbiosTable._tableData.Header.Length != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._length) {
        resString += " Length";
        result = false;
      }

      if (smbiosTable._tableData.AMTSignature != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._amtSygnature) {
        resString += "  AMT Signature";
        result = false;
      }

      if (smbiosTable._tableData.AmtSupported != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._amtSupport) {
        resString += " Amt Support Disabled";
        result = false;
      }

      if (smbiosTable._tableData.AmtEnabled != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._amtEnabled) {
        resString += " AMT Disabled";
        result = false;
      }

      if (smbiosTable._tableData.ExtendedData != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._extendedData) {
        resString += " Extended Data";
        result = false;
      }

      // GetBitField is given start bit 0 and length 1 within a byte-sized value, so it yields just
      // bit 0; the next check does the same for bit 1.
      if (Utility.GetBitField(smbiosTable._tableData.OEMCapabilities1, 0, 1, Utility.BYTE_SIZE_BITS) != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._OEMCapabilities1_bit0) {
        resString += " OEMCapabilities1 bit 0 is False";
        result = false;
      }

      if (Utility.GetBitField(smbiosTable._tableData.OEMCapabilities1, 1, 1, Utility.BYTE_SIZE_BITS) != BiosTables.SMBIOS_INTEL_AMT.TableExpectedData._OEMCapabilities1_bit1) {
        resString += " OEMCapabilities1 bit 1 is False";
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Opens an IAMTInstance from the ConfigMeBlock connection and takes the HardwareAssetInfo
    /// snapshot, disposing the instance in every case. If CreateEX itself throws, the exception
    /// leaves before the try and reaches step 6's catch in Exec.
    /// </summary>
    private bool _getHwAsset(ref IResultLogger logger) {

      IAMTInstance amt = AMTInstanceFactory.CreateEX(this.ConfigMeBlock.GetConnectionEx());

      logger.LogAction("Getting HWAsset Data from ME");

      try {
        // The snapshot must be complete before the finally block disposes amt, because the
        // validation methods read only from _amtOriginatedHAInfo afterwards.
        _amtOriginatedHAInfo = new HardwareAssetInfo(amt);
        logger.LogResult("SUCCESS");
        return true;
      } catch (Exception e) {
        logger.LogResult("Failed to Get HWAssetData:" + e.ToString());
        return false;
      } finally {
        amt.Dispose();
      }
    }

    /// <summary>
    /// Builds and saves the validation report on the main thread and returns true only when the
    /// total error count of the last pass is zero. The timestamp in the RTF name gives each run its
    /// own file. An exception inside the lambda is logged there, stored in validationError and
    /// rethrown after RunFromMainThread returns, so step 7's catch in Exec still sees it.
    /// </summary>
    private bool validateHWAsset(ref IResultLogger logger) {
      bool method_res = true;
      string fileName = TmsTestCaseLocalPath + "\\" + HardwareAssetValidRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";
      //display and validate


      if (!Directory.Exists(TmsTestCaseLocalPath))
        Directory.CreateDirectory(TmsTestCaseLocalPath);


      // The ref parameter cannot be captured by the lambda, so a local copy is passed in.
      IResultLogger myLogger = logger;
      Exception validationError = null;
      ThreadContextManager.RunFromMainThread(() => {
        try {
          var ui = new BiosTablesUI1(testBlockTitle, "Review Hardware " + "Asset Information Validation results" + " below.", "Hardware Asset Validation Results");
          // DisplayHardwareAssetValidation clears and fills conflicts, and its result is later
          // overwritten by the assignment below; the section list that follows then clears and
          // refills conflicts, so DisplayConflicts shows only the rows from this second pass.
          method_res = DisplayHardwareAssetValidation(ui, ref myLogger);
          ui.AppendData("Hardware Asset Information Validation Results\n", _titleFont, _titleColor);

          conflicts.Clear();

          int biosErrorCount = DisplayBiosInfoAssetValidation(ui);
          int computerSystemErrorCount = DisplayComputerSystemAssetValidation(ui);
          int baseBoardErrorCount = DisplayBaseBoardAssetValidation(ui);
          int processorErrorCount = DisplayProcessorAssetValidation(ui);
          int memoryModuleErrorCount = DisplayMemoryDeviceAssetValidation(ui);
          int vProErrorCount = DisplayVProAssetValidation(ui);
          int amtErrorCount = DisplayAmtAssetValidation(ui);

          int totalErrorCount = (biosErrorCount + computerSystemErrorCount + baseBoardErrorCount + processorErrorCount
                         + memoryModuleErrorCount + vProErrorCount + amtErrorCount
                         );

          ui.AppendData("\nValidation Result Summary\n\n", _subTitleFont, _subTitleColor);
          ui.AppendData(string.Format("Total # of Error(s):"), _headingFont, _headingColor);
          ui.AppendData(string.Format(" {0}\n\n", totalErrorCount), _normalFont, _normalColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Hardware Asset Type", "Error Count"), _headingFont, _headingColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "BIOS", biosErrorCount), _normalFont, _normalColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Computer System", computerSystemErrorCount), _normalFont, _normalColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Baseboard", baseBoardErrorCount), _normalFont, _normalColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Processor", processorErrorCount), _normalFont, _normalColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Memory Module", memoryModuleErrorCount), _normalFont, _normalColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Intel vPro Verification Table", vProErrorCount), _normalFont, _normalColor);
          ui.AppendData(string.Format("{0,-60}{1,-20}\n", "Intel AMT Information", amtErrorCount), _normalFont, _normalColor);

          myLogger.LogActionAndResult("Hardware Asset Validation Results Summary ", "");
          myLogger.LogActionAndResult("Total # of error(s) ", totalErrorCount.ToString());
          myLogger.LogActionAndResult("# of errors found in BIOS ", biosErrorCount.ToString());
          myLogger.LogActionAndResult("# of errors found in Computer System ", computerSystemErrorCount.ToString());
          myLogger.LogActionAndResult("# of errors found in Baseboard ", baseBoardErrorCount.ToString());
          myLogger.LogActionAndResult("# of errors found in Processor ", processorErrorCount.ToString());
          myLogger.LogActionAndResult("# of errors found in Memory Module ", memoryModuleErrorCount.ToString());
          myLogger.LogActionAndResult("# of errors found in vPro Verification Table ", vProErrorCount.ToString());
          myLogger.LogActionAndResult("# of errors found in AMT Verification Table ", amtErrorCount.ToString());
          // This is the value the method returns, unless the catch below sets it to false.
          method_res = totalErrorCount == 0;

          // The form is filled and saved to the RTF file but not shown here; the operator only
          // sees the conflicts dialog if Exec calls DisplayConflicts.
          ui.SaveData(fileName);
          myLogger.LogActionAndResult("Location of Hardware Asset Information" + " Validation Results Rich Text Format File ", fileName);
          myLogger.LogActionAndResult("Hardware Asset Information matches SMBIOS Table " + "Structures ", method_res ? "Yes (PASS)" : "No (FAIL)");
        } catch (Exception ex) {
          myLogger.LogActionAndResult("HW Asset validation", "Failure:\n" + ex.Message);
          method_res = false;
          validationError = ex;
        }
      });
      if (validationError != null)
        throw new Exception(validationError.Message, validationError);
     return method_res;
    }

    #endregion Private Methods
  }
}
