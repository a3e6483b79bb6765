/*
 * Runs the SPI tool with the -d argument as a chip-detection step and logs success or failure. Any
 * exception from RunSpi becomes a false result. The string constructor lets other blocks, such as
 * TBDumpImage, run it directly with a tool path.
 */
using BurnUtils;
using Intel.PeTS.TDK;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Utils;
using static Utils.MsgBoxPopup;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "DetectChip", Description = "Detecting Chip")]
    class TBDetectChip : ITestBlock
    {
        public TBDetectChip()
        {

        }
        public TBDetectChip(string toolPath)
        {
            this.SPIToolPath = toolPath;
        }
        public string SPIToolPath { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            SpiWrapper spi = new SpiWrapper(SPIToolPath);
            try
            {
                logger.LogAction("Detecting Chip");
                spi.RunSpi("-d");
                logger.LogResult("Detecting- Success");
            }
            catch (Exception)
            {
                logger.LogResult("Detecting- Failed");
                return false;
            }
            return true;
        }
    }
}
