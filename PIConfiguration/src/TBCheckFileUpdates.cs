/*
 * Checks a file on the USB key after a record-consuming step. UsbKeyPath must already be set by an
 * earlier step, and the file path is the plain concatenation of UsbKeyPath and USBfileName. When
 * Consumable is "true", it checks the header byte, the record status byte and the zeroed record
 * body. When it is "false", it compares the file byte-for-byte with the reference copy in the
 * plugin's bin folder. Any other value skips every check and passes. All flag comparisons are
 * case-sensitive string matches.
 */
using System;
using System.IO;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils.Configuration;

namespace PIConfiguration
{
    [TestBlock(Name = "CheckFileUpdates", Description = "Check if the USB file was updated correctly")]
    public class TBCheckFileUpdates : ITestBlock
    {
        private enum ResultID
        {
            New_Password,
            Psk
        }

        /// <summary>
        /// Set only by IdentifyDokPath, which Exec calls before any file access.
        /// </summary>
        private string DokPath = "";

        public string USBfileName { get; set; }
        public string Version { get; set; }
        public string Consumable { get; set; }
        public string UpdatedRecordNum { get; set; }
        public string SilentMode { get; set; }
        public string UsbKeyPath { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Identify a USB key path");
            IdentifyDokPath();
            logger.LogResult("The path was identified successfully");

            // Folder that holds the unmodified reference copy of the file, resolved relative to
            // the application configuration.
            string pathToInputFile = AppConfig.GetAbsolutePath(@".\Plugins\Me\Configuration\bin\");
            
            // Reads the whole file into memory; a missing file throws here, and Exec does not
            // catch it.
            byte[] BufferBeforeCall = File.ReadAllBytes(DokPath + USBfileName);
            // Byte 32 of the header must equal UpdatedRecordNum. Records are 0x200 (512) bytes
            // long, so record N starts at N * 512, e.g. record 3 starts at 1536.
            if (Consumable == "true")
            {
                //Verify the version was updated
                if (Convert.ToInt32(BufferBeforeCall[32]) != Convert.ToInt32(UpdatedRecordNum))
                {
                    logger.LogActionAndResult("Checking file header update", "failed");
                    return false;
                }

                //Checking the record status byte was updated correctly
                int RecordLocation = Convert.ToInt32(UpdatedRecordNum) * 0x200;

                // The record's status byte sits 4 bytes in, e.g. at 1540 for record 3; it must be
                // 0x02 in silent mode and 0x00 otherwise.
                if (SilentMode == "true")
                {
                    if (BufferBeforeCall[RecordLocation + 4] != 0x02)
                    {
                        logger.LogActionAndResult("Checking record header update", "failed");
                        return false;
                    }
                }
                else
                {
                    if (BufferBeforeCall[RecordLocation + 4] != 0x00)
                    {
                        logger.LogActionAndResult("Checking record header update", "failed");
                        return false;
                    }
                }

                // Every byte from 0x18 (24) into the record up to the next record boundary must be
                // zero, e.g. bytes 1560 to 2047 for record 3.
                for (int i = RecordLocation + 0x18; i < (Convert.ToInt32(UpdatedRecordNum) + 1) * 0x200; i++)
                {
                    if (BufferBeforeCall[i] != 0x00)
                    {
                        logger.LogActionAndResult("Checking record deletion", "failed");
                        return false;
                    }
                }
            }
            else if (Consumable == "false" && !CompareFiles(DokPath + USBfileName, pathToInputFile + USBfileName))
            {
                logger.LogActionAndResult("Verifying that the file records were not changed.", "Failed. File records are  different!");
                return false;
            }
            
            // Reached when the consumable checks pass, when the non-consumable files are
            // identical, or when Consumable is neither string; the same pass message is logged in
            // each case.
            logger.LogActionAndResult("Verifying that the file records were not changed.", " Passed. File records are identical");
            return true;
        }

        /// <summary>
        /// Throws if either file is missing, returns false on a length mismatch and otherwise
        /// compares the files byte by byte.
        /// </summary>
        private bool CompareFiles(string file1, string file2)
        {
            if (!File.Exists(file1))
            {
                throw new Exception("Compare files failed, Invalid file location:" + file1);
            }
            if (!File.Exists(file2))
            {
                throw new Exception("Compare files failed, Invalid file location:" + file2);
            }

            byte[] file1buf = File.ReadAllBytes(file1);
            byte[] file2buf = File.ReadAllBytes(file2);

            if (file1buf.Length != file2buf.Length)
            {
                return false;
            }

            for (int i = 0; i < file1buf.Length; i++)
            {
                if (file1buf[i] != file2buf[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Throws when UsbKeyPath is null or empty, which stops Exec before any file is read.
        /// </summary>
        private void IdentifyDokPath()
        {
            if (string.IsNullOrEmpty(UsbKeyPath))
            {
                throw new Exception("The path of the USB key could not be retrieved. IdentifyUsbKeyPath Step must run before this Step");
            }
            DokPath = UsbKeyPath;
        }
    }
}
