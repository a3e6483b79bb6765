/*
 * Burns a .bin image onto a flash chip with DediProg. First it checks that the image exists and
 * has the .bin extension. Then it switches the system under test to the PETS power source and logs
 * the resulting power state. Finally it detects the chip, erases it and programs the image. Each
 * step that fails returns false and skips every later step, so programming is never tried on a
 * chip that was not detected and erased. The power-state check only logs what it finds and never
 * stops the burn.
 */
using System;
using System.IO;
using BurnUtils;
using Intel.PeTS.TDK;
using Power;
using PowerDataStructure;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;

namespace PIGeneral
{

    /// <summary>
    /// A test block that burn an image
    /// </summary>
    [TestBlock(Name = "BurnImage", Description = "Burn An Image BY Dediprog")]
    class TBBurnImage : ITestBlock
    {
        /// <summary>
        /// Path to the image which need to be burned
        /// </summary>
        public string ImagePath
        {
            get;
            set;
        }

        /// <summary>
        /// Erases the flash chip and programs the given image using DediProg
        /// </summary>
        /// <param name="logger">Global ResultLogger</param>
        /// <returns>True if burning succeeded, otherwise False</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // The same tool path feeds both the chip detection block and the SpiWrapper that
            // erases and programs.
            string dediProgToolPath = AutomationParameters.Instance.GetValuesBySectionAndName("ImageOptions", "DediProgToolPath");            
            logger.LogActionAndResult("DediProg path", dediProgToolPath);
            logger.LogAction("Searching for " + Path.GetFullPath(ImagePath));
            if (!File.Exists(Path.GetFullPath(ImagePath)))
            {
                logger.LogResult("Failed: Image not found");
                return false;
            }
            logger.LogResult("Succeded: Image Exists");

            // Only an exact, lowercase ".bin" extension passes this check; an .xml path is
            // rejected here.
            if (Path.GetExtension(ImagePath) != ".bin")
            {
                logger.LogActionAndResult("Burn image", "Failed: The received Image is not with a BIN or XML extension as required.");
                return false;
            }
            logger.LogAction("Performing G3 (PETS power provider)");
            PetsPowerProvider.CurrentProvider.SetPowerSource(PowerSource.PETS);
            logger.LogResult("Success");
            // The power source is read back rather than assumed, so the log shows whether the
            // switch took effect.
            bool isG3 = PetsPowerProvider.CurrentProvider.GetPowerSource() == PowerSource.PETS;
            logger.LogAction("Check G3 Signal");
            // None of the three outcomes below returns false, so the burn goes on even when the
            // system under test is not seen as off.
            if (isG3)
            {
                if (PetsPowerProvider.CurrentProvider.GetSystemState() == SystemState.Off)
                {
                    logger.LogResult("SUT is in G3 mode");
                }
                else
                {
                    logger.LogResult("Power cables are not connected properly");
                }
            }
            else
            {
                logger.LogResult("SUT is not in G3 mode");
            }

            SpiWrapper dediProgSpiWrapper = new SpiWrapper(dediProgToolPath);

            TBDetectChip detectChip = new TBDetectChip(dediProgToolPath);
            // Chip detection must succeed before anything is erased; if it fails, the method
            // returns at once.
            if (!detectChip.Exec(ref logger))
            {
                return false;
            }

            #region erase chip
            try
            {
                logger.LogAction("Earasing chip");
                // RunSpi reports failure by throwing, and the catch turns any exception into a
                // false result.
                dediProgSpiWrapper.RunSpi("-e");
                logger.LogResult("Earasing- Success");
            }
            catch (Exception)
            {
                logger.LogResult("Earasing- Failed");
                return false;
            }

            #endregion erase chip

            #region program chip

            try
            {
                logger.LogAction("Programming chip");
                // The image path is wrapped in quotes, so "imgs\a b.bin" is passed as -p "<full
                // path>\imgs\a b.bin".
                dediProgSpiWrapper.RunSpi(String.Format("-p {0}", "\"" + Path.GetFullPath(ImagePath) + "\""));
                logger.LogResult("Programming- Success");               
            }
            catch (Exception e)
            {
                logger.LogResult("Programming- Failed. The Message: " + e.Message);
                return false;
            }

            #endregion program chip

            return true;
        }
    }
}
