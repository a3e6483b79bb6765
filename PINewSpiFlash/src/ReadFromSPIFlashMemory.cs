/*
 * Reads one 32-bit value through the SPI base address at RegisterValue plus Offset and stores it
 * back in RegisterValue for later steps. The hardware sequencing status register is logged before
 * and after the read. Initialize opens access, and the finally block frees the buffer and calls
 * NalwinWrapper.Exit whether or not a read throws.
 */
using System;
using System.Runtime.InteropServices;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

using lanmeNia;
using ConfigMe.DataStructure.Entiteis;

using static lanmeNia.NalwinWrapper;
using static lanmeNia.PchSpiFlash;

using static lanmeNia.PointerStructureManager;
using static lanmeNia.Utility;
using static lanmeNia.KernelMemorySpace;

namespace PINewSpiFlash
{
    [TestBlock(
       Name = "TBReadFromSPIFlashMemory",
       Description = "Read from SPI Flash Memory(PCH). This step will update RegisterValue parameter value to be used in the next steps.")]
    public class ReadFromSPIFlashMemory : StoppableTB, ITestBlock
    {
        #region Public Properties

        public uint RegisterValue { get; set; }
        public string RegisterName { get; set; }
        public uint Offset { get; set; }
        /// <summary>
        /// Set from GetSpiBar at construction; a later assignment overrides it.
        /// </summary>
        public uint SPIBAR { get; set; }

        #endregion

        #region ConfigMembers

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

        #endregion

        #region Constructors

        public ReadFromSPIFlashMemory()
        {
            if (SPIBAR == 0)
            {
                SPIBAR = GetSpiBar();
            }
        }

        #endregion

        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            bool retVal = false;
            uint HSFSValue = 0;

            IntPtr ptr = default;
            try
            {
                Initialize();
                logger.LogAction("Get the Hardware sequencing register: SPIBAR: {0:X} + 4h", SPIBAR);
                // The status register is logged on both sides of the read, so any change caused by
                // the access shows up in the log.
                HSFSValue = GetHSFSRegisterValue(SPIBAR);
                logger.LogResult("Hardware sequencing register has a value {0:X}.", HSFSValue);

                logger.LogAction("Reading value from SPI Flash Memory (PCH) ");
                ptr = Marshal.AllocHGlobal(8);
                // RegisterValue serves as the input address here and is then replaced by the value
                // read. In the default unchecked context the sum wraps on uint overflow.
                Read(ptr, RegisterValue + Offset, 4, SPIBAR);
                RegisterValue = GetValueFromPointer<uint>(ptr);
                logger.LogResult("Register {0} has a value {1:X}.", RegisterName, RegisterValue);

                logger.LogAction("Get the Hardware sequencing register: SPIBAR: {0:X} + 4h", SPIBAR);
                HSFSValue = GetHSFSRegisterValue(SPIBAR);
                logger.LogResult("Hardware sequencing register has a value {0:X}.", HSFSValue);

                // The step returns true whenever no exception is thrown; failures surface only as
                // exceptions.
                retVal = true;

                return retVal;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
                NalwinWrapper.Exit();
            }
        }
        #endregion Members
    }
}
