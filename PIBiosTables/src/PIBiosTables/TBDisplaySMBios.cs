using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using ConfigCore.DataStructure.Blocks;
using OSUtils;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using lanmeNia;
using Intel.PeTS.TDK;
using ConfigMe.DataStructure.Blocks;

namespace PIBiosTables
{
    /// <summary>
    /// This test block creates a gui object containting SMBIOS tables and their data
    /// </summary>
    [TestBlock(Name = "DisplaySMBios", Description = "Dispaly SMBios Tables", Manual = true)]
    public class TBDisplaySMBios : ITestBlock, IDisposable
    {
        #region constants
        /// <summary>
        /// Title font + color displayed on the GUI
        /// </summary>
        readonly Font _titleFont = new Font("Courier New", 14, FontStyle.Bold);

        readonly Color _titleColor = Color.DarkBlue;

        /// <summary>
        /// Subtitle font + color displayed on the GUI
        /// </summary>
        readonly Font _subTitleFont = new Font("Courier New", 12, FontStyle.Bold);

        readonly Color _subTitleColor = Color.Blue;

        /// <summary>
        /// Column heading font + color displayed on the GUI
        /// </summary>
        readonly Font _headingFont = new Font("Courier New", 10, FontStyle.Bold);

        readonly Color _headingColor = Color.Black;

        /// <summary>
        /// Normal text font + color displayed on the GUI
        /// </summary>
        readonly Font _normalFont = new Font("Courier New", 10, FontStyle.Regular);

        readonly Color _normalColor = Color.Black;

        private string testBlockTitle = "SMBios Tables Display";

        #endregion
        /// <summary>
        /// Parsed ME configuration block from XML plan file:
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get; set;
        }

        /// <summary>
        /// Local path of the SMBIOS bin file on the TE PC
        /// </summary>
        private string _tmsTestCaseLocalPath
        {
            get;
            set;
        }

        /// <summary>
        /// Local path of the SMBIOS bin file on the TE PC
        /// </summary>
        public string TmsTestCaseLocalPath
        {
            // Path.Combine returns value unchanged when value is rooted, so the working-directory
            // prefix applies only to relative paths.
            set { _tmsTestCaseLocalPath = Path.Combine(Utility.GetAbsolutePath("."), value); }
            get { return _tmsTestCaseLocalPath; }
        }

        /// <summary>
        /// Name of the SMBIOS bin file
        /// </summary>
        public string SmbiosBinName
        {
            get; set;
        }

        public string SutTestCaseSharePath
        { get; set; }

        /// <summary>
        /// Parsed Platform configuration block from XML plan file:
        /// <TB System="System_Debug_Tools">
        ///     <BlockName>DisplaySMBios</BlockName>
        /// </TB>
        /// </summary>
        [ConfigMember]
        public SystemBlock ConfigSystemBlock
        {
            get;
            set;
        }

        /// <summary>
        /// Method to set the test context
        /// </summary>
        public TestContext TestContext
        {
            set;
            get;
        }

        /// <summary>
        /// Name of the Test case folder on the target SUT
        /// </summary>
        public string SutTestCaseShareName
        {
            get; set;
        }

        /// <summary>
        /// Name of the RTF file for display the SMBIOS tables
        /// </summary>
        public string SmbiosRtfFileName
        {
            get; set;
        }
        /// <summary>
        /// Executes TB
        /// </summary>
        /// <param name="logger">Used to log</param>
        /// <returns>True if the tables were displayed and confirmed.</returns>
        /// <exception cref="System.ArgumentNullException">Parameter logger is null</exception>
        public bool Exec(ref IResultLogger logger)
        {
            // A null logger is rejected before any work, because every outcome of this step is
            // reported through it.
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            bool bResult = false;

            logger.LogAction("Display SMbios Tables");
            String tResult = "";
            // Any exception from copying, parsing or showing the form leaves bResult false, and
            // its message is appended to the verdict text.
            try
            {
                bResult = DisplaySMBios(ref logger);
            }
            catch (Exception ex)
            {
                tResult = ex.Message;
            }
            logger.LogResult((bResult ? "SUCCESS" : "Failure"));
            // The verdict line gets "Yes (PASS)" or "No (FAIL)", followed by any exception message
            // with no separator.
            logger.LogActionAndResult("Review and verify all the SMBIOS Structure Tables listed below are included and formatted correctly ", (bResult ? "Yes (PASS)" : "No (FAIL)")+tResult);

            return bResult;
        }

        /// <summary>
        /// Method to display the SMBIOS Tables
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        private bool DisplaySMBios(ref IResultLogger logger)
        {
            // This is the path the dump is copied to and the entry point is read from. The tables
            // below are parsed from smbiosBinFileName instead.
            string tmsSmbiosBinFileName = System.IO.Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory, SutTestCaseShareName, this.SmbiosBinName);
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
            // Removes the dump left by an earlier run before the copy replaces it.
            if (File.Exists(tmsSmbiosBinFileName))
            { File.Delete(tmsSmbiosBinFileName); }

            // Copy Smbios bin file from NON-vPro System to TE PC.
            FileManagement.CopyRemoteFileToLocalFile(this.SmbiosBinName, tmsSmbiosBinFileName, SutTestCaseShareName,
                ConfigSystemBlock.OsData.HostNetworks.Default?.Address, ConfigSystemBlock.OsData.Users.DefaultUser.UserName,
                ConfigSystemBlock.OsData.Users.DefaultUser.Password);

