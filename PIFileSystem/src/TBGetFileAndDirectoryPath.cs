/*
 * Splits FullPath into its file name and directory using System.IO.Path and exposes them as output
 * properties. It fails when either part comes out empty.
 */
using Intel.PeTS.TDK;
using System.IO;
using Utils.ResultsLog;

namespace PIFileSystem
{
    [TestBlock(Name = "GetFileAndDirectoryPath", 
        Description = "Get File name and directory Path from full path")]
    public class TBGetFileAndDirectoryPath : ITestBlock
    {
        // Properties
        #region Properties

        /// <summary>
        /// Complete File Path
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// File Name Only
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Directory Path Only
        /// </summary>
        public string DirectoryPath { get; set; }

        #endregion


        #region ITestBlock interface

        /// <summary>
        /// Execute ITestBlock routine
        /// </summary>
        /// <param name="logger">Results Logger interface</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            if (string.IsNullOrEmpty(FullPath))
            {
                logger.LogActionAndResult("Get File and Directory Path fail", "FullPath value is empty");
                return false;
            }

            // Both outputs are assigned before validation, so on failure they can still hold
            // partial results. For example, "C:\logs\" leaves FileName empty and DirectoryPath
            // "C:\logs".
            FileName = Path.GetFileName(FullPath);
            DirectoryPath = Path.GetDirectoryName(FullPath);

            // For example, "C:\logs\run.txt" gives "run.txt" and "C:\logs". A bare "run.txt" has
            // an empty directory and fails, as does a root like "C:\", whose directory is null.
            if (string.IsNullOrEmpty(FileName) || string.IsNullOrEmpty(DirectoryPath))
            {
                logger.LogActionAndResult("Get File and Directory Path fail", "Unable to get file name and directory path");
                return false;
            }

            logger.LogActionAndResult("Get File and Directory Path completed", "Success");

            return true;
        }

        #endregion
    }
}
