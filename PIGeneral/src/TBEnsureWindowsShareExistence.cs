/*
 * Recreates a Windows folder share from scratch on the local machine. Exec removes any share with
 * the configured name and deletes the folder with all its contents. It then waits three seconds,
 * creates an empty folder and shares it under that name. Because the folder is deleted first,
 * files left in it by earlier runs are lost. Any exception from the share helpers or the file
 * system is logged and gives false.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;
using System;
using System.IO;
using OSUtils;
using System.ServiceProcess;

namespace PIGeneral
{
    [TestBlock(
        Name = "EnsureWindowsShareExistence",
        Description = "Ensure a given Windows Share is exists on the SUt before accessing it. If not exists, it will create the share for us.")]
    class TBEnsureWindowsShareExistence : StoppableTB, ITestBlock
    {
        private string _sutTestCaseSharePath;
        public string SutTestCaseShareName { get; set; }
        
        public string SutTestCaseSharePath
        {
            get { return _sutTestCaseSharePath; }
            set
            {
                // The stored value is the result of Utility.GetAbsolutePath(".") plus a backslash
                // plus the given name; writing back a value read from this property adds the
                // prefix a second time.
                _sutTestCaseSharePath = Utility.GetAbsolutePath(".") + "\\" + value;
            }
        }

        public string SmbiosBinFileName { get; set; }
        public string FullSharePath { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Ensure Windows Share Existence and if it's not exist create it");

                // delete the share in case it's already exists
                if (WindowsShare.Exists(SutTestCaseShareName))
                {
                    // Every share carrying this name is removed, not just one, before the folder
                    // itself is deleted.
                    WindowsShare.DeleteAllSharesWithName(SutTestCaseShareName);
                }

                // Delete the folder if it exists
                if (Directory.Exists(SutTestCaseSharePath))
                {
                    // Recursive delete: the folder goes together with all files and subfolders
                    // under it.
                    Directory.Delete(SutTestCaseSharePath, true);
                }

                Wait(3 * 1000);     // allow the system to do the cleanup

                // A folder that still does not exist after creation is reported as a failure, and
                // no share is attempted.
                if (Directory.CreateDirectory(SutTestCaseSharePath).Exists == false)
                {
                    logger.LogActionAndResult("Folder Creation is Failed", "Failure");
                    return false;
                }

                WindowsShare.SHARE_STATUS_CODE shareStatus;

                // The constructor throws when the share status is not SUCCESS, which the catch
                // below reports as a failure.
                WindowsShare folderToShare = new WindowsShare(SutTestCaseSharePath, SutTestCaseShareName,
                                                                  WindowsShare.SHARE_TYPE.DISK_DRIVE, "", out shareStatus);
                logger.LogResult("Success");
                return true;
            }
            catch (Exception ex)
            {
                // Failures from the share constructor, the deletes or the folder creation all end
                // here and give false.
                logger.LogResult($"Failed \n {ex.Message}");
            }
            return false;
        }
    }
}
