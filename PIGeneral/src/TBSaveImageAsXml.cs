/*
 * Turns a .bin firmware image into an XML file by running the FIT tool through TBCMD. When
 * CopyAppConfigImage is set, the configured image is first copied over BinFilePath. FIT then runs
 * with -f for the bin file and -save for the XML. The block passes only if TBCMD succeeds and the
 * XML file exists afterwards.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Intel.PeTS.TDK;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using static Utils.MsgBoxPopup;

namespace PIGeneral
{
    [TestBlock(Name = "SaveImageAsXml", Description = "Create xml file from bin file by FIT tool")]
    class TBSaveImageAsXml : ITestBlock
    {

        public const int TIMEOUT = 500;
        #region Public Props
        public string FITPath { get; set; }
        public string BinFilePath { get; set; }
        public string XmlFilePath { get; set; }
        public bool CopyAppConfigImage { get; set; }
        #endregion

        #region Methods
        public bool Exec(ref IResultLogger logger)
        {
            if (CopyAppConfigImage)
            {
                try
                {
                    // Overwrites BinFilePath if it exists. A failed copy ends the block with false
                    // before FIT runs.
                    File.Copy(AppConfig.ImagePath, BinFilePath, true);
                    logger.LogActionAndResult(string.Format("Copying image {0} to {1}", AppConfig.ImagePath, BinFilePath),
                             string.Format("Succeeded: Copying"));
                }
                catch (Exception ex)
                {
                    // An error message containing "Index was outside the bounds of the array" is
                    // reported as an empty image path in the config; any other error is logged
                    // with its message.
                    if (ex.Message.Contains("Index was outside the bounds of the array"))
                    {
                        logger.LogActionAndResult(string.Format("Copying image from config to {0}", BinFilePath),
                              string.Format("Image Path in config file is empty"));
                    }
                    else
                    {
                        logger.LogActionAndResult(string.Format("Copying image from config to {0}", BinFilePath),
                            string.Format("Failed: Copying. The Exception: {0}", ex.Message));
                    }
                    return false;

                }
            }
            using (TBCMD _cmd = new TBCMD())
            {
                // Both paths are made absolute and quoted, so spaces survive and the paths don't
                // depend on the working directory the tool runs in.
                _cmd.Arguments = " -f \"" + Path.GetFullPath(BinFilePath) + "\" -save \"" + Path.GetFullPath(XmlFilePath) + "\"";
                // FITPath is split into a file name and a folder because TBCMD takes them as
                // Command and Path; for example, tools\fit.exe gives Command fit.exe and Path the
                // absolute tools folder.
                _cmd.Command = Path.GetFileName(FITPath);
                _cmd.Path = Path.GetDirectoryName(Path.GetFullPath(FITPath));
                if (!_cmd.Exec(ref logger))
                {
                    return false;
                }
                logger.LogActionAndResult("Creating xml from bin file", "Succeeded: Creating xml from bin file. ");
               
                // TBCMD succeeding is not taken as proof on its own; the XML must also exist at
                // XmlFilePath.
                if (!File.Exists(XmlFilePath))
                {
                    logger.LogActionAndResult("Searching for " + Path.GetFullPath(XmlFilePath), "Failed");
                    return false;
                }
                return true;
            }
        }
        #endregion

    }
}
