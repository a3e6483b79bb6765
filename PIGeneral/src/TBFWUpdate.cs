/*
 * Test block that creates a fresh Windows disk share for a folder named by SutTestCaseShareName
 * under Logs, inside the absolute path of ".". The name defaults to "FWupdate". ShareType is
 * normalized to "Full" or "Read" before the share is created with the matching access. Any share
 * with that name is removed first, along with the existing folder and its contents. Exceptions are
 * not caught here.
 */
using Intel.PeTS.TDK;
using OSUtils;
using System;
using System.IO;
using Utils;
using Utils.ResultsLog;
using lanmeNia;

namespace PIGeneral
{
    [TestBlock(Name = "FileShare", Description = "Create file sharing ")]
    class TBFWUpdate: ITestBlock
    {
        string _sutTestCaseSharePath;

        public string SutTestCaseShareName { get; set; }

        string SutTestCaseSharePath
        {
            get
            {
                return _sutTestCaseSharePath;
            }
            set
            {
                _sutTestCaseSharePath = Utility.GetAbsolutePath(".") + "\\" + value;
            }
        }

        public string ShareType { get; set; }

        public TBFWUpdate()
        {

        }
        public bool Exec(ref IResultLogger logger)
        {
            if (string.IsNullOrEmpty(SutTestCaseShareName))
            {
                SutTestCaseShareName = "FWupdate";
            }

            logger.LogAction("Checking input share type:");
            if (string.IsNullOrEmpty(ShareType))
            {
                ShareType = "Read";
            }
            // Only "Full", "full" and "FULL" select full control. Any other value, such as "fULL"
            // or "FullAccess", falls back to Read.
            if (ShareType == "Full" || ShareType == "Full".ToLower() || ShareType == "Full".ToUpper())
            {
                ShareType = "Full";
                logger.LogResult("Share type : Full","");
            }
            else
            {

                ShareType = "Read";
                logger.LogResult("Share type : Read only", "");
            }
            // Assigns the backing field directly, so the folder sits under Logs. The
            // SutTestCaseSharePath getter used below returns this value.
            _sutTestCaseSharePath = Utility.GetAbsolutePath(".") + @"\Logs\" + SutTestCaseShareName; 

            logger.LogAction("Trying to share path : " + _sutTestCaseSharePath);
            if (WindowsShare.Exists(SutTestCaseShareName))
            {
                WindowsShare.DeleteAllSharesWithName(SutTestCaseShareName);
            }
            // Deleting recursively removes any files left from an earlier run before the folder is
            // recreated empty.
            if (Directory.Exists(SutTestCaseSharePath))
            {
                Directory.Delete(SutTestCaseSharePath, true);
            }
            Directory.CreateDirectory(SutTestCaseSharePath);
            WindowsShare.SHARE_TYPE stype = WindowsShare.SHARE_TYPE.DISK_DRIVE;
            if (ShareType != "Full")
            {
                WindowsShare.Create(SutTestCaseSharePath, SutTestCaseShareName, stype, "");
            }
            else
            {
                WindowsShare.CreateWithFullControl(SutTestCaseSharePath, SutTestCaseShareName, stype, "");
            }
            logger.LogResult("SUCCESS");
            return true;

        }
    }
}
