/*
 * Checks that each SPI flash device has 4 KB erasable blocks, using the manufacturer spec entries
 * prepared by an earlier step. For each of the first SpiFlashCount entries it logs PASS or FAIL.
 * An entry with no device name is logged with its JEDEC ID as unknown and counts as a failure. The
 * system-access layer is initialized for the loop and always exited afterwards.
 */
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using lanmeNia;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;
namespace PINewSpiFlash
{
    [TestBlock(Name = "TBCheckEraseBlock", Description = "Verify SPI flash device(s) provides 4 KBytes erasable blocks using manufacturer specifications. This step should take the SpiFlashCount (NC) and SpiFlashManufSpecsPlatform from TBReadSPIFlashInfoFile step.")]
    public class CheckEraseBlock : StoppableTB, ITestBlock
    {

        public uint SpiFlashCount { get; set; }
        public PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsPlatform { get; set; }

        // You must define a ConfigMember for every ConfigCore queryable object.
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public CheckEraseBlock()
        {
        }

        public bool Exec(ref IResultLogger logger)
        {
            bool result = true;

            try
            {
                NalwinWrapper.Initialize();
                // SpiFlashManufSpecsPlatform must hold at least SpiFlashCount entries; with a
                // count of zero, the step passes without logging any device.
                for (int index = 0; index < SpiFlashCount; index++)
                {
                    logger.LogAction(string.Format("Block Erase Size of SPI flash device {0} ", index + 1));

                    bool mySpec = !string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[index].DeviceName);
                    if (mySpec)
                    {
                        mySpec = SpiFlashManufSpecsPlatform[index].FlashBlockEraseSize == 4096;
                        // For example, 4096 logs "4 KBytes (PASS)", while 65536 logs "64 KBytes
                        // (FAIL)"; the division by a double keeps sizes such as 2048 as 0.5.
                        logger.LogResult(string.Format("{0} KBytes ({1})", SpiFlashManufSpecsPlatform[index].FlashBlockEraseSize / (double)1024, mySpec ? "PASS" : "FAIL"));
                    }
                    else
                        logger.LogResult(string.Format("Unknown (WARNING; device information (JEDEC-ID 0x{0:X6}) not in internal manufacturer specification query table)", SpiFlashManufSpecsPlatform[index].JedecId));

                    // A single failure makes the step fail, but the loop still reports every
                    // remaining device.
                    result &= mySpec;
                }
            }
            finally
            {
                NalwinWrapper.Exit();
            }
            return result;
        }
    }
}
