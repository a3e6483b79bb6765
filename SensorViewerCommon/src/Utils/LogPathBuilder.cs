/*
 * Builds a per-recording directory path under a root folder and, by default, creates it. The
 * record name gets a suffix that is either the current local time or one more than the largest
 * numeric suffix already used by sibling folders named recordName_N, which CalcMaxRecordNumber
 * finds by scanning the root's immediate subdirectories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SensorViewer.Common.Utils
{
    public class LogPathBuilder
    {
        public static string BuildPath(string rootDir, string recordName, bool useTimestamp, bool createDirectory = true)
        {
            //If not useTimestamp, appends numbers to the directory
            //so they wouldn't be overridden. Otherwise, timestamp is used.

            var suffix = "_";
            if (useTimestamp)
            {
                suffix += DateTime.Now.ToString("dd_MM_yy_HH_mm_ss");
            }
            else
            {
                var number = CalcMaxRecordNumber(recordName, rootDir);
                // With folders Run_0 and Run_3 this gives Run_4; with no matching folder the -1
                // from CalcMaxRecordNumber gives Run_0.
                suffix += number + 1;
            }

            string wholeDirName = rootDir + "\\" + recordName + suffix + "\\";

            if (createDirectory && !Directory.Exists(wholeDirName))
            {
                Directory.CreateDirectory(wholeDirName);
            }

            return wholeDirName;
        }

        private static int CalcMaxRecordNumber(string recordName, string rootDir)
        {
            var directories = Directory.GetDirectories(rootDir);
            IEnumerable<Match> matches =
                directories.Select<string, Match>(
                    delegate (string subdir)
                        {
                            var name = new DirectoryInfo(subdir).Name;
                            // Escaping makes record names that contain regex metacharacters match
                            // literally, and the anchors stop names like Run_3_old from counting.
                            var regexString = "^" + Regex.Escape(recordName) + "_(\\d+)$";
                            return Regex.Match(name, regexString);
                        }).Where<Match>(m => m.Success);

            int? maxNumber = matches.Max<Match>(m => (int?)int.Parse(m.Groups[1].Value));

            return maxNumber ?? -1;
        }

    }
}
