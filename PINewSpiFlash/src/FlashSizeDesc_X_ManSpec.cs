/*
 * Checks each SPI flash size taken from the Descriptor against the size in the matching
 * manufacturer specification entry, and logs a PASS or FAIL line per device plus an overall
 * verdict. SpiFlashCount, SpiFlashSizes and SpiFlashManufSpecsPlatform must be set before Exec.
 * Both arrays are indexed by device position, so each needs at least SpiFlashCount elements.
 */
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Entiteis;
using Utils.ResultsLog;

namespace PINewSpiFlash
{
    [TestBlockAttribute(
                Name = "TBFlashSizeDesc_X_ManSpec",
                Description = "Compare SPI flash size read from Descriptor against manufacturer specification SPI flash sizes. This step should take the SpiFlashCount, " +
                              "SpiFlashSizes and SpiFlashManufSpecsPlatform parameters values from TBReadSPIFlashInfoFile step."
              )]
    public class FlashSizeDesc_X_ManSpec : StoppableTB, ITestBlock
    {
        public uint SpiFlashCount { get; set; }

        [Utils.TestStepCommunicator.SerializedParameter]
        public uint[] SpiFlashSizes { get; set; }

        [Utils.TestStepCommunicator.SerializedParameter]
        public lanmeNia.PlatformInformation.SPI_FLASH_MANUF_SPEC[] SpiFlashManufSpecsPlatform { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public FlashSizeDesc_X_ManSpec() { }

        public bool Exec(ref IResultLogger logger)
        {
            bool result = false;
            bool allPassed = true;

            logger.LogActionAndResult(@"Verify size of each SPI flash device obtained from Descriptor against manufacturer specification:", @"Start verifying");

            // A device fails when its spec entry has no device name or when its Descriptor size
            // exceeds the spec size; a smaller or equal size passes.
            for (int i = 0; i < this.SpiFlashCount; i++)
            {
                logger.LogAction(@"Size of SPI flash device {0}: ", i + 1);
                // A null or empty DeviceName marks a device missing from the query table. It is
                // logged by JEDEC ID as a warning, yet it still counts as a failure.
                if (string.IsNullOrEmpty(SpiFlashManufSpecsPlatform[i].DeviceName) == false)
                {
                    result = this.SpiFlashSizes[i] <= SpiFlashManufSpecsPlatform[i].FlashSize;
                    logger.LogResult((result == true ?
                                                ("PASS, Flash size is " + lanmeNia.Utility.ConvertByteToMBytesUnit(this.SpiFlashSizes[i]).ToString() + " MByte")
                                                :
                                                ("FAIL, Flash size " + lanmeNia.Utility.ConvertByteToMBytesUnit(this.SpiFlashSizes[i]).ToString() + " MByte !<= " + lanmeNia.Utility.ConvertByteToMBytesUnit(SpiFlashManufSpecsPlatform[i].FlashSize).ToString())
                                    ));
                }
                else
                {
                    logger.LogResult(string.Format(@"WARNING; device information (JEDEC-ID 0x{0:X6}) not in internal manufacturer specification query table.", SpiFlashManufSpecsPlatform[i].JedecId));
                    result = false;
                }
                allPassed &= result;
            }
            // allPassed holds the AND over all devices, while result holds only the last device's
            // outcome. With SpiFlashCount zero the loop never runs, result stays false and the
            // step reports FAIL.
            result &= allPassed;

            if (result == true)
            {
                logger.LogActionAndResult(@"Verify size of each SPI flash device obtained from Descriptor against manufacturer specification:", "PASS");
            }
            else
            {
                logger.LogActionAndResult(@"Verify size of each SPI flash device obtained from Descriptor against manufacturer specification:", @"FAIL");
            }

            return result;
        }
    }
}
