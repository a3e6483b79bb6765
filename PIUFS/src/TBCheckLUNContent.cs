/*
 * Checks a LUN image file on disk after a data operation. The file at Directory combined with
 * FileName is read whole and checked for a minimum size. It is then judged according to Operation:
 * every byte zero, data present in two four-byte spots, or both spots cleared. Each failure is
 * logged with a reason and returns false rather than throwing.
 */
using Intel.PeTS.TDK;
using System;
using System.Linq;
using Utils.ResultsLog;

namespace PIUFS
{
    /// <summary>
    /// TBCheckLUNContent
    /// </summary>
    [TestBlock(Name = "CheckLUNContent", Description = "Check Content of specific LUN partition upon data opeartion")]
    public class TBCheckLUNContent : ITestBlock
    {
        /// <summary>
        /// DataOperation
        /// </summary>
        public enum DataOperation { Empty, DataMigration, ClearRPMB }

        /// <summary>
        /// File Name to check the content
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Directory
        /// </summary>
        public string Directory { get; set; }

        /// <summary>
        /// Check Operation
        /// </summary>
        public DataOperation Operation { get; set; }

        /// <summary>
        /// Exec
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            if (string.IsNullOrEmpty(FileName) | string.IsNullOrEmpty(Directory))
            {
                logger.LogActionAndResult("Check LUN Content fail", "FileName or Directory value is empty");
                return false;
            }
            var destinationLocation = System.IO.Path.Combine(Directory, FileName);
            if (!System.IO.File.Exists(destinationLocation))
            {
                logger.LogActionAndResult("Check LUN Content fail", "File {0} not exists", destinationLocation);
                return false;
            }
            //Read File Content
            var fileContent = System.IO.File.ReadAllBytes(destinationLocation);
            if (fileContent.Length == 0)
            {
                logger.LogActionAndResult("Check LUN Content fail", "LUN content empty");
                return false;
            }
            // 0x2000, that is 8192: the byte offset of the second four-byte spot inspected below.
            Int32 RPMB_REGION_SIZE = int.Parse("2000", System.Globalization.NumberStyles.HexNumber);
            // The file must hold at least 8196 bytes so that offsets 8192 to 8195 exist. This
            // check runs before the switch, so even the Empty case fails on a smaller file.
            if (fileContent.Length < RPMB_REGION_SIZE + 4)
            {
                logger.LogActionAndResult("Check LUN Content fail", "LUN content size less than excpected");
                return false;
            }          
            int byte1, byte2;
            // OR-ing four bytes gives 0 only when all four are 0; e.g. bytes 00 00 03 00 give 3.
            // byte1 covers offsets 0-3 and byte2 covers offsets 8192-8195.
            byte1 = fileContent[0] | fileContent[1] | fileContent[2] | fileContent[3];
            byte2 = fileContent[RPMB_REGION_SIZE] | fileContent[RPMB_REGION_SIZE + 1] | fileContent[RPMB_REGION_SIZE + 2] | fileContent[RPMB_REGION_SIZE + 3];            
            switch (Operation)
            {
                case DataOperation.Empty:
                    // Empty scans every byte of the file, not just the two spots.
                    if (fileContent.All(x => x == 0))
                    {
                        logger.LogActionAndResult("Check LUN Content completed", "Check if LUN Content empty success");
                        return true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Check LUN Content fail", "LUN Content is not empty");
                        return false;
                    }
                case DataOperation.DataMigration:
                    // Data migration needs a nonzero byte in both spots, while ClearRPMB below
                    // needs both spots all zero. A file with data in only one spot fails both.
                    if (byte1 > 0 &&  byte2 > 0)
                    {
                        logger.LogActionAndResult("Check LUN Content completed", "Check data migration success");
                        return true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Check LUN Content fail", "Check data migration fail");
                        return false;
                    }
                case DataOperation.ClearRPMB:
                    if (byte1 == 0 && byte2 == 0)
                    {
                        logger.LogActionAndResult("Check LUN Content completed", "Check clear RPMB success");
                        return true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Check LUN Content fail", "Check clear RPMB fail");
                        return false;
                    }                 
                default:
                    logger.LogActionAndResult("Check LUN Content fail", "Invalid Operation value");
                    return false;
            }                
        }
    }
}
