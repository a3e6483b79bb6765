/*
 * Rewrites a text file line by line. Each line that contains SearchPattern is replaced with
 * SearchPattern followed by SearchValue; when HasFirstResultOnly is set, only the first such line
 * is replaced. FilePath is resolved against the configuration's absolute base directory. The whole
 * file is read into memory and the reader is closed before the same file is truncated and
 * rewritten. An empty pattern or a missing file stops the step before anything changes. Any
 * exception during reading or writing is logged and returns false.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using Intel.PeTS.TDK;
using Utils.Configuration;
using Utils.ResultsLog;

namespace PIDal
{
    [TestBlock(Name = "UpdateFileValues", Description = "Update File Values")]
    class TBUpdateFileValues : ITestBlock
    {
        #region Parameters
        public string FilePath { get; set; }

        public string SearchPattern { get; set; }

        public string SearchValue { get; set; }

        public bool HasFirstResultOnly { get; set; }
        #endregion

        #region Test block logic
        public bool Exec(ref IResultLogger logger)
        {
            bool result = false;

            // An empty pattern would match every line, because Contains("") is always true, so it
            // is rejected here.
            if (string.IsNullOrEmpty(SearchPattern))
            {
                logger.LogActionAndResult("Failed", "The Search Pattern is not provided");
                return false;
            }

            logger.LogAction("Finding the complete file path");
            // If FilePath is already absolute, Path.Combine returns it unchanged and the base
            // directory is ignored.
            string fullFilePath = Path.Combine(AppConfig.GetAbsolutePath("."), FilePath);

            if (!File.Exists(fullFilePath))
            {
                logger.LogResult("Failed. The File " + fullFilePath + " does not exists");
                return false;
            }

            logger.LogResult("Complete File Path: " + fullFilePath);

            try
            {
                using (StreamReader reader = new StreamReader(fullFilePath))
                {
                    // Splits on CRLF or LF-only line breaks.
                    string content = reader.ReadToEnd();
                    string[] lines = Regex.Split(content, "\r?\n");
                    // The reader must release the file before the writer below opens the same
                    // path; the later dispose at the end of the using block does nothing further.
                    reader.Close();

                    // Reads the file's current access rules and applies them back to the same file
                    // before the rewrite.
                    File.SetAccessControl(fullFilePath, new FileSecurity(fullFilePath, AccessControlSections.Access));

                    // Opening the writer truncates the file, so from here on the text exists only
                    // in lines.
                    using (StreamWriter writer = new StreamWriter(fullFilePath))
                    {
                        // The file keeps its own line breaks: LF-only stays LF-only.
                        writer.NewLine = content.Contains("\r\n") ? "\r\n" : "\n";
                        // Once set, this flag leaves every later matching line as it was.
                        bool stopReplacing = false;

                        for (int i = 0; i < lines.Length; i++)
                        {
                            // The whole line is replaced, not just the match. For example, with
                            // pattern "Version=" and value "2.0", the line "  Version=1.0 ; old"
                            // becomes "Version=2.0", and text before and after the pattern is
                            // dropped.
                            if (lines[i].Contains(SearchPattern) && !stopReplacing)
                            {
                                lines[i] = SearchPattern + SearchValue;

                                if (HasFirstResultOnly)
                                {
                                    stopReplacing = true;
                                }
                            }

                            // A final empty element from a trailing line break gains an extra
                            // line break on every run.
                            writer.WriteLine(lines[i]);
                        }

                        writer.Close();
                    }
                }

                logger.LogActionAndResult("done", "value updated successfully");
                result = true;
            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Failed", e.Message ?? string.Empty);
                result = false;
            }

            return result;
        }
        #endregion
    }
}
