/*
 * Reads the flash image through the DediProg tool into a timestamped .bin file in the
 * dumped-images folder. Exec runs TBDetectChip first, checks that the destination folder exists
 * and has the tool write image.bin into a temporary SubFolder. It then copies that file to its
 * final name and removes the folder. On success ImagePath is set to the new file, replacing any
 * value given earlier.
 */
using BurnUtils;
using Intel.PeTS.TDK;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using static Utils.MsgBoxPopup;

namespace PIGeneral
{
    [TestBlock(Name = "DumpImage", Description = "Dump Image")]
    public class TBDumpImage : ITestBlock
    {

        public string ImagePath
        {
            get;
            set;
        }
        public TBDumpImage()
        {

        }
        public TBDumpImage(string imagePath)
        {
            this.ImagePath = imagePath;
        }
        public bool Exec(ref IResultLogger logger)
        {
            string dediProgPath = AutomationParameters.Instance.GetValuesBySectionAndName("ImageOptions", "DediProgToolPath");

            logger.LogActionAndResult("DediProg path", dediProgPath);
            // Format "s" gives a sortable date-time that contains colons, which Windows file names
            // can't hold, so they are replaced; a time of 13:05:09 becomes 13-05-09.
            string imageName = "Image" + DateTime.Now.ToString("s").Replace(":", "-") + ".bin";
            string pathOfImageFromConfig = Path.GetFullPath(Path.Combine(AppConfig.DumpedImagesConstPath, imageName));

            SpiWrapper _spiW = new SpiWrapper(dediProgPath);
            TBDetectChip _detectChip = new TBDetectChip(dediProgPath);

            // No dump is attempted unless chip detection succeeds.
            if (!_detectChip.Exec(ref logger))
            {
                return false;
            }

            //checking if the path exists in config
            if (!Directory.Exists(Path.GetDirectoryName(pathOfImageFromConfig)))
            {
                logger.LogActionAndResult("Trying to find path", "Failed to find the path " + pathOfImageFromConfig);
                return false;
            }

            //creating folder that contains a bin file with the dumped image
            string folderPath = Path.Combine(Path.GetDirectoryName(pathOfImageFromConfig), "SubFolder");
            // CreateDirectory does nothing if SubFolder already exists.
            Directory.CreateDirectory(folderPath);
        
            try
            {
                logger.LogAction("Dumping");
                _spiW.RunSpi("-r \"" + Path.GetFullPath(Path.Combine(folderPath, "image.bin")) + "\"");
            }
            catch (Exception ex)
            {
                logger.LogResult("Dumping- Failed. The Message: "+ex.Message);
                return false;
            }
            logger.LogResult("Dumping- Succsess");
            try
            {
                //copy the file inside the dumping folder to the const path and delete the folder
                File.Copy(Directory.GetFiles(folderPath)[0], pathOfImageFromConfig, true);
                // Deleting recursively removes the folder and its contents, so the next run starts
                // without a SubFolder.
                Directory.Delete(folderPath, true);
                // ImagePath is built from the configured folder as written, not from the full path
                // used for the copy.
                ImagePath = Path.Combine(AppConfig.DumpedImagesConstPath, imageName);
                logger.LogActionAndResult("Dumping -copy file", "Dumped File can be found in " + ImagePath);

            }
            catch (Exception ex)
            {
                // An empty SubFolder makes the [0] index throw, and that exception lands here as
                // the "Could not find the file" result.
                logger.LogActionAndResult("Dumping -copy file", "Could not find the file. " + ex.Message);
                return false;
            }
            return true;
        }

    }
}
