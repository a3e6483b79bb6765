/*
 * Deletes the files in a directory that match a search pattern and logs each attempt. Exec
 * resolves DirectoryPath, gets the matching list from GetDirectoryFiles and deletes each file in
 * turn. A failed delete is logged and the loop moves on, so Exec returns true even when some files
 * remain.
 */
using Intel.PeTS.TDK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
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
    [TestBlock(Name = "DeleteFiles",
        Description = "Delete file")]
    public class TBDeleteFiles : ITestBlock
    {

        public string DirectoryPath { get; set; }

        public string SearchPattern { get; set; }
        public string SearchOption { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Path.Combine keeps DirectoryPath unchanged when it is rooted; otherwise it places it
            // under the application's absolute path. The property is overwritten, so a second run
            // sees an already rooted path and doesn't nest it again.
            DirectoryPath = Path.Combine(AppConfig.GetAbsolutePath("."), DirectoryPath);

            logger.LogActionAndResult("Selected directory is :" + DirectoryPath, "Done");
            logger.LogActionAndResult("Searching for files that matches :" + SearchPattern, "Done");

            // A missing directory throws from Directory.GetFiles, and Exec does not catch that
            // exception.
            List<string> files = GetDirectoryFiles(DirectoryPath, SearchPattern, SearchOption);

            logger.LogActionAndResult("Result", "Found:" + files.Count.ToString() + " file(s)");

            foreach (string file in files)
            {
                try
                {
                    logger.LogAction("Deleting file " + file);
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                        logger.LogResult("Done");
                    }
                }
                catch (Exception ex)
                {
                    logger.LogResult(ex.Message);
                }
            }
            return true;
        }
        public List<string> GetDirectoryFiles(string targetDirectory, string searchPattern, string searchOption)
        {
            SearchOption searchOpt;
            // SearchOption is parsed by enum name and the match is case-sensitive, so
            // "AllDirectories" includes subfolders. A null or unknown value falls back to the top
            // directory only.
            var result = Enum.TryParse<SearchOption>(searchOption, out searchOpt);
            List<string> Output = new List<string>();
            if (result)
            {
                Output = Directory.GetFiles(targetDirectory, searchPattern, searchOpt).ToList<string>();
            }
            else
            {
                Output = Directory.GetFiles(targetDirectory, searchPattern).ToList<string>();
            }
            return Output;
        }
    }
}
