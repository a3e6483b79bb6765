/*
 * Searches SPI flash for a 32-bit signature. Starting at FDBAR, it reads one dword at a time
 * through the controller at SPIBAR, advancing 4 bytes each step. The first offset whose value
 * equals BPDTSignature is stored in BPDTSignatureOffset and the step passes. If the scan ends
 * without a match, the step fails and leaves BPDTSignatureOffset unchanged. The hardware
 * sequencing status register is read and logged before the scan and again after it ends, matched
 * or not.
 */
using Intel.PeTS.TDK;
using System;
using lanmeNia;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;

namespace PINewSpiFlash
{
    [TestBlock(Name = "GetRegisterOffsetFromSPIMemory", Description = "Get given register offset in the SPI flash memory.")]
    class TBGetRegisterOffsetFromSPIMemory : ITestBlock
    {
        public uint BPDTSignature { get; set; }
        public uint BPDTSignatureOffset { get; set; }
        public string RegisterName { get; set; }
        public uint FDBAR { get; set; }
        public uint SPIBAR { get; set; }


        public bool Exec(ref IResultLogger logger)
        {
            bool ret = false;
            try
            {
                //Initialize system access'
                NalwinWrapper.Initialize();
                logger.LogActionAndResult(string.Format("Trying to get given register (0x{0:X}) offset value:", BPDTSignature), "Started");
                uint offset = 0;
                uint BPDTValue = 0;

                //Get the Hardware sequencing register.
                logger.LogAction(String.Format("Get the Hardware sequencing register: SPIBAR: {0:X} + 4h", SPIBAR));
                uint hsfsRegister = PchSpiFlash.GetHSFSRegisterValue(SPIBAR);
                logger.LogResult(String.Format("Hardware sequencing register has a value {0:X}.", hsfsRegister));

                // Offsets run 0, 4, …, 0xFFFFF8, about 4.19 million reads; 0xFFFFFC itself is
                // never read because the test is strict.
                while (offset < 0xFFFFFC)
                {
                    // A fresh buffer is allocated and freed for each dword; only its first 4 bytes
                    // are filled.
                    IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(8);
                    // FDBAR + offset is unchecked uint arithmetic, so a sum past 0xFFFFFFFF wraps
                    // around.
                    PchSpiFlash.Read(ptr, FDBAR + offset, 4, SPIBAR);
                    BPDTValue = PointerStructureManager.GetValueFromPointer<UInt32>(ptr);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

                    if (BPDTValue == BPDTSignature)
                    {
                        logger.LogActionAndResult("Trying to get given register offset value:", String.Format("Passed, Register Offset value: 0x{0:X}", offset));
                        // The stored offset is relative to FDBAR, not an absolute flash address.
                        BPDTSignatureOffset = offset;
                        ret = true;

                        logger.LogAction(String.Format("Get the Hardware sequencing register: SPIBAR: {0:X} + 4h", SPIBAR));
                        hsfsRegister = PchSpiFlash.GetHSFSRegisterValue(SPIBAR);
                        logger.LogResult(String.Format("Hardware sequencing register has a value {0:X}.", hsfsRegister));
                        return ret;
                    }
                    offset += 4;
                }

                logger.LogAction(String.Format("Get the Hardware sequencing register: SPIBAR: {0:X} + 4h", SPIBAR));
                hsfsRegister = PchSpiFlash.GetHSFSRegisterValue(SPIBAR);
                logger.LogResult(String.Format("Hardware sequencing register has a value {0:X}.", hsfsRegister));
                logger.LogActionAndResult("Trying to get given register offset value:", "Failed");

            }
            finally
            {
                NalwinWrapper.Exit();
            }
            return ret;
        }
    }
}
