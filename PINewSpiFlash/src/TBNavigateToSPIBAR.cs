/*
 * Reads SPIBAR from the SPI controller's PCI configuration space. It builds a memory-mapped
 * configuration address from the base address, bus, device, function and register offset. It then
 * reads four bytes of physical memory at that address through the kernel memory helper. On success
 * SPIBAR is set and Exec returns true; a failed read is logged and Exec returns false.
 * NalwinWrapper is initialized first and exited in the finally that wraps the read.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;
using System.Linq;

namespace PINewSpiFlash
{
    /// <summary>
    /// SPIBAR is the only output, and it is written only after a successful read; on failure it
    /// keeps its earlier value.
    /// </summary>
    [TestBlock(Name = @"NavigateToSPIBAR", Description = "Get SPIBAR using MMIO method. This used in SKL because the SPI address space is hidden from the OS.")]
    public class TBNavigateToSPIBAR : StoppableTB, ITestBlock
    {
        //Get the PCIE Base address:
        [TestBlockParam(Name = "PCIEBASEADDRESS", Optional = false, Type = typeof(uint), Direction = ParamDirection.Input, Description = "PCIE BASE ADDRESS", DefaultValue = "0x80000000")]
        public uint PCIEBASEADDRESS { get; set; }

        //BUS: 0x0
        [TestBlockParam(Name = "PCIBUS", Optional = false, Type = typeof(uint), Direction = ParamDirection.Input, Description = "PCI Bus", DefaultValue = "0x0")]
        public uint PCIBUS { get; set; }

        //DEVICE: 0x1F
        [TestBlockParam(Name = "PCIDEVICE", Optional = false, Type = typeof(uint), Direction = ParamDirection.Input, Description = "PCI Device", DefaultValue = "0x1F")]
        public uint PCIDEVICE { get; set; }

        //There is Function 5 record for SPI
        //FUNCTION: 0x5
        [TestBlockParam(Name = "PCIFUNCTION", Optional = false, Type = typeof(uint), Direction = ParamDirection.Input, Description = "PCI Function", DefaultValue = "0x5")]
        public uint PCIFUNCTION { get; set; }

        //The offset that shows the SPIBAR
        //10h
        [TestBlockParam(Name = "PCIOFFSET", Optional = false, Type = typeof(uint), Direction = ParamDirection.Input, Description = "PCI Offset", DefaultValue = "0x10")]
        public uint PCIOFFSET { get; set; }

        //SPIBAR
        [TestBlockParam(Name = "SPIBAR", Description = "The value of SPIBAR", Direction = ParamDirection.Output, Type = typeof(uint), Optional = false)]
        public uint SPIBAR { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool status = false;


            // Initialize is paired with the Exit in the finally below; an exception thrown before
            // the try leaves Exec without calling Exit.
            NalwinWrapper.Initialize();

            // X6 pads to at least six hex digits; wider values such as 0x800FD010 print in full.
            logger.LogAction(string.Format("Navigating to Physical SPIBAR on PCIE BASE ADDRESS 0x{0:X6}, BUS 0x{1:X6}, Device 0x{2:X6}, Function 0x{3:X6}",
                                                PCIEBASEADDRESS, PCIBUS, PCIDEVICE, PCIFUNCTION));

            // Bus goes at bit 20, device at bit 15, function at bit 12, and the offset in the low
            // 12 bits; with the defaults, 0x80000000 + (0x1F<<15 = 0xF8000) + (5<<12 = 0x5000) +
            // 0x10 gives 0x800FD010. The parts are not masked, so a device above 0x1F, a function
            // above 7 or an offset above 0xFFF spills into the next field. checked makes a sum
            // past 0xFFFFFFFF throw OverflowException, which is outside the try and leaves Exec.
            uint PhysAddress = checked(PCIEBASEADDRESS+(PCIBUS<<20) + (PCIDEVICE<<15) + (PCIFUNCTION<<12) + PCIOFFSET);
            logger.LogResult(string.Format("SPIBAR Physical Address is 0x{0:X6}", PhysAddress));

            IntPtr bufferPtr = new IntPtr();

            try
            {
                logger.LogAction("Get the SPIBAR Address");
                // Eight bytes are allocated although only four are read; the uint is taken from
                // the start of the buffer.
                bufferPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(8);

                KernelMemorySpace.ReadProtectedPhysicalMemory(bufferPtr, PhysAddress, 4);

                SPIBAR = PointerStructureManager.GetValueFromPointer<uint>(bufferPtr);

                logger.LogResult(string.Format("SPIBAR Address is 0x{0:X6}", SPIBAR));

                status = true;
            }
            catch (Exception ex)
            {
                // Read failures are reported through the logger, and Exec then returns false
                // instead of propagating the exception.
                logger.LogResult("Error in geting the SPIBAR " + ex.Message);
                status = false;
            }
            finally
            {
                NalwinWrapper.Exit();

                // FreeHGlobal does nothing for IntPtr.Zero, which is what bufferPtr still holds if
                // AllocHGlobal failed.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(bufferPtr);
            }
            return status;
        }
    }
}
