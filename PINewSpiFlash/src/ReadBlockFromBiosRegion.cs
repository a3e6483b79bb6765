/*
 * Reads one 4096-byte block from SPI flash at BIOSBlockKBaseAddress into an unmanaged buffer,
 * through the controller at SPIBAR. It then copies the block into DataReadFromBios, a serialized
 * parameter, for later steps. The buffer and the system-access layer are released in finally
 * whether or not the read succeeds.
 */
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using System;
using lanmeNia;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;
namespace PINewSpiFlash
{
    [TestBlock(Name = "TBReadBlockFromBiosRegion", Description = "Read block from Bios Region. This step save the DataReadFromBios parameter value for next steps.")]
    public class ReadBlockFromBiosRegion : StoppableTB, ITestBlock
    {
        public uint SPIBAR { get; set; }
        public uint BIOSBlockKBaseAddress { get; set; }

        [SerializedParameter]
        public byte[] DataReadFromBios { get; set; }
        // You must define a ConfigMember for every ConfigCore queryable object.
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public ReadBlockFromBiosRegion()
        {
            // No property has been assigned yet when the constructor runs, so the lookup always
            // happens here; a value assigned afterwards replaces it.
            if (SPIBAR == 0)
            {
                SPIBAR = PchSpiFlash.GetSpiBar();
            }
        }

        public bool Exec(ref IResultLogger logger)
        {
            IntPtr readBuffer = new IntPtr();
            uint fourKBytes = 4096;
            try
            {
                NalwinWrapper.Initialize();
                readBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)fourKBytes);
                logger.LogAction("Read 4 KBytes block in BIOS region ");

                PchSpiFlash.Read(readBuffer, BIOSBlockKBaseAddress, fourKBytes, 0, 3, PchSpiFlash.OPCODE_TYPE.READ_WITH_ADDRESS, true, false, SPIBAR);
                DataReadFromBios = Utility.ConvertPtrToByteArray(readBuffer, 0, fourKBytes);
                logger.LogResult("PASS");
                // There is no catch, so a failed read propagates after cleanup instead of
                // returning false.
                return true;
            }
            finally
            {
                NalwinWrapper.Exit();
                // If allocation threw, readBuffer is still IntPtr.Zero, and freeing it does
                // nothing.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(readBuffer);
            }
        }
    }
}