            string smbiosBinFileName = Path.Combine(TmsTestCaseLocalPath, this.SmbiosBinName);
            string smbiosRtfFileNameWithTimestamp = Path.Combine(TmsTestCaseLocalPath, this.SmbiosRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf");

            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }

            IResultLogger myLogger = logger;

            // The result is indexed by table type value. It must hold an entry for every Value in
            // SmbiosTableTypesDesc, or the loops below go out of range.
            ArrayList[] smbiosTables = Helper.GetSmbiosTables(smbiosBinFileName, BiosTables.SmbiosTableTypesDesc, true);

            bool Gui_res = false;

            // The form is built and shown inside this delegate. Gui_res is read only after the
            // call returns, so the verdict depends on the delegate having run by then.
            ThreadContextManager.RunFromMainThread(new System.Action(() =>
            {
                var biosTablesUI = new BiosTablesUI1(testBlockTitle,
"Review and verify all the SMBIOS Structure Tables listed below are included and formatted correctly.",
"SMBIOS Tables", "Are all the SMBIOS tables listed in the Compliance Guide included and correctly formatted?");

                try
                {
                    UInt32 type;
                    string description;
                    // Picks the version label by the major version number. For example, "9.1"
                    // gives 2.7.1 and "7.0" gives 2.6.
                    biosTablesUI.AppendData("System Management BIOS (SMBIOS) Version " + Helper.SmbiosVersionLabel(ConfigMeBlock.MeInfo.FirmwareVersion) + "\n",
                        _titleFont, _titleColor);

                    biosTablesUI.AppendData("\nSummary of SMBIOS Structure Tables\n",
                        _subTitleFont, _subTitleColor);

                    // Columns are 35 characters left-aligned, then 10 and 15 right-aligned, giving
                    // 60-character rows. They line up only because every font is the monospaced
                    // Courier New.
                    biosTablesUI.AppendData(string.Format("\n{0,-35}{1,10}{2,15}\n", "Table Type Name", "Table Type", "Number Found"),
                        _headingFont, _headingColor);

                    for (int i = 0; i < BiosTables.SmbiosTableTypesDesc.Length; ++i)
                    {
                        type = BiosTables.SmbiosTableTypesDesc[i].Value;
                        description = BiosTables.SmbiosTableTypesDesc[i].Description;
                        biosTablesUI.AppendData(string.Format("{0,-35}{1,10}{2,15}\n",
                            description,
                            type,
                            smbiosTables[(int)type].Count == 0 ? "None" : smbiosTables[(int)type].Count.ToString()),
                            _normalFont, _normalColor);
                    }

                    biosTablesUI.AppendData("\nSMBIOS Entry Point Structure\n",
                        _subTitleFont, _subTitleColor);

                    BiosTables.SMBIOS_ENTRY_POINT Entrypoint = BiosTables.GetSmbiosEntryPoint(tmsSmbiosBinFileName);

                    biosTablesUI.AppendData(string.Format("\n{0}", Entrypoint.ToString()),
                        _normalFont, _normalColor);

                    for (int i = 0; i < BiosTables.SmbiosTableTypesDesc.Length; ++i)
                    {
                        type = BiosTables.SmbiosTableTypesDesc[i].Value;
                        description = BiosTables.SmbiosTableTypesDesc[i].Description;

                        // Types with no entries still get a heading and a placeholder, so every
                        // listed type appears in the detail section.
                        if (smbiosTables[(int)type].Count == 0)
                        {
                            biosTablesUI.AppendData(string.Format("\n{0} - Type {1}\n", description, type),
                                _subTitleFont, _subTitleColor);
                            biosTablesUI.AppendData("\nNOT AVIALABLE\n",
                                _normalFont, _normalColor);
                        }
                        for (int j = 0; j < smbiosTables[(int)type].Count; ++j)
                        {
                            // The type heading is written once, before the first entry.
                            if (j == 0)
                            {
                                biosTablesUI.AppendData(string.Format("\n{0} - Type {1}\n", description, type),
                                    _subTitleFont, _subTitleColor);
                            }
                            // Numbered entry headings appear only for repeated types. For example,
                            // three entries give "(Entry 1)" through "(Entry 3)".
                            if (smbiosTables[(int)type].Count > 1)
                            {
                                biosTablesUI.AppendData(string.Format("\n{0} - Type {1} (Entry {2})\n", description, type, j + 1),
                                   _headingFont, _headingColor);
                            }
                            biosTablesUI.AppendData("\n" + smbiosTables[(int)type][j].ToString(),
                               _normalFont, _normalColor);
                        }
                    }
                }
                catch (Exception ex)
                {
                    myLogger.LogActionAndResult("Display SMBIOS Table form", "FAILURE: " + ex.Message);
                    Gui_res = false;
                    return;
                }

                try
                {
                    biosTablesUI.ShowDialog();
                    // Result carries the tester's answer to the compliance question.
                    Gui_res = biosTablesUI.Result;
                }
                catch (Exception ex)
                {
                    myLogger.LogActionAndResult("Display SMBIOS Table form", "FAILURE: " + ex.Message);
                    Gui_res = false;
                }
            }));

            return (Gui_res);
        }

        #region IDisposable Support
        private bool disposed = false;

        /// <summary>
        /// Fonts are released only on an explicit Dispose. The finalizer path leaves them alone,
        /// because they may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    _titleFont?.Dispose();
                    _subTitleFont?.Dispose();
                    _headingFont?.Dispose();
                    _normalFont?.Dispose();
                }

                disposed = true;
            }
        }

        ~TBDisplaySMBios()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // After an explicit dispose the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
