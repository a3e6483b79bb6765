/*
 * Checks that a directory, or a file within it, exists on the local file system and reports the
 * outcome through the results logger. DirectoryPath is required. When FileName is null or empty
 * only the directory is tested; otherwise the two are joined and tested as a file. Every negative
 * outcome logs a failure and returns false, and exceptions are caught and logged rather than
 * rethrown.
 */
using System;
using Intel.PeTS.TDK;
using System.IO;
using Utils.ResultsLog;

namespace PIFileSystem
{
    [TestBlock(Name = "CheckFileOrDirectoryExists",
        Description = "Check if file or directory exists")]
    public class TBCheckFileOrDirectoryExists : ITestBlock
    {
        // Properties
        #region Properties

        /// <summary>
        /// Directory path
        /// </summary>
        public string DirectoryPath { get; set; }

        /// <summary>
        /// File name to be check exists within the directory, null or empty will check the directory only
        /// </summary>
        public string FileName { get; set; }

        #endregion


        #region ITestBlock interface

        /// <summary>
        /// Execute ITestBlock routine
        /// </summary>
        /// <param name="logger">Results Logger interface</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                logger.LogActionAndResult("Check if file or directory exists", "Start");

                // Checked before FileName, so a missing directory is reported even when a file
                // name is given.
                if (string.IsNullOrEmpty(DirectoryPath))
                {
                    logger.LogActionAndResult("Check if file or directory exists fail", "DirectoryPath value is empty");
                    return false;
                }

                // An empty FileName selects the directory check; a whitespace-only name is not
                // empty and goes to the file branch.
                if (string.IsNullOrEmpty(FileName))
                {
                    if (Directory.Exists(DirectoryPath))
                    {
                        logger.LogActionAndResult("Check if file or directory exists completed", "Directory '{0}' exists", DirectoryPath);
                    }
                    else
                    {
                        logger.LogActionAndResult("Check if file or directory exists fail", "Directory '{0}' not exists", DirectoryPath);
                        return false;
                    }
                    
                }
                else 
                {
                    // For example "C:\data" and "a.txt" give "C:\data\a.txt". A rooted FileName
                    // replaces DirectoryPath entirely in Path.Combine.
                    var filePath = Path.Combine(DirectoryPath, FileName);
                    // File.Exists is false for a directory, so a FileName naming a subfolder fails
                    // this check.
                    if (File.Exists(filePath))
                    {
                        logger.LogActionAndResult("Check if file or directory exists completed", "File '{0}' exists", filePath);
                    }
                    else
                    {
                        logger.LogActionAndResult("Check if file or directory exists fail", "File '{0}' not exists", filePath);
                        return false;
                    }
                }
                
                return true;
            }
            catch (Exception ex)
            {
                // Invalid path characters and other exceptions land here, and the method then
                // falls through to return false.
                logger.LogActionAndResult("Check if file or directory exists fail", "Error {0}", ex.Message);
            }

            return false;
        }

        #endregion
    }
}
