/*
 * Gathers the text of the files in a directory into a single string for later blocks to use. Exec
 * resolves the directory, lists the files through GetDirectoryFiles and appends each file's name
 * and contents to a buffer. Reading stops early once MaxFilesToRead is reached. The block always
 * reports success and leaves whatever it managed to read in Output.
 */
using Intel.PeTS.TDK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using DialogBox = System.Windows.Forms.MessageBox;
using DialogResult = System.Windows.Forms.DialogResult;
using static Utils.MsgBoxPopup;

namespace PIGeneral
{
    /// <summary>
    /// Reads matching files under DirectoryPath and concatenates each file name and its text into
    /// Output.
    /// </summary>
    [TestBlock(Name = "ReadFiles",
    Description = "Read file")]
    public class TBReadFiles : ITestBlock
    {

        public string DirectoryPath { get; set; }

        public string SearchPattern { get; set; }
        public string SearchOption { get; set; }
        /// <summary>
        /// Only a value of 0 disables the limit; a negative value satisfies counter &gt;=
        /// MaxFilesToRead after the first file, so exactly one file is read.
        /// </summary>
        public int MaxFilesToRead { get; set; }
        /// <summary>
        /// Rebuilt from scratch on every Exec, so it never carries text over from a previous run.
        /// </summary>
        public string Output { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // A relative DirectoryPath is resolved against the application path and the property
            // is overwritten with the result.
            DirectoryPath = Path.Combine(AppConfig.GetAbsolutePath("."), DirectoryPath);
            StringBuilder outputstr = new StringBuilder();

            logger.LogActionAndResult("Reading files from directory :" + DirectoryPath, "Done");
            logger.LogActionAndResult("Searching for files that matches :" + SearchPattern, "Done");

            // The listing happens outside the try block, so a missing directory or an invalid
            // pattern throws out of Exec instead of being logged.
            List<string> files = GetDirectoryFiles(DirectoryPath, SearchPattern, SearchOption);

            logger.LogActionAndResult("Result", "Found:" + files.Count.ToString() + " file(s)");

            logger.LogAction("Reading file contents");

            // An exception while reading stops the loop. The text gathered up to that point is
            // still stored in Output, and Exec still returns true.
            try
            {
                int counter = 0;
                foreach (string file in files)
                {
                    // A file deleted after the listing is skipped and does not count toward
                    // MaxFilesToRead.
                    if (File.Exists(file))
                    {
                        counter++;
                        // Each entry is the file name on one line followed by its contents and a
                        // newline; for example, a.txt holding "x" adds "a.txt", a line break, "x"
                        // and another line break.
                        outputstr.AppendLine(Path.GetFileName(file));
                        outputstr.AppendLine(File.ReadAllText(file));
                        // MaxFilesToRead of 0 means no limit; otherwise reading stops after that
                        // many existing files.
                        if ((MaxFilesToRead != 0) && (counter >= MaxFilesToRead))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogResult(ex.Message);
            }
            finally
            {
                // Runs even after an error, so the open action always gets a "Done" result, in
                // addition to the error message when there is one.
                logger.LogResult("Done");
            }
            Output = outputstr.ToString();
            return true;
        }

        /// <summary>
        /// Directory.GetFiles returns full paths, which the caller relies on for its File.Exists
        /// and ReadAllText calls.
        /// </summary>
        public List<string> GetDirectoryFiles(string targetDirectory, string searchPattern, string searchOption)
        {
            SearchOption searchOpt;
            // An unparsable or null SearchOption falls back to top-directory-only search.
            var result = Enum.TryParse<SearchOption>(searchOption, out searchOpt);
            List<string> files = new List<string>();
            if (result)
            {
                files = Directory.GetFiles(targetDirectory, searchPattern, searchOpt).ToList<string>();
            }
            else
            {
                files = Directory.GetFiles(targetDirectory, searchPattern).ToList<string>();
            }
            return files;
        }
    }
}
