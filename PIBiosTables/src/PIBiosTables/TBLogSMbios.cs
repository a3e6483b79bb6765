using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;
using ConfigCore.DataStructure.Blocks;
using OSUtils;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using lanmeNia;
using Intel.PeTS.TDK;
using log4net;
using ConfigMe.DataStructure.Blocks;

namespace PIBiosTables
{
    /// <summary>
    /// TDK test program
    /// This test block parses and logs the SMBIOS table
    /// </summary>
    [TestBlock(Name = "LogSMBIOS", Description = "Log SMBios Tables")]
    public class TBLogSMBIOS : ITestBlock, IDisposable
    {
        #region constants
        /// <summary>
        /// Title font + color displayed on the GUI
        /// </summary>
        readonly Font _titleFont = new Font("Courier New", 14, FontStyle.Bold);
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

        /// <summary>
        /// Messages from this class are logged under the logger name of TBSmbiosTablesGeneration.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBSmbiosTablesGeneration));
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

        /// <summary>
        /// Parsed Platform configuration block from XML plan file:
        /// <TB System="System_Debug_Tools">
        ///     <BlockName>LogSMBIOS</BlockName>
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
        /// <returns>True unless an unexpected error occurs</returns>
        /// <exception cref="System.ArgumentNullException">Parameter logger is null</exception>
        public bool Exec(ref IResultLogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Returns false only if LogSMBios throws, that is, while copying or parsing before its
            // own try block. Such errors go to the debug log, not to the results log.
            bool bResult = false;
            try
            {
                bResult = LogSMBios(ref logger);
            }
            catch (Exception ex)
            {
                _debugLog.Error(ex);
            }
            return bResult;
        }
#pragma warning disable S2486 // Exceptions should not be ignored - <skip this>
        /// <summary>
        /// Logs the SMBios tables
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        private bool LogSMBios(ref IResultLogger logger)
        {
            // This is the copy destination and entry point source. The tables are parsed from
            // smbiosBinFileName.
            string tmsSmbiosBinFileName = System.IO.Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory, SutTestCaseShareName, this.SmbiosBinName);
            TmsTestCaseLocalPath = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory);

            // Create the current TMS Results/Logs directory
            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }

            TmsTestCaseLocalPath = Path.Combine(TmsTestCaseLocalPath, SutTestCaseShareName);
            // Create the current Test Case directory
            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }

            // Make sure previous test run's file has been deleted
            if (File.Exists(tmsSmbiosBinFileName))
            { File.Delete(tmsSmbiosBinFileName); }

            // Now, copy the file
            FileManagement.CopyRemoteFileToLocalFile(SmbiosBinName, tmsSmbiosBinFileName, SutTestCaseShareName,
                ConfigSystemBlock.OsData.HostNetworks.Default?.Address, ConfigSystemBlock.OsData.Users.DefaultUser.UserName,
                ConfigSystemBlock.OsData.Users.DefaultUser.Password);

            string smbiosBinFileName = Path.Combine(TmsTestCaseLocalPath, SmbiosBinName);

            if (!Directory.Exists(TmsTestCaseLocalPath))
            {
                Directory.CreateDirectory(TmsTestCaseLocalPath);
            }

            // The result is indexed by table type value and must cover every Value in
            // SmbiosTableTypesDesc.
            ArrayList[] smbiosTables = Helper.GetSmbiosTables(smbiosBinFileName, BiosTables.SmbiosTableTypesDesc, true);
            var appendLog = new StringBuilder();
            try
            {
                UInt32 type;
                string description;
                // Same version label rule as the display step: "8.0" or higher gives 2.7.1,
                // otherwise 2.6.
                appendLog.AppendFormat("System Management BIOS (SMBIOS) Version " + Helper.SmbiosVersionLabel(ConfigMeBlock.MeInfo.FirmwareVersion) + "\n");
                appendLog.AppendFormat("\nSummary of SMBIOS Structure Tables\n");
                // Same 35/10/15 column layout as the display step, giving 60-character rows in the
                // text log.
                appendLog.AppendFormat(string.Format("\n{0,-35}{1,10}{2,15}\n", "Table Type Name", "Table Type", "Number Found"), _headingFont, _headingColor);
                for (int i = 0; i < BiosTables.SmbiosTableTypesDesc.Length; ++i)
                {
                    type = BiosTables.SmbiosTableTypesDesc[i].Value;
                    description = BiosTables.SmbiosTableTypesDesc[i].Description;
                    appendLog.AppendFormat(string.Format("{0,-35}{1,10}{2,15}\n",
                        description,
                        type,
                        smbiosTables[(int)type].Count == 0 ? "None" : smbiosTables[(int)type].Count.ToString()),
                        _normalFont, _normalColor);
                }
                appendLog.AppendFormat("\nSMBIOS Entry Point Structure\n",
                    _subTitleFont, _subTitleColor);
                appendLog.AppendFormat(string.Format("\n{0}", BiosTables.GetSmbiosEntryPoint(tmsSmbiosBinFileName).ToString()));
                for (int i = 0; i < BiosTables.SmbiosTableTypesDesc.Length; ++i)
                {
                    type = BiosTables.SmbiosTableTypesDesc[i].Value;
                    description = BiosTables.SmbiosTableTypesDesc[i].Description;

                    // Types with no entries still get a heading and a placeholder, so the log
                    // lists every type.
                    if (smbiosTables[(int)type].Count == 0)
                    {
                        appendLog.AppendFormat(string.Format("\n{0} - Type {1}\n", description, type));
                        appendLog.AppendFormat("\nNOT AVIALABLE\n");
                    }
                    for (int j = 0; j < smbiosTables[(int)type].Count; ++j)
                    {
                        if (j == 0)
                        {
                            appendLog.AppendFormat(string.Format("\n{0} - Type {1}\n", description, type));
                        }
                        // Numbered entry headings appear only when a type has more than one entry,
                        // counted from 1.
                        if (smbiosTables[(int)type].Count > 1)
                        {
                            appendLog.AppendFormat(string.Format("\n{0} - Type {1} (Entry {2})\n", description, type, j + 1),
                               _headingFont, _headingColor);
                        }
                        // Table text is added with Append, so it is never treated as a format
                        // string.
                        appendLog.Append("\n" + smbiosTables[(int)type][j].ToString());
                    }
                }
                // The whole report goes out as a single result. If any step throws, only the
                // failure message is logged and none of the partial text.
                logger.LogActionAndResult("Log SMBIOS Tables", appendLog.ToString());
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Log SMBIOS Tables", "FAILURE: " + ex.Message);
            }
            // Always returns true. A failure while building the report shows up only as the
            // FAILURE entry in the results log.
            return (true);
        }
#pragma warning restore S2486 // Exceptions should not be ignored - <skip this>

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

        ~TBLogSMBIOS()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
