/*
 * Finds a file on a removable drive by trying its relative path under each drive root in turn. The
 * first drive on which the file exists wins, and FullPath and DirectoryPath then describe that
 * location for later steps.
 */
using Intel.PeTS.TDK;
using System.Linq;
using System.IO;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Generate Full USB Path from Relative Path
    /// It assume that there is only one USB attached to the system.
    /// </summary>
    [TestBlock(
        Name = "GeneratePathFromUSBlocation",
        Description = "Return Full USB path from relative path"
        )]
    public class TBGeneratePathFromUSBlocation : ITestBlock
    {
        #region member
        public string RelativePath { get; set; }
        public string FullPath { get; set; }
        public string DirectoryPath { get; set; }
        #endregion member

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Try to generate full path from relative path to the USB");
            var drives = DriveInfo.GetDrives().Where(drv => drv.DriveType == DriveType.Removable);

            // With no removable drives the loop is skipped and the block fails.
            if (drives != null && drives.Any())
            {
                foreach (DriveInfo drv in drives)
                {
                    // Both outputs are overwritten on every attempt, so after a failure they hold
                    // the paths for the last drive tried; e.g. "tools\a.bin" on E: gives
                    // "E:\tools\a.bin" and "E:\tools".
                    FullPath = Path.Combine(drv.RootDirectory.FullName, RelativePath);
                    DirectoryPath = Path.GetDirectoryName(FullPath);
                    if (File.Exists(FullPath))
                    {                            
                        // Success returns without a result entry; only the failure path logs one.
                        return true;
                    }
                }
                
            }
            logger.LogResult("FAIL: can't find file in All USBs.");
            return false;
        }
    }
}
