/*
 * Runs the ASF! Description Table checks as numbered test steps, with TestStep choosing one per
 * Exec call. Step 1 runs on the system under test: it reads the ACPI ASF! table through
 * GetSystemFirmwareTable and writes it, prefixed by its length, into a freshly created Windows
 * share. Steps 2 and 18 copy that file into the TMS log folder, parse it into the static
 * _asfInfoRecords array and save an RTF view; steps 3 to 14 then check those records against an
 * answer sheet or through user dialogs. Steps 15 to 17 read capabilities from AMT over WS-Man into
 * static fields, so later steps rely on earlier ones having run in the same process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Security.AccessControl;
using System.Text;
using Intel.PeTS.TDK;
using OSUtils;
using Utils.ResultsLog;
using Utils;
using Utils.Exceptions;
using Utils.Configuration;
using lanmeNia;
using static lanmeNia.BiosTables;
using Intel.Management.Wsman;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using AMT_SW_GUI;
using ConfigMe.DataStructure.Blocks;
using ConfigCore.DataStructure.Blocks;
using Amt;
using ConfigMe.DataStructure;

namespace PIBiosTables
{
    [TestBlock(Name = "TBAsfTablesGeneration", Description = "Test ASF Tables Generation.")]
    public partial class TBAsfTablesGeneration : ITestBlock, IManualOrAutomatedTeststep, IDisposable
    {
        /// <summary>
        /// Static logger shared by every instance. GetASFTable writes the byte count returned by
        /// its second firmware-table call here, and the outer catch in Exec passes it to
        /// ReportUserAndDebugLog.
        /// </summary>
        static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(TBAsfTablesGeneration));

        /// <summary>
        /// Boot capabilities read from AMT by GetRcCapabilities. Because the field is static, the
        /// value outlives the test-block instance that filled it, which is how step 15 hands it to
        /// steps 16 and 17. Both of those steps treat null as "step 15 has not run yet" and fail
        /// with a message instead of reading it.
        /// </summary>
        static Intel.Manageability.BootControl.BootCapabilities RemoteControlCapabilities = null;
        /// <summary>
        /// Power-state codes reported by AMT, appended by GetRcCapabilities. Entries are only ever
        /// added and never cleared, so running step 15 twice leaves duplicates. The Contains checks
        /// in the comparison give the same answer with or without duplicates. An empty list makes
        /// every AMT power-state value false.
        /// </summary>
        static List<PowerStates> PowerStatesSupported = new List<PowerStates>();

        /// <summary>
        /// Parsed ASF information records, one slot per record type, indexed by the numeric
        /// ASF_RECORD_TYPE value. The field stays null until step 2 or 18 parses the binary file,
        /// and most later steps check for null first and fail with a hint to run the first steps. A
        /// slot stays null when the table has no record of that type.
        /// </summary>
        static Object[] _asfInfoRecords = null;

        /// <summary>
        /// Backing field for SutTestCaseSharePath. It holds the full local folder path built by the
        /// setter, not the bare value that was assigned.
        /// </summary>
        private string _sutTestCaseSharePath;
        /// <summary>
        /// Set by step 1 to the Path of the share it creates, so SharePathOutput reports where the
        /// binary file was written.
        /// </summary>
        private string _sharePathOutput;
        private string _sharePathInput;

        /// <summary>
        /// When true, the checks compare the parsed tables with values from AnswerSheet instead of
        /// opening dialogs. It also decides IsManual, and step 2 loads the sheet path only when it
        /// is set.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        /// <summary>
        /// Passed to AnswerSheet.AnswerSheetPath in step 2, right after the sheet is cleared. No
        /// other place in this class applies it.
        /// </summary>
        public string AnswerSheetPath { get; set; }


        #region TDK properties
        /// <summary>
        /// Will contain details about the current TDK test context such as log directory, current system etc.
        /// </summary>
        public TestContext TestContext { get; set; }

        /// <summary>
        /// configuration of the system controlled in the test
        /// </summary>
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// Gets the configuration of this test block from the  validation Server
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Test Step to perform. starts from 1 to n.
        /// </summary>
        public int TestStep { get; set; }

        /// <summary>
        /// Table identifier passed, together with the ACPI provider, to both GetSystemFirmwareTable
        /// calls in GetASFTable so that they select the ASF! table.
        /// </summary>
        public const int ASF_SIGNATURE = 0x21465341;

        /// <summary>
        /// SUT Test Step; Indicator whether 'TestStep' is to be run on the SUT vs. run on the TMS.
        /// </summary>
        /// <remarks>
        /// Default:    false
        /// </remarks>
        public bool SutTestStep { get; set; }

        /// <summary>
        /// Create an path on the on the SUT that will be shared.
        /// </summary>
        public string SutTestCaseSharePath
        {
            get {
                return _sutTestCaseSharePath;
            }
            set {
                // The setter prefixes the assigned value with the absolute form of "." from
                // Utility.GetAbsolutePath and a backslash, so the getter never returns exactly
                // what was assigned. A value that is already absolute still gets the prefix. Step
                // 1 deletes and recreates the resulting folder on every run.
                _sutTestCaseSharePath = Utility.GetAbsolutePath(".") + "\\" + value;
            }
        }

        /// <summary>
        /// Name of the share that will be created on the SUT.
        /// It will have read/write permissions and will save the binary files of different BIOS components.
        /// This will then be accessed by the TDK to read those files in the corresponding TMS.
        /// </summary>
        public string SutTestCaseShareName { get; set; }

        /// <summary>
        /// TMS log directory path.
        /// </summary>
        public string TmsTestCaseLocalPath { get; set; }


        /// <summary>
        /// Asf Desc Table binary file name
        /// </summary>
        public string AsfDescBinFileName { get; set; }

        /// <summary>
        /// Asf Desc Table rich text format file name
        /// </summary>
        public string AsfDescRtfFileName { get; set; }

        /// <summary>
        /// Rmcp Valid Table rich text format file name
        /// </summary>
        public string RmcpValidRtfFileName { get; set; }

        /// <summary>
        /// Title of every BiosTablesUI1 form opened by the ASF checks, except the OEM capabilities
        /// form, which uses _RemoteControlTitle instead.
        /// </summary>
        private readonly string testBlockTitle = "ASF Tables Generation";
        /// <summary>
        /// Data title of the parse form in parseBinASF. validateAsfInfoData appends " -" and the
        /// record name to it for its own form.
        /// </summary>
        private readonly string dataDisplayTitle = "ASF! Description Table";
        private readonly string _RemoteControlTitle = "Remote Control Capabilities";

        /// <summary>
        /// Test block result output path on the SUT. This is a windows share path.
        /// </summary>
        public string SharePathOutput
        {
            get
            {
                return _sharePathOutput;
            }
            set
            {
                _sharePathOutput = value;
            }
        }

        /// <summary>
        /// Test block input path on the SUT. This is a windows share path.
        /// </summary>
        public string SharePathInput
        {

            get
            {
                return _sharePathInput;
            }
            set {
                _sharePathInput = value;
            }
        }

        public bool IsManual
        {
            // A run is manual exactly when no answer sheet is used. In that case the check methods
            // open dialogs and the result depends on the user's answer.
            get {return !UseAnswerSheet;}
        }
        #endregion // TDK properties

        #region Constructor and destructor
        /// <summary>
        /// Constructor, used in SUT script calling
        /// </summary>
        public TBAsfTablesGeneration()
        {
            // A TestStep of 0 matches no case in Exec. The caller must set a step from 1 to 18
            // before calling Exec, or the default branch throws and Exec returns false.
            TestStep = 0;
            SutTestStep = false;
        }

        enum ResultID
        {
            ID1,
            ID2
        }

        /// <summary>
        /// The numbers match the codes parsed from the PowerStatesSupported WS-Man property in
        /// GetRcCapabilities. Casting a code that is not listed here still succeeds and yields an
        /// unnamed value. Only PowerCycleOffSoft, OffSoft, On and MasterBusReset take part in the
        /// BIOS comparison.
        /// </summary>
        public enum PowerStates
        {
            Other = 1,
            On = 2,
            SleepLigth = 3,
            SleepDeep = 4,
            PowerCycleOffSoft = 5,
            OffHard = 6,
            HibernateOffSoft = 7,
            OffSoft = 8,
            PowerCycleOffHard = 9,
            MasterBusReset = 10,
            DiagnosticInterruptNmi = 11,
            OffSoftgraceful = 12,
            OffHardGraceful = 13,
            MasterBusResetGraceful = 14,
            PowerCycleOffSoftGraceful = 15,
            PowerCycleOffHardGraceful = 16
        }


        #endregion // Constructor

        #region Fonts and Colors

        /// <summary>
        /// These fonts belong to this instance and are released in Dispose(true). Text appended to
        /// the forms uses one of these four font and colour pairs: title, sub-title, heading or
        /// normal.
        /// </summary>
        private System.Drawing.Font _titleFont = new System.Drawing.Font("Courier New", 14, System.Drawing.FontStyle.Bold);
        private System.Drawing.Color _titleColor = Color.DarkBlue;

        private System.Drawing.Font _subTitleFont = new System.Drawing.Font("Courier New", 12, System.Drawing.FontStyle.Bold);
        private System.Drawing.Color _subTitleColor = Color.Blue;

        private System.Drawing.Font _headingFont = new System.Drawing.Font("Courier New", 10, System.Drawing.FontStyle.Bold);
        private System.Drawing.Color _headingColor = Color.Black;

        private System.Drawing.Font _normalFont = new System.Drawing.Font("Courier New", 10, System.Drawing.FontStyle.Regular);
        private System.Drawing.Color _normalColor = Color.Black;

        #endregion // end of Fonts and Colors
        #region Exec method

        /// <summary>
        /// Method to execute the test case.
        /// </summary>
        /// <param name="logger">Object that enables logging capability.</param>
        /// <returns>True if the overall test result has passed. False otherwise.</returns>
        /// <exception cref="ArgumentNullException">ArgumentNullException: Thrown when the "logger" argument evaluates to null.</exception>
        public bool Exec(ref IResultLogger logger)
        {
            // Runs exactly one step, chosen by TestStep. Each failure path inside a step sets
            // testPass to false and breaks out of the switch. Any exception that escapes a step,
            // including the one from the default branch, is reported by the outer catch and turns
            // into false. The logger is checked first because every step writes through it.
            if (logger == null) { throw new ArgumentNullException("logger"); }
            bool testPass = false;

            try
            {
                // NalwinWrapper is initialized only for steps marked as running on the SUT. The
                // finally block calls Exit whatever this flag was.
                if (SutTestStep)
                {
                    NalwinWrapper.Initialize();
                }

                switch (TestStep)
                {
                    //***************************************************************************
                    // SUT - Read ASF! Description Table from BIOS and save raw content to file.
                    //***************************************************************************                    
                    case 1: //Read ASF! Description Table from BIOS and save raw content to file.
                        // Step 1 runs on the SUT and rebuilds the share from scratch. An existing
                        // share with the same name is removed and its folder deleted recursively,
                        // so files from an earlier run never survive into the new share.
                        logger.LogAction("Obtain ASF! Description Table from SUT and save raw content to a binary file " );

                        if (WindowsShare.Exists(SutTestCaseShareName))
                        {
                            WindowsShare.DeleteAllSharesWithName(SutTestCaseShareName);
                        }

                        if (Directory.Exists(SutTestCaseSharePath))
                        {
                            Directory.Delete(SutTestCaseSharePath, true);
                        }

                        Directory.CreateDirectory(SutTestCaseSharePath);

                        WindowsShare.SHARE_STATUS_CODE outputStatus;
                        // The share is created on the folder just made, with read access. The file
                        // path is then built from the share's own Path property rather than from
                        // SutTestCaseSharePath.
                        WindowsShare windowOutputShare = new WindowsShare(SutTestCaseSharePath, SutTestCaseShareName, WindowsShare.SHARE_TYPE.DISK_DRIVE, "", out outputStatus, WindowsShare.AccessLevel.Read);
                        string filePath = string.Format(@"{0}\{1}", windowOutputShare.Path, AsfDescBinFileName);
                        // File layout expected on the TMS side: a 4-byte little-endian length
                        // written by BinaryWriter.Write(int), followed by the raw table bytes. A
                        // 120-byte table gives a 124-byte file.
                        using (FileStream stream = File.Create(filePath))
                        {
                            using (BinaryWriter writer = new BinaryWriter(stream))
                            {
                                byte[] asfTable = GetASFTable();
                                // A null table means the firmware reported no ASF! table. The step
                                // logs that ASF is disabled, and the break leaves the switch with
                                // testPass false once the using blocks have closed the still-empty
                                // file.
                                if (asfTable == null)
                                {
                                    logger.LogResult("ASF Support is disabled in the Bios");
                                    testPass = false;
                                    break;
                                }

                                File.SetAccessControl(filePath, new FileSecurity(filePath, AccessControlSections.Access));
                                writer.Write(asfTable.Length);
                                writer.Write(asfTable);
                            }
                        }
                        // Recorded so that SharePathOutput reports the share path after step 1 has
                        // succeeded.
                        _sharePathOutput = windowOutputShare.Path;
                        logger.LogResult("SUCCESS");
                        testPass = true;
                        break;

                    //******************************************
                    // TMS Copy ASF binary file stored on SUT to TMS
                    // ASF Tables parsing and display
                    //******************************************
                    case 2: //After Mebx configuration
                        // Step 2 runs on the TMS. testPass starts true and is lowered by the first
                        // failing stage: the copy, the parse or the watchdog check. Each failure
                        // breaks out, so later stages do not run after an earlier one has failed.
                        testPass = true;

                        //Here we copy raw bios structures from SUT to TMS
                        try
                        {
                            // Later answer-sheet steps read AnswerSheet.ASFAnswerSheet. Step 2 is
                            // the only step here that clears the sheet and points it at
                            // AnswerSheetPath.
                            if (UseAnswerSheet)
                            {
                                AnswerSheet.Clear();
                                AnswerSheet.AnswerSheetPath = AnswerSheetPath;
                            }

                            // The local folder is built in two levels: the results location plus
                            // the test's log directory, then a sub-folder named after the SUT
                            // share. Each level is created when missing.
                            TmsTestCaseLocalPath = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory);
                            if (!Directory.Exists(TmsTestCaseLocalPath))
                            {
                                Directory.CreateDirectory(TmsTestCaseLocalPath);
                            }

                            TmsTestCaseLocalPath = Path.Combine(TmsTestCaseLocalPath, SutTestCaseShareName);
                            if (!Directory.Exists(TmsTestCaseLocalPath))
                            {
                                Directory.CreateDirectory(TmsTestCaseLocalPath);
                            }

                            // Copies the binary file from the SUT share into the local folder,
                            // using the SUT's default host address and the default user's
                            // credentials from ConfigSystemBlock. Any failure, including a missing
                            // configuration entry, is caught below and fails the step.
                            FileManagement.CopyRemoteFileToLocalFile(
                                      AsfDescBinFileName,
                                      TmsTestCaseLocalPath + "\\" + AsfDescBinFileName,
                                      SutTestCaseShareName,
                                      ConfigSystemBlock?.OsData?.HostNetworks?.Default?.Address,
                                      ConfigSystemBlock.OsData.Users.DefaultUser.UserName,
                                      ConfigSystemBlock.OsData.Users.DefaultUser.Password
                            );
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Copy ASF! Description Table binary file from share on SUT to TMS ", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Copy ASF! Description Table binary file from share on SUT to TMS ", "SUCCESS");

                        // The RTF name carries a timestamp so repeated runs write separate files,
                        // while the binary keeps its fixed name under the share folder.
                        string AsfBinaryPath = TmsTestCaseLocalPath + "\\" + AsfDescBinFileName;
                        string AsfTablePath = TmsTestCaseLocalPath + "\\" + AsfDescRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";

                        try
                        {
                            // Parsing fills _asfInfoRecords. Every later ASF check reads that
                            // array, so a failure here leaves it as it was before the call.
                            this.parseBinASF(AsfBinaryPath, AsfTablePath);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Parsing Binary data", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Parsing Binary data", "SUCCESS. ASF! Description Table in RTF format location:\n" + AsfTablePath);

                        //ask user about the wd value
                        testPass = true;
                        // The watchdog check needs the ASF_INFO record that was just parsed. Its
                        // failure reason comes back through failure and is appended to the logged
                        // result.
                        string failure = "";
                        try {
                            testPass = this.verifyWDVal(ref failure,ref logger);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Support in Watchdog timer", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Support in Watchdog timer", testPass?"SUCCESS":"Failure: " + failure);
                        break;
                    //*******************************************************************************************
                    // Data From Bios: Validating System ID Value
                    //******************************************************************************************
                    case 3:
                        // Steps 3 onward read the static records left by step 2 or 18 in the same
                        // process. Without those records the step fails at once with a hint to run
                        // the first steps.
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating System ID value", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }

                        string failureStr = "";
                        try
                        {
                            // Casting a null slot yields null, and the field access below then
                            // throws. The catch turns that into a failed step.
                            ASF_INFO asfInfo = (ASF_INFO)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_INFO];

                            // Shows the ID in decimal and again as at least four hex digits. For
                            // example, a SystemId of 4660 reads "4660 (0x1234)".
                            string systemIdCurrValStr = string.Format("  {0,-10}: {1} (0x{2:X4})", "System ID", asfInfo._tableData.SystemId, asfInfo._tableData.SystemId);

                            // The answer-sheet comparison is on decimal text. The sheet must
                            // therefore hold the System ID as a plain decimal number; "0x1234"
                            // would not match 4660.
                            if (UseAnswerSheet)
                            {
                                string curSystemId = asfInfo._tableData.SystemId.ToString();
                                string expSystemId = AnswerSheet.ASFAnswerSheet.SystemId.Value;
                                testPass = expSystemId == curSystemId;

                                failureStr = string.Format("Current System ID {0}, while Expected System ID {1}",
                                    curSystemId, expSystemId);
                            }
                            else
                            {
                                // In manual mode the user sees the formatted value and approves or
                                // rejects it. failureStr collects the reason for a rejection or a
                                // form error.
                                testPass = validateAsfInfoData(ref logger, ref failureStr, "ASF_INFO",
                                                               systemIdCurrValStr,
                                                               "Is the system ID valid and correct?");
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Validating System ID value", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Validating System ID value:", testPass ? "SUCCESS" : "Failure: " + failureStr);
                        break;
                    //*******************************************************************************************
                    // Data From Bios: Validate IANA Manufacturer ID
                    //******************************************************************************************
                    case 4: //Validate IANA Manufacturer ID
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating IANA manufacturer ID", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }

                        failureStr = "";
                        try
                        {
                            ASF_INFO asfInfo = (ASF_INFO)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_INFO];

                            // The ID is converted from network to host byte order before it is
                            // displayed or compared.
                            uint ianaId = lanmeNia.Utility.NetworkToHostByteOrder(asfInfo._tableData.IANAManufacturerID);

                            if (UseAnswerSheet)
                            {
                                string expIanaId = AnswerSheet.ASFAnswerSheet.IANAManufacturerID.Value;
                                string curIanaId = ianaId.ToString();
                                // As with the System ID, the expected value must be the decimal
                                // text of the converted number.
                                testPass = expIanaId == curIanaId;

                                failureStr = string.Format("Current IANA Manufacturer ID {0}, while Expected IANA Manufacturer ID {1}",
                                    curIanaId, expIanaId);
                            }
                            else
                            {
                                // X8 pads the hex form to eight digits. For example, an ID of 343
                                // shows as "343 (0x00000157)".
                                string currValStr = string.Format("  {0,-10}: {1} (0x{2:X8})", "IANA Manufacturer ID", ianaId, ianaId);
                                testPass = validateAsfInfoData(ref logger, ref failureStr, "ASF_INFO", currValStr,
                                                                    "Is IANA Manufacturer ID valid and correct?");
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Parsing Binary data", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Validating IANA manufacturer ID:", testPass ? "SUCCESS" : "Failure: " + failureStr);
                        break;
                    //*******************************************************************************************
                    // Data From Bios: Validate ASF_ALRT Table
                    //******************************************************************************************
                    case 5: //Data From Bios: Validate ASF_ALRT Table
                        // Unlike the neighbouring steps, step 5 does not test _asfInfoRecords for
                        // null. verifySensors indexes the array directly, so without step 2 the
                        // resulting exception is caught here and fails the step.
                        testPass = true;
                        failure = "";
                        try
                        {
                            testPass = this.verifySensors(ref failure, ref logger);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Display ASF_ALRT table", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Verifying ASF_ALRT table", testPass ? "SUCCESS" : "Failure: " + failure);
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Verifying Remote Control RESET Capabilities Control Arrays
                    //******************************************************************************************
                    case 6:
                        // Steps 6 to 9 each check one ASF_RCTL control entry against a fixed
                        // command and data pair. Reset expects command 0 with data 3, power down 0
                        // with 2, power up 0 with 1, and power cycle 0 with 4.
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating ASF_RCTL table", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }
                        testPass = true;
                        string verifyStr = "";
                        try
                        {
                            // testPass was just set to true, so the &= leaves exactly the result
                            // of the single control check.
                            testPass &= verifyAsfRCTLControlArray(ref verifyStr, ASF_CONTROLDATA.ASF_CONTROLDATA_FUNC.RESET, 0, 3);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Reset", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Reset function", testPass ? "SUCCESS" : "Failure: " + verifyStr);
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Verifying Remote Control POWER_DOWN Capabilities Control Arrays
                    //******************************************************************************************
                    case 7:
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating ASF_RCTL table", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }
                        testPass = true;
                        verifyStr = "";
                        try
                        {
                            testPass &= verifyAsfRCTLControlArray(ref verifyStr, ASF_CONTROLDATA.ASF_CONTROLDATA_FUNC.POWER_OFF, 0, 2);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Power Down", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Power Down function", testPass ? "SUCCESS" : "Failure: " + verifyStr);
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Verifying Remote Control POWER_UP Capabilities Control Arrays
                    //******************************************************************************************
                    case 8:
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating ASF_RCTL table", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }
                        testPass = true;
                        verifyStr = "";
                        try
                        {
                            testPass &= verifyAsfRCTLControlArray(ref verifyStr, ASF_CONTROLDATA.ASF_CONTROLDATA_FUNC.POWER_ON, 0, 1);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Power Up", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Power Up function", testPass ? "SUCCESS" : "Failure: " + verifyStr);
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Verifying Remote Control POWER_CYCLE Capabilities Control Arrays
                    //******************************************************************************************
                    case 9:
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating ASF_RCTL table", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }
                        testPass = true;
                        verifyStr = "";
                        try
                        {
                            testPass &= verifyAsfRCTLControlArray(ref verifyStr, ASF_CONTROLDATA.ASF_CONTROLDATA_FUNC.POWER_CYCLE_RESET, 0, 4);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Power Cycle", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Verify ASF_RCTL Control Arrays: Power Cycle function", testPass ? "SUCCESS" : "Failure: " + verifyStr);
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Validate Remote Control Capabilities
                    //******************************************************************************************
                    case 10: //Verify Remote Control Capabilities
                        // Step 10 runs two checks in turn. The reserved-bit check is logged on its
                        // own line, but testPass is overwritten by the later boot-option check.
                        // The value Exec returns therefore comes from that second check alone.
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Verifying that the RMCP Boot Options Capabilities Bit Mask from ASF_RMCP table data: \n— Fields 16 - 31 must be 0x0. \n— Fields 7 - 10 must be 0x0. \n— Fields 3 - 4 must be 0x0.", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }

                        try
                        {
                            // Checks without user input that the reserved bits of the 32-bit word
                            // taken from capability bytes 0 to 3 are all zero.
                            testPass = this.autoVerifyAsfRMCPReservedBootCapabilities();
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Verifying that the RMCP Boot Options Capabilities Bit Mask from ASF_RMCP table data: \n— Fields 16 - 31 must be 0x0. \n— Fields 7 - 10 must be 0x0. \n— Fields 3 - 4 must be 0x0.",
                                "Failed due to the following\n{0}", ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Verifying that the RMCP Boot Options Capabilities Bit Mask from ASF_RMCP table data: \n — Fields 16 - 31 must be 0x0. \n — Fields 7 - 10 must be 0x0. \n— Fields 3 - 4 must be 0x0.",
                            testPass ? "SUCCESS" : "Failure");


                        try
                        {
                            // The boot options are matched by name against the sheet's BootOptions
                            // list, or shown to the user for approval.
                            if (UseAnswerSheet)
                            {
                                testPass = VerifyAsfRMCPBootOptionsWithAnswerSheet(AnswerSheet.ASFAnswerSheet.BootOptions, ref logger);
                            }
                            else
                            {
                                testPass = this.UIVerifyAsfRMCPBootOptions(ref logger);
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Verifying ASF_RMCP Boot options Capabilities table", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Verifying ASF_RMCP Boot options Capabilities table", testPass ? "SUCCESS" : "Failure");
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Verifying  Special Commands  capability for close loop support
                    //******************************************************************************************
                    case 11:
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating ASF_RMCP Special Commands", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }

                        try
                        {
                            // Step 11 follows the same pattern for the 16-bit special-command
                            // word. The automatic reserved-bit result is logged, but testPass ends
                            // as the result of the answer-sheet or user check. Both of those
                            // methods log their own result line.
                            testPass = this.autoVerifyAsfRMCPSpecialCommands();
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Validating ASF_RMCP Special Commands Bit Mask in the ASF_RMCP table data: \n — Fields 13-15 must be 0x0 \n— Fields 0 - 7 must be 0x0",
                                "Failed due to the following \n {0}", ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Validating ASF_RMCP Special Commands Bit Mask in the ASF_RMCP table data: \n — Fields 13-15 must be 0x0 \n— Fields 0 - 7 must be 0x0", testPass ? "SUCCESS" : "Failure");

                        try
                        {
                            if (this.UseAnswerSheet)
                            {
                                testPass = this.VerifyAsfRMCPSpecialCommandsWithAnswerSheet(AnswerSheet.ASFAnswerSheet.RMCPSpecialCommands, ref logger);
                            }
                            else
                            {
                                testPass = this.UIVerifyAsfRMCPSpecialCommands(ref logger);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Unlike the first check, an exception here does not break; the switch
                            // ends on the following break with testPass false either way.
                            logger.LogActionAndResult("Display ASF_RMCP Special Commands", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                        }
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Verifying System Capabilities For Power Cycle setting
                    //******************************************************************************************
                    case 12:
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Display ASF_RMCP System Capabilities", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }

                        try
                        {
                            // Step 12 has only the dialog path, so the user is asked even when an
                            // answer sheet is in use. The method logs its own result.
                            testPass = this.UIVerifyAsfRMCPSystemCapbilities(ref logger);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Display ASF_RMCP System Capabilities", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                        }
                        break;


                    //*******************************************************************************************
                    // Data From Bios: Verify RMCP IANA Enterprise ID
                    //******************************************************************************************
                    case 13: //Verify RMCP IANA Enterprise ID
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Validating RMCP IANA Enterprise ID", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }
                        failureStr = "";
                        try
                        {
                            ASF_RMCP asfRmcp = (ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP];
                            // RMCPIANA is converted from network byte order and shown in decimal
                            // and at least four hex digits, in the same way as the step 4 value.
                            string currValStr = string.Format("  {0,-25}: {1} (0x{2:X4})", "RMCP IANA Enterprise ID", Utility.NetworkToHostByteOrder(asfRmcp._tableData.RMCPIANA), Utility.NetworkToHostByteOrder(asfRmcp._tableData.RMCPIANA));
                            testPass = validateAsfInfoData(ref logger, ref failureStr, "ASF_RMCP", currValStr,
                                                                "Is the RMCP IANA Enterprise ID correct?");
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Validating RMCP IANA Enterprise ID", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Validating IANA manufacturer ID:", testPass ? "SUCCESS" : "Failure: " + failureStr);
                        break;

                    //*******************************************************************************************
                    // Data From Bios: Verify ASF_ADDR Table
                    //******************************************************************************************
                    case 14: //Verify ASF_ADDR Table
                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("display ASF_ADDR table", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }
                        failure = "";
                        try
                        {
                            // With an answer sheet, a flag is computed that is true when ASF_ADDR
                            // lists devices and has a nonzero SEEPROM address. The step passes
                            // only when the header type matches and that flag equals
                            // SMBusDevicesExist parsed by bool.Parse. The answer-sheet Type
                            // is parsed as hexadecimal, with or without a 0x prefix, and compared
                            // with the decimal text of Header.Type; for example "1A" becomes 26. A
                            // null ASF_ADDR slot throws here and the step fails.
                            if (this.UseAnswerSheet)
                            {
                                //Check if ASF Table Present
                                bool devicesExist = (((ASF_ADDR)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_ADDR])._tableData.NumberOfDevices != 0) &&
                                            (((ASF_ADDR)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_ADDR])._tableData.SEEPROMAddress != 0);

                                //Check If asf Info record is ASF_ADDR Table
                                bool typeMatch = ((ASF_ADDR)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_ADDR])._tableData.Header.Type.ToString() == Convert.ToInt32(AnswerSheet.ASFAnswerSheet.ADDRTable.Type.ToString(), 16).ToString();

                                //Now verify Expected result
                                testPass = typeMatch && (devicesExist == bool.Parse(AnswerSheet.ASFAnswerSheet.ADDRTable.SMBusDevicesExist));
                                // testPass is already false on this branch. The assignment repeats
                                // it, and the branch only adds the failure text.
                                if (!testPass)
                                {
                                    testPass = false;
                                    failure = "Information in ASF_ADDR table are not correct.";
                                }
                            }
                            else
                            {
                                // In manual mode the ASF_ADDR record is shown for user approval.
                                // displayASFTable fails without opening a form when the record is
                                // absent.
                                testPass = displayASFTable((uint)ASF_RECORD_TYPE.ASF_ADDR, ref failure,
                                                            "ASF_ADDR",
                                                           "Are all fixed addresses in the ASF_ADDR table correct?");
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Display ASF_ADDR table", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Verifying ASF_ADDR table", testPass ? "SUCCESS" : "Failure: " + failure);
                        break;

                    //*******************************************************************************************
                    // Remote Control Capabilities Validation: AMT Interface - Get RC Capabilities
                    //******************************************************************************************
                    case 15: //AMT Interface - Get RC Capabilities

                        // Step 15 does not need the parsed tables. It queries AMT and fills the
                        // static capability fields used by steps 16 and 17. GetRcCapabilities
                        // either returns true or throws, so this step fails only through the
                        // catch.
                        failure = ""; //Getting Remote Control Capabilities

                        try
                        {
                            testPass = this.GetRcCapabilities();
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Get RC capabilities from AMT ", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Get RC capabilities from AMT", testPass ? "SUCCESS" : "Failure: " + failure);
                        break;

                    //*******************************************************************************************
                    // Remote Control Capabilities Validation: Compare Bios and AMT Remote Capabilities
                    //******************************************************************************************
                    case 16: //Compare Bios and AMT Remote Capabilities

                        if (_asfInfoRecords == null)
                        {
                            logger.LogActionAndResult("Compare Bios and AMT Remote Capabilities ", "Failure: Missing ASF! Tables, You should run first 2 steps to get it");
                            testPass = false;
                            break;
                        }
                        failure = "";
                        try
                        {
                            // compareRcCapabilities fails early when step 15 has not filled
                            // RemoteControlCapabilities. Otherwise it writes an RTF comparison and
                            // returns whether every row matched.
                            testPass = this.compareRcCapabilities(ref logger, ref failure);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Compare Bios and AMT Remote Capabilities ", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Compare Bios and AMT Remote Capabilities", testPass ? "SUCCESS" : "Failure: " + failure);

                        break;


                    case 17: //Display OEM defined capabilities obtained from AMT Network interface.
                        failure = "";
                        try
                        {
                            // Needs the AMT data from step 15, but not the ASF tables. The result
                            // is the user's approval of the five OEM-defined capabilities.
                            testPass = this.displayOemCapabilitiesFromAMT(ref failure);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Display OEM defined capabilities obtained from AMT Network interface.", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }

                        logger.LogActionAndResult("Display OEM defined capabilities obtain from AMT Network interface.:", testPass ? "SUCCESS" : "Failure: " + failure);
                        break;

                    //***************************************************************************
                    // Platform - Read All BIOS Structures From BIOS.
                    //***************************************************************************                    
                    case 18: //Test case helper for platform script

                        // Step 18 repeats the copy and parse of step 2 for platform scripts,
                        // without the answer-sheet reset and without the watchdog question. It
                        // passes when both the copy and the parse succeed.
                        testPass = true;

                        //Here we copy raw bios structures from SUT to TMS
                        try
                        {
                            //In Platform Test case we do not have a function to perform initial configuration
                            //Thus we are forced to copy bin files with the class each time we needed it

                            TmsTestCaseLocalPath = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory);
                            if (!Directory.Exists(TmsTestCaseLocalPath))
                            {
                                Directory.CreateDirectory(TmsTestCaseLocalPath);
                            }

                            TmsTestCaseLocalPath = Path.Combine(TmsTestCaseLocalPath, SutTestCaseShareName);
                            if (!Directory.Exists(TmsTestCaseLocalPath))
                            {
                                Directory.CreateDirectory(TmsTestCaseLocalPath);
                            }

                            FileManagement.CopyRemoteFileToLocalFile(
                                      AsfDescBinFileName,
                                      TmsTestCaseLocalPath + "\\" + AsfDescBinFileName,
                                      SutTestCaseShareName,
                                      ConfigSystemBlock?.OsData?.HostNetworks?.Default?.Address,
                                      ConfigSystemBlock.OsData.Users.DefaultUser.UserName, ConfigSystemBlock.OsData.Users.DefaultUser.Password
                            );
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Copy ASF! Description Table binary file from share on SUT to TMS ", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Copy ASF! Description Table binary file from share on SUT to TMS ", "SUCCESS");


                        AsfBinaryPath = TmsTestCaseLocalPath + "\\" + AsfDescBinFileName;
                        AsfTablePath = TmsTestCaseLocalPath + "\\" + AsfDescRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";

                        try
                        {
                            this.parseBinASF(AsfBinaryPath, AsfTablePath);
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Parsing Binary data", "Failed due to the following\n" + ex.Message);
                            testPass = false;
                            break;
                        }
                        logger.LogActionAndResult("Parsing Binary data", "SUCCESS. ASF! Description Table in RTF format location:\n" + AsfTablePath);

                        break;

                    default:
                        // The outer catch logs this exception and Exec returns false.
                        throw new Exception(string.Format("Unable to perform ASF Tables Generation test step; TestStep parameter value, {0}, not within range of valid steps.",
                            TestStep));
                }
                return testPass;
            }
            catch (Exception e)
            {
                e.ReportUserAndDebugLog(_debugLog, logger, e.Message);
                // When the logger already has an action waiting for its result, only a result is
                // written so that it pairs with that action. Otherwise a complete
                // action-and-result entry is logged.
                if (!logger.WaitingAction)
                {
                    logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                }
                else
                {
                    logger.LogResult("Failed. Error details: {0}", e.Message);
                }
                return false;
            }
            finally
            {
                // Exit runs after every step, including steps where Initialize was skipped because
                // SutTestStep was false.
                NalwinWrapper.Exit();
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// For each entry of ASF_RMCP._specialCommandsBitMap, the single bit at position Value of
        /// the 16-bit word from capability bytes 4 and 5 becomes "true" or "false". That text must
        /// equal the sheet's value exactly, so "True" would not match. All entries are logged in
        /// one message, and the result is true only when every comparison matched.
        /// </summary>
        private bool VerifyAsfRMCPSpecialCommandsWithAnswerSheet(RMCPSpecialCommands rMCPSpecialCommands, ref IResultLogger logger)
        {
            bool result = true;

            StringBuilder failureStr = new StringBuilder("Special Commands:\n");

            //Verifying that the RMCP Special Commands Capabilities Bit Mask from ASF_RMCP table data:
            UInt16 data = (UInt16)lanmeNia.Utility.ConvertBytesToUInt(((ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP])._tableData.RemoteControlCapabilities, 4, 2);
            ENUM_VALUE_DESC[] specialCommands = ASF_RMCP._specialCommandsBitMap;
            for (int i = 0; i < specialCommands.Length; ++i)
            {
                string bitVal = Utility.GetBitField(data, specialCommands[i].Value, 1, 16) == 0x1 ? "true" : "false";
                string specialCommandDesc = specialCommands[i].Description;
                // List.Find returns null when the sheet has no command with this description, and
                // reading Value then throws. Exec catches the exception and fails the step.
                string specialCommandExpected = rMCPSpecialCommands.Command.Find(c => (c.Name == specialCommandDesc)).Value;

                failureStr.AppendFormat("{0}: Current value: {1}, expected value: {2}\n", specialCommandDesc, bitVal, specialCommandExpected);

                result &= specialCommandExpected == bitVal;
            }

            logger.LogActionAndResult("Verifying Special Commands", "{0}", failureStr);

            return result;
        }

        /// <summary>
        /// Applies the same approach to boot options over the 32-bit word from capability bytes 0
        /// to 3. It walks _bootCapabiliteisBitMap from the last entry to the first and skips
        /// entries described as "Reserved". A field wider than one bit reads "true" only when its
        /// value is exactly 1, so a two-bit field holding 3 reads "false".
        /// </summary>
        private bool VerifyAsfRMCPBootOptionsWithAnswerSheet(BootOptions bootOptions, ref IResultLogger logger)
        {
            bool result = true;

            StringBuilder failureStr = new StringBuilder("Boot Options Capabiliteis:\n");

            ASF_RMCP asfRmcp = (ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP];
            //Verifying the RMCP Boot Options Capabilities Bit Mask from ASF_RMCP table data, reserved fields skipped
            Utility.BIT_DESC[] BootCapabiliteis = ASF_RMCP._bootCapabiliteisBitMap;
            UInt32 data = (UInt32)lanmeNia.Utility.ConvertBytesToUInt(asfRmcp._tableData.RemoteControlCapabilities, 0, 4);
            for (int i = BootCapabiliteis.Length - 1; i >= 0; --i)
            {
                if (BootCapabiliteis[i].Desc != "Reserved")
                {
                    string bitVal = Utility.GetBitField(data, BootCapabiliteis[i].StartBit, BootCapabiliteis[i].Length, 32) == 0x1 ? "true" : "false";
                    string bootOptionDesc = BootCapabiliteis[i].Desc;
                    // A boot option missing from the sheet makes Find return null, and the Value
                    // access throws into the catch in Exec.
                    string bootOptionExpected = bootOptions.BootOption.Find(b => (b.Name == bootOptionDesc)).Value;

                    failureStr.AppendFormat("{0}: Current value: {1}, expected value: {2}\n", BootCapabiliteis[i].Desc, bitVal, bootOptionExpected);

                    result &= bootOptionExpected == bitVal;
                }
            }
            logger.LogActionAndResult("Verifying Boot Options Capabilities", "{0}", failureStr);

            return result;
        }

        /// <summary>
        /// Parse binary data of asf tables and display results in defined ui window
        /// </summary>
        /// <param name="ui">ui window that the parsed results should be displayed on</param>
        /// <param name="asfDescTableBinFileName">ASF! Description  structure binary file</param>
        private void DisplayAsfDescTable(BiosTablesUI1 ui, string asfDescTableBinFileName)
        {
            // Replaces _asfInfoRecords on every call, which discards records from any earlier
            // parse. The form gets two passes: first a Yes/No summary row for each record type,
            // then the full text of each record found. Any error is rethrown with only its
            // message, so the original stack trace is not kept.
            try
            {
                // Each record type's Value doubles as its slot in the five-slot array. The values
                // in AsfInfoRecordTypesDesc must therefore lie between 0 and 4; a larger one
                // throws IndexOutOfRangeException.
                ENUM_VALUE_DESC[] asfInfoRecTypes = AsfInfoRecordTypesDesc;

                //Create array of Object[] with size of 5
                _asfInfoRecords = new Object[5];

                ui.AppendData("\nSummary of ASF Information Records\n", this._subTitleFont, this._subTitleColor);

                ui.AppendData(string.Format("\n{0,-45}{1,10}\n", "Record", "Found"), this._headingFont, this._headingColor);

                //Loop through all the ASF Information Records, 
                //Call GetAsfInfoRecord() Fucntion for each one of them
                //Print out *data* acquired from *GetAsfInfoRecord()* *Function*
                for (int i = 0; i < asfInfoRecTypes.Length; ++i)
                {
                    //Get Record Type (Value and Name)
                    UInt32 asfRecordType = asfInfoRecTypes[i].Value;
                    // Only the low byte of the value is passed to GetAsfInfoRecord as the record
                    // type, while the unmasked value still chooses the slot. A null return marks
                    // the record as not found.
                    string asfRecordTypeName = asfInfoRecTypes[i].Description;
                    //obtain data from GetAsfInfoRecord() Fucntion based on Record Type
                    _asfInfoRecords[asfRecordType] = GetAsfInfoRecord((ASF_RECORD_TYPE)(asfRecordType & 0xFF), asfDescTableBinFileName);
                    //print out results of the data 
                    ui.AppendData(string.Format("{0,-45}{1,10}\n", asfRecordTypeName, _asfInfoRecords[asfRecordType] != null ? "Yes" : "No"), this._normalFont, this._normalColor);
                }

                for (int i = 0; i < asfInfoRecTypes.Length; ++i)
                {
                    //Get Record Type (Value and Name)
                    UInt32 asfRecordType = asfInfoRecTypes[i].Value;
                    string asfRecordTypeName = asfInfoRecTypes[i].Description;
                    // Record types with a null slot are listed as "No" in the summary and are left
                    // out of the detail section.
                    if (_asfInfoRecords[asfRecordType] != null)
                    {
                        ui.AppendData(string.Format("\n{0}\n", asfRecordTypeName), this._subTitleFont, this._subTitleColor);
                        ui.AppendData("\n" + _asfInfoRecords[asfRecordType].ToString(), this._normalFont, this._normalColor);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to display content of ASF! Description Table due to the following:\n" + ex.Message);
            }
        }

        /// <summary>
        /// Writes the BIOS-versus-AMT comparison to the form and returns true only when every row
        /// matches. Each BIOS field is turned into text and compared with the AMT text for the same
        /// field. Both _asfInfoRecords and RemoteControlCapabilities must be filled; any exception
        /// is rethrown with its message only.
        /// </summary>
        private bool DisplayRemoteControlCapabilitiesValidationResults(BiosTablesUI1 ui)
        {
            Boolean testPass = true;
            try
            {
                
                ui.AppendData("Remote Control Capabilities Validation Results\n", this._titleFont, this._titleColor);

                //Display Remote Control Capabilities
                //From BIOS
                ui.AppendData("\nRemote Control Capabilities (RMCP)", this._subTitleFont, this._subTitleColor);
                ui.AppendData(string.Format("{0,-8}{1,-15}{2,-15}{3,-15}\n", "", "Match", "BIOS", "AMT"), this._headingFont, this._headingColor);

                //Start extracting Remote Control Capabilities (RMCP)
                ASF_RMCP asfRmcp = (ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP];
                // RemoteControlCapabilities supplies three values: bytes 0 to 3 form a 32-bit
                // word, bytes 4 and 5 a 16-bit word, and byte 6 alone the power-state mask.
                UInt32 rmcpCapVal = (UInt32)lanmeNia.Utility.ConvertBytesToUInt(asfRmcp._tableData.RemoteControlCapabilities, 0, 4);
                UInt16 boootOptCapVal = (UInt16)lanmeNia.Utility.ConvertBytesToUInt(asfRmcp._tableData.RemoteControlCapabilities, 4, 2);
                byte powerStatesSupBitMask = asfRmcp._tableData.RemoteControlCapabilities[6];

                // The thirteen rows split the 32-bit word. Single bits 0, 1, 2, 5, 6 and 11 to 15
                // become "True" or "False". The reserved fields at bits 3–4, 7–10 and 16–31 are
                // shown in hex.
                string[] remoteControlCapabilitiesNames = new String[13];
                string[] remoteControlCapabilitiesBios = new String[13];
                string[] remoteControlCapabilitiesAmt = new String[13];

                remoteControlCapabilitiesNames[0] = "Firmware Verbosity/Screen Blank"; remoteControlCapabilitiesNames[1] = "Power Button Lock";
                remoteControlCapabilitiesNames[2] = "Reset Button Lock"; remoteControlCapabilitiesNames[3] = "Reserved 1";
                remoteControlCapabilitiesNames[4] = "Lock Keyboard"; remoteControlCapabilitiesNames[5] = "Sleep Button Lock";
                remoteControlCapabilitiesNames[6] = "Reserved 2"; remoteControlCapabilitiesNames[7] = "User Password Bypass";
                remoteControlCapabilitiesNames[8] = "Forced Progress Events"; remoteControlCapabilitiesNames[9] = "Firmware Verbosity/Verbose";
                remoteControlCapabilitiesNames[10] = "Firmware Verbosity/Quiet"; remoteControlCapabilitiesNames[11] = "Configuration Data Reset";
                remoteControlCapabilitiesNames[12] = "Reserved 3";

                // bool.ToString gives "True" or "False". The AMT properties must format to the
                // same text for a row to count as a match.
                remoteControlCapabilitiesBios[0] = (Utility.GetBitField(rmcpCapVal, 0, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[1] = (Utility.GetBitField(rmcpCapVal, 1, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[2] = (Utility.GetBitField(rmcpCapVal, 2, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[3] = string.Format("0x{0:X1}", Utility.GetBitField(rmcpCapVal, 3, 2, 32));
                remoteControlCapabilitiesBios[4] = (Utility.GetBitField(rmcpCapVal, 5, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[5] = (Utility.GetBitField(rmcpCapVal, 6, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[6] = string.Format("0x{0:X1}", Utility.GetBitField(rmcpCapVal, 7, 4, 32));
                remoteControlCapabilitiesBios[7] = (Utility.GetBitField(rmcpCapVal, 11, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[8] = (Utility.GetBitField(rmcpCapVal, 12, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[9] = (Utility.GetBitField(rmcpCapVal, 13, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[10] = (Utility.GetBitField(rmcpCapVal, 14, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[11] = (Utility.GetBitField(rmcpCapVal, 15, 1, 32) == 0x1).ToString();
                remoteControlCapabilitiesBios[12] = string.Format("0x{0:X4}", Utility.GetBitField(rmcpCapVal, 16, 16, 32));


                remoteControlCapabilitiesAmt[0] = RemoteControlCapabilities.FirmwareVerbosityScreenBlank.ToString();
                remoteControlCapabilitiesAmt[1] = RemoteControlCapabilities.LockPowerButton.ToString();
                remoteControlCapabilitiesAmt[2] = RemoteControlCapabilities.LockResetButton.ToString();
                // AMT has no reserved fields, so these rows compare the BIOS hex text with a fixed
                // zero: "0x0" for the one-digit fields and "0x0000" for bits 16 to 31. If bits 3–4
                // hold 2, the BIOS text is "0x2" and the row fails.
                remoteControlCapabilitiesAmt[3] = string.Format("0x{0:X1}", 0);
                remoteControlCapabilitiesAmt[4] = RemoteControlCapabilities.LockKeyboard.ToString();
                remoteControlCapabilitiesAmt[5] = RemoteControlCapabilities.LockSleepButton.ToString();
                remoteControlCapabilitiesAmt[6] = string.Format("0x{0:X1}", 0);
                remoteControlCapabilitiesAmt[7] = RemoteControlCapabilities.UserPasswordBypass.ToString();
                remoteControlCapabilitiesAmt[8] = RemoteControlCapabilities.ForceProgressEvents.ToString();
                remoteControlCapabilitiesAmt[9] = RemoteControlCapabilities.FirmwareVerbosityVerbose.ToString();
                remoteControlCapabilitiesAmt[10] = RemoteControlCapabilities.FirmwareVerbosityQuiet.ToString();
                remoteControlCapabilitiesAmt[11] = RemoteControlCapabilities.ConfigurationDataReset.ToString();
                remoteControlCapabilitiesAmt[12] = string.Format("0x{0:X4}", 0);

                ui.AppendData("\nBoot Options (System Firmware) Capabilities\n\n", this._headingFont, this._headingColor);

                //Details View
                for (int i = 0; i < remoteControlCapabilitiesNames.Length; ++i)
                {
                    // The && keeps testPass false after the first mismatch. The display call below
                    // still runs for every row, so the form shows all rows.
                    testPass = testPass && remoteControlCapabilitiesBios[i] == remoteControlCapabilitiesAmt[i];
                    ui.AppendData(string.Format("{0,-50}{1,-15}{2,-15}{3,-15}\n", remoteControlCapabilitiesNames[i], remoteControlCapabilitiesBios[i] == remoteControlCapabilitiesAmt[i],
                                                remoteControlCapabilitiesBios[i], remoteControlCapabilitiesAmt[i]), this._normalFont, this._normalColor);
                }

                //Special Commands
                string[] bootCapabilitiesNames = new String[7];
                string[] bootCapabilitiesBios = new String[7];
                string[] bootCapabilitiesAmt = new String[7];

                bootCapabilitiesNames[0] = "Reserved1"; bootCapabilitiesNames[1] = "Force PXE Boot";
                bootCapabilitiesNames[2] = "Force Hard-drive Boot"; bootCapabilitiesNames[3] = "Force Hard-drive Safe-mode Boot";
                bootCapabilitiesNames[4] = "Force Diagnostic Boot"; bootCapabilitiesNames[5] = "Force CD/DVD Boot";
                bootCapabilitiesNames[6] = "Reserved2";

                // The 16-bit word from bytes 4 and 5 is split into seven rows: bits 0 to 7 as two
                // hex digits, bits 8 to 12 as single flags, and bits 13 to 15 as one hex digit.
                // The reserved rows match AMT only when they read "0x00" and "0x0".
                bootCapabilitiesBios[0] = string.Format("0x{0:X2}", Utility.GetBitField(boootOptCapVal, 0, 8, 16));
                bootCapabilitiesBios[1] = (Utility.GetBitField(boootOptCapVal, 8, 1, 16) == 0x1).ToString();
                bootCapabilitiesBios[2] = (Utility.GetBitField(boootOptCapVal, 9, 1, 16) == 0x1).ToString();
                bootCapabilitiesBios[3] = (Utility.GetBitField(boootOptCapVal, 10, 1, 16) == 0x1).ToString();
                bootCapabilitiesBios[4] = (Utility.GetBitField(boootOptCapVal, 11, 1, 16) == 0x1).ToString();
                bootCapabilitiesBios[5] = (Utility.GetBitField(boootOptCapVal, 12, 1, 16) == 0x1).ToString();
                bootCapabilitiesBios[6] = string.Format("0x{0:X1}", Utility.GetBitField(boootOptCapVal, 13, 3, 16));

                bootCapabilitiesAmt[0] = string.Format("0x{0:X2}", 0);
                bootCapabilitiesAmt[1] = RemoteControlCapabilities.PXEBoot.ToString();
                bootCapabilitiesAmt[2] = RemoteControlCapabilities.HardDriveBoot.ToString();
                bootCapabilitiesAmt[3] = RemoteControlCapabilities.SafeMode.ToString();
                bootCapabilitiesAmt[4] = RemoteControlCapabilities.DiagnosticsBoot.ToString();
                bootCapabilitiesAmt[5] = RemoteControlCapabilities.CdOrDvdBoot.ToString();
                bootCapabilitiesAmt[6] = string.Format("0x{0:X1}", 0);

                ui.AppendData("\nSpecial Commands\n\n", this._headingFont, this._headingColor);
                for (int i = 0; i < bootCapabilitiesNames.Length; ++i)
                {
                    testPass = testPass && bootCapabilitiesBios[i] == bootCapabilitiesAmt[i];
                    ui.AppendData(string.Format("{0,-50}{1,-15}{2,-15}{3,-15}\n", bootCapabilitiesNames[i], bootCapabilitiesBios[i] == bootCapabilitiesAmt[i],
                        bootCapabilitiesBios[i], bootCapabilitiesAmt[i]), this._normalFont, this._normalColor);
                }

                //System Capabilities
                string[] systemCapabilitiesNames = new String[4];
                Boolean[] systemCapabilitiesBios = new Boolean[4];
                Boolean[] systemCapabilitiesAmt = new Boolean[4];

                systemCapabilitiesNames[0] = "Power Cycle Reset";
                systemCapabilitiesNames[1] = "Power-Down only";
                systemCapabilitiesNames[2] = "Power-Up";
                systemCapabilitiesNames[3] = "Reset";

                // Each capability is true when either of two mask bits is set: bit n or bit n+4.
                // For example, a mask of 0x10 sets only bit 4, so "Power Cycle Reset" reads true
                // and the other three read false.
                systemCapabilitiesBios[0] = Utility.GetBitField(powerStatesSupBitMask, 0, 1, 8) == 1 || Utility.GetBitField(powerStatesSupBitMask, 4, 1, 8) == 1;
                systemCapabilitiesBios[1] = Utility.GetBitField(powerStatesSupBitMask, 1, 1, 8) == 1 || Utility.GetBitField(powerStatesSupBitMask, 5, 1, 8) == 1;
                systemCapabilitiesBios[2] = Utility.GetBitField(powerStatesSupBitMask, 2, 1, 8) == 1 || Utility.GetBitField(powerStatesSupBitMask, 6, 1, 8) == 1;
                systemCapabilitiesBios[3] = Utility.GetBitField(powerStatesSupBitMask, 3, 1, 8) == 1 || Utility.GetBitField(powerStatesSupBitMask, 7, 1, 8) == 1;

                // The AMT side is whether a state code appears in PowerStatesSupported. Before
                // step 15 has run the list is empty, so every AMT value here is false.
                systemCapabilitiesAmt[0] = PowerStatesSupported.Contains(PowerStates.PowerCycleOffSoft);
                systemCapabilitiesAmt[1] = PowerStatesSupported.Contains(PowerStates.OffSoft);
                systemCapabilitiesAmt[2] = PowerStatesSupported.Contains(PowerStates.On);
                systemCapabilitiesAmt[3] = PowerStatesSupported.Contains(PowerStates.MasterBusReset);

                ui.AppendData("\nSystem Capabilities\n\n", this._headingFont, this._headingColor);
                for (int i = 0; i < systemCapabilitiesNames.Length; ++i)
                {
                    // Booleans are compared directly in this section, but the table still prints
                    // them as text next to each other.
                    testPass = testPass && systemCapabilitiesBios[i] == systemCapabilitiesAmt[i];
                    ui.AppendData(string.Format("{0,-50}{1,-15}{2,-15}{3,-15}\n", systemCapabilitiesNames[i], systemCapabilitiesBios[i] == systemCapabilitiesAmt[i],
                        systemCapabilitiesBios[i], systemCapabilitiesAmt[i]), this._normalFont, this._normalColor);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to validate Remote Control Capabilities due to the following:\n" + ex.Message);
            }
            return testPass;
        }

        #region II. Get ASF Tables functionality

        /// <summary>
        /// Depends on TmsTestCaseLocalPath already holding the local folder; steps 2 and 18 set it
        /// before calling. The form is filled by DisplayAsfDescTable, saved as RTF and disposed by
        /// the using block, even if filling it throws.
        /// </summary>
        private void parseBinASF(string asfBinPath, string asfRtfPath)
        {
            //Safety net to check existence of ASF structure binary file folder.
            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }

            using (BiosTablesUI1 ui = new BiosTablesUI1(this.testBlockTitle, "Confirm the presence of the following tables and information in the below ASF! Description Table:", this.dataDisplayTitle, ""))
            {
                DisplayAsfDescTable(ui, asfBinPath);
                ui.SaveData(asfRtfPath);
            }
        }

        /// <summary>
        /// When the SUT supports the watchdog timer, ASF_INFO must report a nonzero
        /// MinWatchdogResetValue; when it does not, the value must be zero. The answer-sheet value
        /// counts as support only when it is exactly "true". A dialog response other than Yes or No
        /// leaves the check passing.
        /// </summary>
        private bool verifyWDVal(ref string outStr,ref IResultLogger logger)
        {
            bool status = true;
            string question = "Does the SUT support watchdog timer?";
            DialogResponse result;
            if (UseAnswerSheet)
            {
                result = AnswerSheet.ASFAnswerSheet.WatchDogTimerSupport.Value == "true" ? DialogResponse.Yes : DialogResponse.No;
                logger.LogActionAndResult(question, result == DialogResponse.Yes ? "Yes, SUT supports watchdog timer"
                                                                                 : "No, SUT does not support watchdog timer");
            }
            else
            {
                result = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesAndNoQuestion, question);
                logger.LogActionAndResult("Display Question to user: " + question, "Done Displaying - User Clicked on- " + result.ToString());
            }
            // The prefix is set even when the check passes. Exec shows outStr only on failure,
            // with the reason appended after it.
            outStr = "illegal watchdog timer: \n";

            // Requires step 2's records. A null array or a null ASF_INFO slot throws here, and
            // Exec turns that into a failed step.
            ASF_INFO asfInfo = (ASF_INFO)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_INFO];
            if ((result == DialogResponse.Yes) && (asfInfo._tableData.MinWatchdogResetValue == 0))
            {
                status = false;
                outStr += "minimum timer value is 0 while watchdog timer is supported";
            }
            else if ((result == DialogResponse.No) && (asfInfo._tableData.MinWatchdogResetValue != 0))
            {
                status = false;
                outStr += "minimum timer value is NOT 0 while watchdog timer is NOT supported";
            }
            return status;
        }
        #endregion // II. Get ASF Tables functionality

        /// <summary>
        /// SetLastError lets GetASFTable read the Win32 error of the second call through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int GetSystemFirmwareTable(Provider firmwareTableProviderSignature, int firmwareTableID, IntPtr firmwareTableBuffer, int bufferSize);
        private enum Provider
        {
            ACPI = 0x41435049, // 1094930505
            FIRM = 0x4649524D, // 1179210317
            RSMB = 0x52534D42  // 1381190978
        }

        /// <summary>
        /// Function to extract Bios ASF table from Bios
        /// </summary>
        /// <returns>byte array contains asf table content</returns>        
        public static byte[] GetASFTable()
        {
            int sizeNeeded;
            try
            {
                // The first call passes no buffer and a size of 0 to learn how many bytes the
                // table needs. Every exception from it is rethrown with its full ToString text as
                // the message.
                sizeNeeded = GetSystemFirmwareTable(Provider.ACPI, ASF_SIGNATURE, IntPtr.Zero, 0);
            } 
            catch (DllNotFoundException ex) 
            {
                throw new Exception(ex.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            
            // A size of zero or less means there is no ASF! table. The caller receives null, and
            // step 1 reports that ASF is disabled.
            if (sizeNeeded <= 0) { return null; }
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.AllocHGlobal(sizeNeeded);
                // The second call fills the buffer. Its return value is only logged, and the full
                // sizeNeeded bytes are copied out whenever no Win32 error was recorded.
                int sizeReceived = GetSystemFirmwareTable(Provider.ACPI, ASF_SIGNATURE, ptr, sizeNeeded);
                _debugLog.DebugFormat("result of GetSystemFirmwareTable() is {0}", sizeReceived);
                if (Marshal.GetLastWin32Error() != 0) { return null; }
                byte[] buffer = new byte[sizeNeeded];
                Marshal.Copy(ptr, buffer, 0, sizeNeeded);
                return buffer;
            }
            finally
            {
                // The unmanaged buffer is freed on every path, including the early return on a
                // Win32 error.
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Display ASF info data and query for user validation.
        /// </summary>        
        private bool validateAsfInfoData(ref IResultLogger logger, ref string failureStr,string tytleStr, string text, string questionStr)
        {
            // Shows one formatted value in a small form and returns the user's verdict. Gui_res
            // and methosStr are captured by the lambda and read once RunFromMainThread returns. On
            // a rejection or error, "User rejected the data" is appended to failureStr after any
            // error text, so a form error produces both messages.
            bool Gui_res = false;
            string methosStr = "";

            ThreadContextManager.RunFromMainThread(() =>
            {                
                BiosTablesUI1 ui = new BiosTablesUI1(this.testBlockTitle, "Verify ASF! Data", dataDisplayTitle + " -" + tytleStr, questionStr);
                ui.changeFormSize(BiosTablesUI1.FormSize.SMALL);

                try
                {                    
                    ui.AppendData(text, this._normalFont, this._normalColor);
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    methosStr += "Failed to create form: " + e.Message;
                    return;
                }

                try
                {
                    ui.ShowDialog();
                    Gui_res = ui.Result;
                }
                catch (Exception e)
                {
                    methosStr += "Failed to display form" + e.Message;
                    Gui_res = false;
                }

            });
            failureStr += methosStr;
            if (!Gui_res)
            {
                failureStr += "User rejected the data";
            }
            return Gui_res;
        }
        /// <summary>
        /// Checks the ASF_RCTL control array entry of the given function: it must exist and send
        /// the expected command and data value. A mismatch is described in failure.
        /// </summary>
        private bool verifyAsfRCTLControlArray(ref string failure, ASF_CONTROLDATA.ASF_CONTROLDATA_FUNC function, byte command, byte dataValue)
        {
            // Casting a null slot gives null, which is reported as a missing table. If
            // _asfInfoRecords itself is null, the indexing throws instead.
            ASF_RCTL rctl = (ASF_RCTL)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RCTL];
            if (rctl == null)
            {
                failure = "Missing ASF_RCTL table";
                return false;
            }
            // Only the first NumberOfControls entries are examined, and the first entry whose
            // Function matches decides the result. For POWER_OFF, which expects 0 and 2, an entry
            // with data 3 fails with "POWER_OFF control sends command 0x00, data 0x03; expected
            // command 0x00, data 0x02".
            for (int i = 0; i < rctl._tableData.NumberOfControls; i++)
            {
                ASF_CONTROLDATA control = rctl._tableData.ASFControlData[i];
                if (control.Function != (byte)function)
                    continue;
                if (control.Command == command && control.DataValue == dataValue)
                    return true;
                failure = string.Format("{0} control sends command 0x{1:X2}, data 0x{2:X2}; expected command 0x{3:X2}, data 0x{4:X2}",
                    function, control.Command, control.DataValue, command, dataValue);
                return false;
            }
            failure = string.Format("No {0} control in ASF_RCTL", function);
            return false;
        }


        /// <summary>
        /// Passes in three cases. With support and an answer sheet, the ASF_ALRT header type must
        /// equal the sheet's hex Type. With support and no sheet, the user must approve the shown
        /// table. Without support, there must be no ASF_ALRT record. The answer-sheet value counts
        /// as support only when its text is exactly "true".
        /// </summary>
        private bool verifySensors(ref string outStr, ref IResultLogger logger)
        {
            bool result = false;


            string question = "Does the SUT support sensors?";
            DialogResponse sensorEnabled;
            if (UseAnswerSheet)
            {               
                sensorEnabled = AnswerSheet.ASFAnswerSheet.SensorsSupport.Value.ToString() == "true" ? DialogResponse.Yes : DialogResponse.No;
                logger.LogActionAndResult(question, sensorEnabled == DialogResponse.Yes ? "Yes, SUT supports sensors"
                                                                                        : "No, SUT does not support sensors");
            }
            else
            {
                sensorEnabled = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesAndNoQuestion, question);
                logger.LogActionAndResult("Display Question to user: " + question, "Done Displaying - User Clicked on- " + sensorEnabled.ToString());
            } 

            if (sensorEnabled == DialogResponse.Yes)
            {
                if (UseAnswerSheet)
                {
                    // This failure text is set before the checks and is kept even when the record
                    // exists but its type does not match.
                    outStr = "ASF Table doesn't Exist";
                    //If asf info record is present
                    if (_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_ALRT] != null)
                    {
                        //Check if the asf Info record is a ASF_ALRT Table
                        result = ((ASF_ALRT)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_ALRT])._tableData.Header.Type.ToString() == Convert.ToInt32(AnswerSheet.ASFAnswerSheet.SensorsSupport.Type.ToString(), 16).ToString();
                    }
                }
                else
                {
                    result = displayASFTable((uint)ASF_RECORD_TYPE.ASF_ALRT, ref outStr, "ASF_ALRT",
                                             "Does the ASF_ALRT table contain the legacy sensor polling information?");
                }
            }
            else
            {
                outStr = "System does support sensors";
                // When sensors are not supported, the step passes only if the table has no
                // ASF_ALRT record.
                result = _asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_ALRT] == null;
            }
            return result;
        }

        /// <summary>
        /// Looks up the record's description with the record type as an index into
        /// AsfInfoRecordTypesDesc, which relies on the same index-equals-type rule as the parser.
        /// An absent record fails before any form is built. Any failure text is appended to outStr.
        /// </summary>
        private bool displayASFTable(uint asfInfoRecordType, ref string outStr, string tableName, string question)
        {
            string asfInfoRecordTypeName = AsfInfoRecordTypesDesc[asfInfoRecordType].Description;
            string methodFailureStr = "";
            bool Gui_res = false;

            ThreadContextManager.RunFromMainThread(() =>
            {

                if (_asfInfoRecords[asfInfoRecordType] == null)
                {
                    methodFailureStr += "ASF Table doesnt Exist";
                    Gui_res = false;
                    return;
                }

                BiosTablesUI1 ui = new BiosTablesUI1(this.testBlockTitle, "Review and verify" + tableName + " Structure Tables listed below are included and formatted correctly.", "ASF! Tables- " + tableName, question);

                //Get Record Type (Value and Name)
                
                try
                {
                    ui.AppendData(string.Format("\n{0}\n", asfInfoRecordTypeName), this._subTitleFont, this._subTitleColor);
                    ui.AppendData("\n" + _asfInfoRecords[asfInfoRecordType].ToString(), this._normalFont, this._normalColor);
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    methodFailureStr += "Failed to create ASF Table form\n:" + e.Message;
                    return;
                }

                try
                {
                    ui.ShowDialog();
                    Gui_res = ui.Result;
                    if (!Gui_res)
                    {
                        methodFailureStr += "User reject ASF Table displayed data";
                    }
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    methodFailureStr += "Failed to display ASF Table form\n:" + e.Message;
                }
            });
            // methodFailureStr is filled inside the lambda and added to the caller's text only
            // after RunFromMainThread returns.
            outStr += methodFailureStr;
            return Gui_res;
        }

        private bool autoVerifyAsfRMCPReservedBootCapabilities()
        {
            //Verifying that the RMCP Boot Options Capabilities Bit Mask from ASF_RMCP table data:
            // — Fields 16 - 31 must be 0x0. 
            // — Fields 7 - 10 must be 0x0. 
            // — Fields 3 - 4 must be 0x0
            UInt32 data = (UInt32)lanmeNia.Utility.ConvertBytesToUInt(((ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP])._tableData.RemoteControlCapabilities, 0, 4);
            // Takes bits 16 to 31, bits 7 to 10 and bits 3 to 4 of the 32-bit word. For example,
            // 0x0000F807 passes because only bits 0 to 2 and 11 to 15 are set. 0x00000008 fails
            // because bit 3 is set.
            return (Utility.GetBitField(data, 16, 16, 32) == 0) && (Utility.GetBitField(data, 7, 4, 32) == 0) && (Utility.GetBitField(data, 3, 2, 32) == 0);
        }

        /// <summary>
        /// Shows the boot-option text produced by ASF_RMCP in a medium form and returns the user's
        /// verdict. It logs its own result line, including any form-creation or display error.
        /// </summary>
        private bool UIVerifyAsfRMCPBootOptions(ref IResultLogger logger)
        {
            ASF_RMCP asfRmcp = (ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP];
            UInt32 data = (UInt32)lanmeNia.Utility.ConvertBytesToUInt(asfRmcp._tableData.RemoteControlCapabilities, 0, 4);
            string failureStr = "";
            bool Gui_res = false;

            asfRmcp.RMCPBootOptionsCapabilitiesToString(false);
            ThreadContextManager.RunFromMainThread(() =>
            {
                BiosTablesUI1 ui = new BiosTablesUI1(this.testBlockTitle, "Review and verify ASF_RMCP Boot Option Capabilities listed below",
                    "ASF! Tables- ASF_RMCP - RMCP Boot Options Capabilities", "Are all RMCP Boot Options correct?");

                ui.changeFormSize(BiosTablesUI1.FormSize.MEDIUM);
                //get and display ASF_RMCP Boot Options Capabilities Data from ASF_RMCP structure

                try
                {
                    ui.AppendData("\n" + asfRmcp.RMCPBootOptionsCapabilitiesToString(false), this._normalFont, this._normalColor);
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    failureStr += "Failed to create ASF_RMCP Boot Options capabilities Table form\n:" + e.Message;
                    return;
                }

                try
                {
                    ui.ShowDialog();
                    Gui_res = ui.Result;
                    if (!Gui_res)
                    {
                        failureStr += "User reject ASF_RMCP Boot Options capabilities data";
                    }
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    failureStr += "Failed to display ASF_RMCP Boot Options capabilities form\n:" + e.Message;
                }
            });

            logger.LogActionAndResult("Display ASF_RMCP Boot Options Capabilities", Gui_res ? "SUCCESS" : "Failure: " + failureStr);
            return Gui_res;
        }

        private bool autoVerifyAsfRMCPSpecialCommands()
        {

            //Verifying that the RMCP Special Commands Capabilities Bit Mask from ASF_RMCP table data:
            UInt16 data = (UInt16)lanmeNia.Utility.ConvertBytesToUInt(((ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP])._tableData.RemoteControlCapabilities, 4, 2);
            // Bits 8 to 12 may be set, while bits 0 to 7 and 13 to 15 must be zero. For example,
            // 0x1F00 passes, and 0x0001 or 0x2000 fails.
            return  lanmeNia.Utility.GetBitField(data, 13, 3, 32) == 0 &&
                    lanmeNia.Utility.GetBitField(data, 0, 8, 32) == 0;
        }

        /// <summary>
        /// Shows the special-command text produced by ASF_RMCP and returns the user's verdict. It
        /// logs its own result line with the failure reason.
        /// </summary>
        private bool UIVerifyAsfRMCPSpecialCommands(ref IResultLogger logger)
        {
            ASF_RMCP asfRmcp = (ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP];
            UInt16 data = (UInt16)lanmeNia.Utility.ConvertBytesToUInt(asfRmcp._tableData.RemoteControlCapabilities, 4, 2);
            string failureStr = "";
            bool Gui_res = false;
            ThreadContextManager.RunFromMainThread(() =>
            {
                BiosTablesUI1 ui = new BiosTablesUI1(this.testBlockTitle, "Review and verify ASF_RMCP Special Commands listed below",
                            "ASF! Tables- ASF_RMCP - RMCP Special Commands", "Are all RMCP Special Commands correct?");

                //Change the size of the form to medium
                ui.changeFormSize(BiosTablesUI1.FormSize.MEDIUM);

                //get and display ASF_RMCP Special Commands Data from ASF_RMCP structure
                try
                {
                    ui.AppendData("\n" + asfRmcp.RMCPSpeicalCommandsToString(false), this._normalFont, this._normalColor);
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    failureStr += "Failed to create ASF_RMCP Special Commands:\n" + e.Message;
                    return;
                }

                try
                {
                    ui.ShowDialog();
                    Gui_res = ui.Result;
                    if (!Gui_res)
                    {
                        failureStr += "User reject ASF_RMCP Special Commands";
                    }
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    failureStr += "Failed to display ASF_RMCP Special Commands:\n:" + e.Message;
                }
            });
            logger.LogActionAndResult("Display ASF_RMCP Special Commands:", Gui_res ? "SUCCESS" : "Failure: " + failureStr);
            return Gui_res;
        }


        /// <summary>
        /// Shows the system-capability text produced by ASF_RMCP and returns the user's verdict.
        /// Step 12 relies on it for both manual and answer-sheet runs.
        /// </summary>
        private bool UIVerifyAsfRMCPSystemCapbilities(ref IResultLogger logger)
        {
            ASF_RMCP asfRmcp = (ASF_RMCP)_asfInfoRecords[(int)ASF_RECORD_TYPE.ASF_RMCP];
            UInt16 data = (UInt16)lanmeNia.Utility.ConvertBytesToUInt(asfRmcp._tableData.RemoteControlCapabilities, 4, 2);
            
            string failureStr = "";
            bool Gui_res = false;
            ThreadContextManager.RunFromMainThread(() =>
            {
                BiosTablesUI1 ui = new BiosTablesUI1(this.testBlockTitle, "Review and verify ASF_RMCP System Capabilities listed below",
                            "ASF! Tables- ASF_RMCP - RMCP System Capabilities", "Are all RMCP System Capabilities correct?");

                //Change the size of the form to medium
                ui.changeFormSize(BiosTablesUI1.FormSize.MEDIUM);

                //get and display ASF_RMCP System Capabilities Data from ASF_RMCP structure
                try
                {
                    ui.AppendData("\n" + asfRmcp.RMCPSystemCapabilitiesToString(false), this._normalFont, this._normalColor);
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    failureStr += "Failed to create ASF_RMCP System Capabilities':\n" + e.Message;
                    return;
                }

                try
                {
                    ui.ShowDialog();
                    Gui_res = ui.Result;
                    if (!Gui_res)
                    {
                        failureStr += "User reject ASF_RMCP System Capabilities";
                    }
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    failureStr += "Failed to display ASF_RMCP System Capabilities:\n:" + e.Message;
                }
            });

            logger.LogActionAndResult("Display ASF_RMCP System Capabilities:", Gui_res ? "SUCCESS" : "Failure: " + failureStr);
            return Gui_res;
        }

        /// <summary>
        /// Retrieves remote control capabilities via Intel CSME Interface
        /// </summary>
        /// <returns></returns>
        private bool GetRcCapabilities()
        {
            IAMTInstance amtInstance = null;
            IWsmanConnection connection = null;
            try
            {
                //Get remote caps
                amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx(null, false));
                // The boot capabilities are taken from a short-lived AMT instance, which is
                // disposed before the separate WS-Man connection is opened.
                RemoteControlCapabilities = amtInstance.BootControl.BootCapabilities;
                amtInstance.Dispose();
                connection = ConfigMeBlock.GetWsmanConnection(null, false);
                // Reads the PowerStatesSupported property of the CIM_PowerManagementCapabilities
                // instance with the given InstanceID. Each item's text is parsed as a UInt16, so a
                // non-numeric value throws FormatException into the catch below.
                foreach (IWsmanItem item in connection.NewReference(CimClassesUtils.GetQueryString("CIM_PowerManagementCapabilities", "InstanceID='Intel(r) AMT:PowerManagementCapabilities 0'")).Get().GetProperty("PowerStatesSupported"))
                {
                    PowerStatesSupported.Add((PowerStates)UInt16.Parse(item.ToString()));
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                // Releases whichever of the two objects was created and rethrows with the message
                // only; Exec then fails step 15.
                if (amtInstance != null) amtInstance.Dispose();
                if (connection != null) connection.Close();
                throw new Exception(ex.Message);
            }
            // Reached only when every query succeeded; failures leave the method through the
            // exception.
            return true;
        }

        /// <summary>
        /// Does not test _asfInfoRecords itself; the null check in step 16 covers that before this
        /// is called.
        /// </summary>
        private bool compareRcCapabilities(ref IResultLogger logger, ref string failStr)
        {
            //Check if Remote Control Capability is missing?
            if (RemoteControlCapabilities == null)
            {
                failStr += "Remote Control Capabilities are missing. You should run previous step to get it";
                return false;
            }

            // Recomputes the local folder in the same two levels as steps 2 and 18, so the
            // comparison RTF lands next to the ASF files.
            TmsTestCaseLocalPath = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory);
            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }

            TmsTestCaseLocalPath = Path.Combine(TmsTestCaseLocalPath, SutTestCaseShareName);
            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }

          
            // A timestamp in the name keeps results of repeated runs apart.
            string rmcpValidationData = TmsTestCaseLocalPath + "\\" + RmcpValidRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";

            using (BiosTablesUI1 ui = new BiosTablesUI1(this.testBlockTitle,
                     "Confirm system remote control capabilities obtained from AMT Network Interface API matches the capabilities advertised by the BIOS in ASF.RMCP table.",
                     "Remote Control Capabilities", ""))
            {
                // The comparison is decided by the code, not by the user. The form is saved to RTF
                // and disposed without being shown.
                bool status = this.DisplayRemoteControlCapabilitiesValidationResults(ui);
                ui.SaveData(rmcpValidationData);
                logger.LogActionAndResult("Location of Remote Control Capabilities Validation Results Rich Text Format File ", rmcpValidationData);
                logger.LogActionAndResult("Confirm system remote control capabilities obtained from AMT Network Interface API matches the capabilities advertised by the BIOS in ASF.RMCP table", status ? "Yes (PASS)" : "FAILURE (see data in RTF)");
                return status;
            }
        }

        /// <summary>
        /// Shows the five OEM-defined capabilities reported by AMT and returns the user's verdict.
        /// It fails at once when step 15 has not filled RemoteControlCapabilities. Failure text is
        /// appended to failureStr after RunFromMainThread returns.
        /// </summary>
        private bool displayOemCapabilitiesFromAMT(ref string failureStr)
        {
            //Check if Remote Control Capability is missing?
            if (RemoteControlCapabilities == null)
            {
                failureStr += "Remote Control Capabilities are missing. You should run previous steps to get it";
                return false;
            }
            string[] oemDefinedCapabilitiesNames = new String[5];
            string[] sAmtOemDefinedCapabilities = new String[5];
            oemDefinedCapabilitiesNames[0] = "IDER"; oemDefinedCapabilitiesNames[1] = "SOL";
            oemDefinedCapabilitiesNames[2] = "BIOS Reflash"; oemDefinedCapabilitiesNames[3] = "BIOS Setup";
            oemDefinedCapabilitiesNames[4] = "BIOS Pause";

            sAmtOemDefinedCapabilities[0] = RemoteControlCapabilities.IDER.ToString();
            sAmtOemDefinedCapabilities[1] = RemoteControlCapabilities.SOL.ToString();
            sAmtOemDefinedCapabilities[2] = RemoteControlCapabilities.BiosReflash.ToString();
            sAmtOemDefinedCapabilities[3] = RemoteControlCapabilities.BiosSetup.ToString();
            sAmtOemDefinedCapabilities[4] = RemoteControlCapabilities.BiosPause.ToString();

            bool Gui_res = false;
            string methodFailureStr = "";
            ThreadContextManager.RunFromMainThread(() =>
            {
                BiosTablesUI1 ui = new BiosTablesUI1(this._RemoteControlTitle, "Review and verify Remote Capabilities listed below", "OEM Defined Capabilities", "Are the OEM defined Remote Control Capabilities, obtained via the AMT network Interface, correct?");
                ui.changeFormSize(BiosTablesUI1.FormSize.MEDIUM);
                try
                {
                    ui.AppendData("\nOEM Defined Capabilities (Obtained from AMT Network Interface GetRemoteControlCapabilities API)\n\n", this._subTitleFont, this._subTitleColor);

                    for (int i = 0; i < oemDefinedCapabilitiesNames.Length; ++i)
                    {
                        ui.AppendData(string.Format("{0,-20}{1}\n", oemDefinedCapabilitiesNames[i], sAmtOemDefinedCapabilities[i]), this._normalFont, this._normalColor);
                    }
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    methodFailureStr += "Failed to create form:\n" + e.Message;
                    return;
                }

                try
                {
                    ui.ShowDialog();
                    Gui_res = ui.Result;
                    if (!Gui_res)
                    {
                        methodFailureStr += "User reject Remote Control Capabilities obtained via AMT";
                    }
                }
                catch (Exception e)
                {
                    Gui_res = false;
                    methodFailureStr += "Failed to display Remote Control Capabilities:\n:" + e.Message;
                }

            });
            failureStr += methodFailureStr;
            return Gui_res;
        }

        #endregion


        #region IDisposable Support
        /// <summary>
        /// Guards against releasing the fonts twice when Dispose is called more than once.
        /// </summary>
        bool disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            // The finalizer path passes false and skips the fonts, because other managed objects
            // may already have been finalized at that point.
            if (disposing)
            {
                _titleFont?.Dispose();
                _subTitleFont?.Dispose();
                _headingFont?.Dispose();
                _normalFont?.Dispose();
            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // The fonts are already released, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        // This code added to correctly implement the disposable pattern.
        ~TBAsfTablesGeneration()
        {
            Dispose(false);
        }
        #endregion
    }
}
