/*
 * Turns ImagePath into a usable .bin image. A .bin path is accepted as given. An .xml path is
 * built into a new .bin by running the FIT tool through a TBCMD command block. Any other extension
 * fails. The FIT executable location is read from the automation parameters (section "FIT", key
 * "FITPath") on every Exec call. After a successful build, ImagePath is replaced with the new
 * output path, so a block that reads ImagePath afterwards gets the built .bin instead of the .xml.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Intel.PeTS.TDK;
using Utils.Configuration;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Creating Bin file from Xml
    /// </summary>
    [TestBlock(Name = "BuildImageFromXmlFile", Description = "Create bin file from xml")]
    class TBBuildImageFromXmlFile : ITestBlock
    {
        /// <summary>
        /// FIT tool path location
        /// </summary>
        private string FITPath
        {
            get;
            set;
        }

        /// <summary>
        /// Path to the image (bin or xml)
        /// </summary>
        public string ImagePath
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a bin image from the given xml file using FIT
        /// </summary>
        /// <param name="logger">Global ResultLogger</param>
        /// <returns>True if a bin image is available, otherwise False</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // FITPath is private and is set only here, so each run picks up the current configured
            // value.
            FITPath = AutomationParameters.Instance.GetValuesBySectionAndName("FIT", "FITPath");
            string _extent = Path.GetExtension(ImagePath);

            // The extension match is exact and case-sensitive: "image.BIN" matches neither branch
            // and fails in the final else.
            if (_extent == ".bin")
            {
                // A .bin path is returned as-is; its existence is not checked here.
                logger.LogActionAndResult("BuildImageFromXmlFile", "Image was given by user");
                return true;
            }
            if (_extent == ".xml")
            {
                logger.LogAction("Searching for " + Path.GetFullPath(ImagePath));
                if (!File.Exists(Path.GetFullPath(ImagePath)))
                {
                    logger.LogResult("Failed: File not found");
                    return false;
                }
                logger.LogResult("Succeded: File Exists");
                // The sortable "s" timestamp has its colons swapped for dashes because ':' cannot
                // appear in a Windows file name, so a time part "T12:30:05" becomes "T12-30-05" in
                // the file name.
                string path = Path.Combine(AppConfig.BinsFromFITConstPath, "ChangedImage" + DateTime.Now.ToString("s").Replace(":", "-") + ".bin");
                string outputFilepath = Path.GetFullPath(path);
                using (TBCMD tbcmd = new TBCMD())
                {
                    // Both paths are quoted so that paths containing spaces reach FIT as single
                    // arguments.
                    tbcmd.Arguments = string.Format(@"-b -f ""{0}"" -o ""{1}""", Path.GetFullPath(ImagePath), outputFilepath);
                    tbcmd.Command = Path.GetFileName(FITPath);
                    tbcmd.Path = Path.GetDirectoryName(Path.GetFullPath(FITPath));
                    // On failure this returns false with no extra logging here, and ImagePath
                    // keeps the .xml path.
                    if (!tbcmd.Exec(ref logger))
                    {
                        return false;
                    }
                    else
                    {
                        logger.LogActionAndResult("Building image from xml file", String.Format("Image is written to {0}", outputFilepath));
                        // ImagePath receives the combined path, which can be relative, not the
                        // full outputFilepath that was logged.
                        ImagePath = path;
                        return true;
                    }
                }
            }
            else
            {
                logger.LogActionAndResult("BuildImageFromXmlFile", "Failed: The received Image is not with a BIN or XML extension as required.");
                return false;
            }
        }
    }
}
