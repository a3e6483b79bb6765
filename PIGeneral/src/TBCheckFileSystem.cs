using System;
using System.IO;
using Intel.PeTS.TDK;
using Utils;
using System.Linq;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// A test block that performs a verification for the file system
    /// </summary>
    [TestBlock(Name = "CheckFileSystem", Description = "Check The file system for a given drive and compare with a list of expected file systems")]
    class TBCheckFileSystem : ITestBlock
    {
        /// <summary>
        /// Expected file systems list
        /// </summary>
        public string ExpectedFileSystems
        {
            get;
            set;
        }

        public bool Result
        {
            get; set;
        }

        /// <summary>
        /// Drive Letter to retrieve
        /// </summary>
        public string DriveLetter
        {
            get;
            set;
        }

        /// <summary>
        /// Go over all the defined drives and check if the file system is in the predefined expected one
        /// </summary>
        /// <param name="logger">result logger</param>
        /// <returns>non-zero value in success</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Let's Find our target drive
            var targetDrive = DriveInfo.GetDrives().SingleOrDefault(
            s => s.Name.Equals(DriveLetter, StringComparison.InvariantCultureIgnoreCase));

            if (targetDrive == null)
            {
                logger.LogActionAndResult("Error", "Unable to find drive {0}", DriveLetter);
                return false;
            }

            if (String.IsNullOrWhiteSpace(ExpectedFileSystems))
            {
                logger.LogActionAndResult("Error", "Please specify a value for ExpectedFileSystems paramters (e.g. NTFS,FAT,FAT32 ...etc)");
                return false;
            }

            //  Let's Get the Drive format
            string currentDriveFS = targetDrive.DriveFormat;
            logger.LogActionAndResult("Checking Drive", "Drive {0} found, format is {1}", DriveLetter, currentDriveFS);

            try
            {
                logger.LogAction("Checking if drive {0} format matches expected formats {1}", DriveLetter, ExpectedFileSystems);
                // The list items are not trimmed and the comparison is case-sensitive, so "NTFS,
                // FAT32" does not match a FAT32 drive because of the space.
                string[] expectedFSs = ExpectedFileSystems.Split(',');
                Result = expectedFSs.Any(
                    s => s.Equals(currentDriveFS)
                );

                if (Result){
                    logger.LogResult("success");
                }
                else
                {
                    logger.LogResult("Fail");
                }
                

                return Result;
            }
            catch (Exception e)
            {
                logger.LogResult("Error {0}",e.Message);
                return false;
            }
        }
    }
}
