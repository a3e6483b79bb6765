/*
 * Test block that copies one file from SourcePath to DestinationPath, with both paths resolved
 * against the absolute path of ".". Before the input check, "Program Files (x86)" in either path
 * is rewritten to "Program Files" when the PROGRAMFILES(X86) variable is unset. A FileName
 * containing * or ? is resolved by IsValidFileName to the single matching file in the source
 * folder, and FileName is replaced with that match. The destination directory is created if
 * missing. Any exception is logged and returns false.
 */
using Utils.ResultsLog;
using Intel.PeTS.TDK;
using Utils;
using Utils.Exceptions;
using log4net;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Utils.Configuration;

namespace PIGeneral
{
    [TestBlock(Name= "CopyLocalFile", Description= "Copy local file from one path to another")]
    class TBCopyLocalFile : ITestBlock
    {
        private static readonly ILog DebugLog = LogManager.GetLogger(typeof(LocalAgentMeManuf));

        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }
        public string FileName { get; set; }
        public bool OverWrite { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // PROGRAMFILES(X86) exists only on 64-bit Windows. On a 32-bit system, "C:\Program
                // Files (x86)\Tool" therefore becomes "C:\Program Files\Tool".
                if (!string.IsNullOrEmpty(SourcePath)
                    && SourcePath.Contains(@"Program Files (x86)")
                    && System.Environment.GetEnvironmentVariable("PROGRAMFILES(X86)") == null)
                {
                    SourcePath = SourcePath.Replace(@"Program Files (x86)", @"Program Files");
                }

                if (!string.IsNullOrEmpty(DestinationPath)
                    && DestinationPath.Contains(@"Program Files (x86)")
                    && System.Environment.GetEnvironmentVariable("PROGRAMFILES(X86)") == null)
                {
                    DestinationPath = DestinationPath.Replace(@"Program Files (x86)", @"Program Files");
                }

                // This check runs after the rewrite, and whitespace-only values also fail it.
                if (string.IsNullOrWhiteSpace(SourcePath) || string.IsNullOrWhiteSpace(DestinationPath) || string.IsNullOrWhiteSpace(FileName))
                {
                    logger.LogActionAndResult("Verifying inputs", "Error:Please provide a valid values for SourcePath,  DestinationPath and FileName");
                    return false; 
                }

                // Only a wildcard name needs the lookup. A plain name is used as given, even if no
                // such file exists; File.Copy then throws and the catch reports it.
                if (FileName.Contains("*") || FileName.Contains("?"))
                {
                    if (!IsValidFileName(ref logger))
                    {
                        return false;
                    }
                }
                
                // A relative SourcePath "Tools" with FileName "a.txt" gives the absolute base plus
                // "Tools\a.txt". A rooted SourcePath replaces the base entirely.
                string srcPath = Path.Combine(Utils.Configuration.AppConfig.GetAbsolutePath("."), Path.Combine(SourcePath, FileName));
                string destPath = Path.Combine(Utils.Configuration.AppConfig.GetAbsolutePath("."), Path.Combine(DestinationPath, FileName));

                logger.LogActionAndResult("Copying ", "In Progress");
                logger.LogActionAndResult("Source file", srcPath);
                logger.LogActionAndResult("Destination file", destPath);

                string destFilePath = Path.GetDirectoryName(destPath);

                if (!Directory.Exists(destFilePath))
                {
                    Directory.CreateDirectory(destFilePath);
                }

                // With OverWrite false, an existing destination is only logged here. File.Copy
                // below then throws IOException, and the catch reports the failure.
                if (!OverWrite)
                {
                    if (File.Exists(destPath))
                    {
                        string message = string.Format("Error:destination file already exists, either set the OverWrite to true or delete this file manually. Destination file path:{0}", destPath);
                        logger.LogActionAndResult("OverWrite set to disabled. Checking if destination file exists", message);
                    }
                }
                
                File.Copy(srcPath, destPath, OverWrite);

                // Logs DestinationPath as entered, not the resolved destPath.
                logger.LogActionAndResult("Result", string.Format("File: {0} was successfully copied to {1}", FileName, DestinationPath));
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Error Occured", "Error : " + ex.Message);

                ExceptionExtention.ReportUserAndDebugLog(ex, DebugLog, logger, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Expands the wildcard FileName in the resolved source folder and, on exactly one match,
        /// stores the real file name in FileName. No match gives null from SingleOrDefault and from
        /// Path.GetFileName, which the null check reports. Two or more matches make SingleOrDefault
        /// throw, and the inner catch logs that message and returns false.
        /// </summary>
        private bool IsValidFileName(ref IResultLogger logger)
        {
            logger.LogAction("Check if file name {0} is found", FileName);

            try
            {
                string fullPath = Path.Combine(Utils.Configuration.AppConfig.GetAbsolutePath("."), SourcePath);

                try
                {
                    // A missing source directory also throws here and is handled by the inner
                    // catch.
                    string filePath = Directory.EnumerateFiles(fullPath, FileName).SingleOrDefault();
                    FileName = Path.GetFileName(filePath);
                }
                catch (Exception ex)
                {
                    logger.LogResult(ex.Message);
                    return false;
                }

                if (FileName == null)
                {
                        logger.LogResult("Failed, no files is found");
                        return false;
                }

                logger.LogResult("Success, one file is found {0}", FileName);

                return true;
            }
            catch (Exception ex)
            {
                DebugLog.Error(ex);

                // Reached only when code outside the inner try throws. This call lists the matches
                // in SourcePath as given, so a relative path resolves against the process's
                // current directory.
                string[] filesNames = Directory.GetFiles(SourcePath, FileName);
                StringBuilder builder = new StringBuilder();

                foreach (var fileName in filesNames)
                {
                    builder.AppendLine(Path.GetFileName(fileName));
                }

                logger.LogResult("Failed, more than one file are found \n {0} please be specific in your search", builder.ToString());
                return false;

            }
        }
    }
}
