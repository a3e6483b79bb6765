/*
 * Test block that shares a console folder and copies a file through it to the SUT, with the work
 * chosen by TestStep. Step 1 recreates the local directory and a writable Windows share named
 * ShareName. Step 2 copies LocalFilePath to RemoteFileName, using the SUT default address and
 * default user credentials from the injected SystemBlock. Step 3 removes every share with that
 * name. Any exception, including a TestStep other than 1, 2 or 3, is reported to both loggers and
 * returns false.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using Utils.Exceptions;
using OSUtils;
using log4net;
using ConfigCore.DataStructure.Blocks;
using RemoteUtils;
using lanmeNia;

namespace PIGeneral
{
    [TestBlock(Name = "CopyFileFromConsoleToSut", Description = "Copy file from console to SUT.")]
    class TBCopyFileFromConsoleToSut : ITestBlock
    {
        private static readonly ILog _debugLogger = LogManager.GetLogger(typeof(TBCopyFileFromConsoleToSut));

        private string _sharePath;
        private string _localFilePath;

        public int TestStep { get; set; }
        public string ShareName { get; set; }

        /// <summary>
        /// The setter resolves the value against the absolute path of ".". Path.Combine returns the
        /// second argument unchanged when it is rooted, so an absolute path is kept as given.
        /// </summary>
        public string SharePath
        {
            get
            {
                return _sharePath;
            }
            set
            {
                _sharePath = System.IO.Path.Combine(Utility.GetAbsolutePath("."), value);
            }
        }

        public string RemoteFileName { get; set; }

        public string LocalFilePath
        {
            get
            {
                return _localFilePath;
            }
            set
            {
                // Resolved the same way as SharePath.
                _localFilePath = System.IO.Path.Combine(Utility.GetAbsolutePath("."), value);
            }
        }

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                switch (TestStep)
                {
                    case 1:
                        logger.LogAction("Open a new shared directory, Overwrite if exists");
                        // Any share with this name and any existing directory are removed first,
                        // so step 1 always starts from an empty folder. Files already in SharePath
                        // are deleted.
                        if (WindowsShare.Exists(ShareName))
                        {
                            WindowsShare.DeleteAllSharesWithName(ShareName);
                        }
                        if (System.IO.Directory.Exists(SharePath))
                        {
                            System.IO.Directory.Delete(SharePath, true);
                        }
                        System.IO.Directory.CreateDirectory(SharePath);
                        WindowsShare.SHARE_STATUS_CODE status;
                        // The constructor throws when the share status is not SUCCESS, which the
                        // catch below reports as a failure.
                        var windowsShare = new WindowsShare(SharePath,
                            ShareName,
                            WindowsShare.SHARE_TYPE.DISK_DRIVE,
                            "shared directory for RemoteFileName copy test",
                            out status,
                            WindowsShare.AccessLevel.Write);
                        // Step 1 returns here. Steps 2 and 3 break out of the switch and reach the
                        // common SUCCESS log after it.
                        logger.LogResult("SUCCESS");
                        return true;
                    case 2:
                        logger.LogAction("Copy local file to remote machine");
                        // The address uses null-conditional access and may end up null. The user
                        // lookups below throw on a null link instead, and the catch turns that
                        // into a false result.
                        string ip = ConfigSystemBlock?.OsData?.HostNetworks?.Default?.Address;
                        string userName = ConfigSystemBlock.OsData.Users.DefaultUser.UserName;
                        string password = ConfigSystemBlock.OsData.Users.DefaultUser.Password;
                        FileManagement.CopyLocalFileToRemoteFile(RemoteFileName, LocalFilePath, ShareName, ip, userName, password);
                        break;
                    case 3:
                        logger.LogAction("Close the shared directory");
                        WindowsShare.DeleteAllSharesWithName(ShareName);
                        break;
                    default:
                        throw new Exception(string.Format("Unable to perform test step/block; TestStep parameter value {0} is not a valid step number.", TestStep));

                }
            }
            catch (Exception ex)
            {
                // Reports the exception to the debug log and to the result logger; the block then
                // fails.
                ExceptionExtention.ReportUserAndDebugLog(ex, _debugLogger, logger, ex.Message);
                return false;
            }

            logger.LogResult("SUCCESS");
            return true;
        }
    }
}
