/*
 * Derives a loop count for a disk encryption wait from the size of one drive. Exec picks the
 * drive, converts its total size to whole gibibytes and adds 10. The result is published both as
 * the Loops number and as the StringLoops text.
 */
using Intel.PeTS.TDK;
using System;
using System.Management;
using System.IO;
using System.Linq;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(
        Name = "CalculateBitlockerLoops",
        Description = "Calcuate the required loops and period to complete the Bitlocker driver encryption \n " +
        "Calcuation depends on the number of drivers and total size for each drive."
        )]
    class TBCalculateBitlockerLoops : ITestBlock
    {
        #region Members

        public string Driver { get; set; }
        public int Loops { get; set; }
        public string StringLoops { get; set; }

        #endregion Members

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Calculating the estimated loops required for Fully Encryption/Decryption.");

            // An empty Driver falls back to "C:", and the choice is written back to the property.
            if (string.IsNullOrEmpty(Driver))
            {
                Driver = "C:";
                logger.LogActionAndResult("Choosing default drive.", Driver);
            }
               
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // Matching is a substring test on the drive name, so "C:" matches "C:\"; the first
                // drive that matches wins.
                if (drive.Name.Contains(Driver))
                {
                    Int64 OneGB = 1024 * 1024 * 1024;
                    // Integer division truncates: a 250.6 GiB drive gives 250, so Loops becomes
                    // 260.
                    long driveSizeInGB = drive.TotalSize / OneGB;
                    Loops = (Int32) driveSizeInGB + 10;
                    StringLoops = Loops.ToString();
                    break;
                }
            }

            // Zero here means no drive matched, since any match gives at least 10.
            if (Loops != 0)
            {
                logger.LogResult("Number of Loops is: " + Loops.ToString());
                return true;
            }
            logger.LogResult("Cannot calculate the estimated loops for drive: " + Driver);
            return false;
        }
    }
}
