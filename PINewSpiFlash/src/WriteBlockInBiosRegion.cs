/*
 * Test block for writing 4 KB of random values to a blank block in the BIOS region. This part
 * declares its configurable inputs, and its constructor fills SPIBAR from the controller register.
 */
using lanmeNia;
using APSCommon;
using Utils.ResultsLog;
using Utils.TestStepCommunicator;
using ConfigMe;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Entiteis;

namespace PINewSpiFlash
{
    //////////////////////////////////////////////////////////////////////////////////////////////////
    [TestBlock(Name = "TBWriteBlockinBiosRegion", Description = "Write 4 KBytes of random values to blank block in BIOS region.")]
    public partial class WriteBlockInBiosRegion : StoppableTB, ITestBlock
    {
        // Configurable properties
        public uint SPIBAR { get; set; }
        /// <summary>
        /// Base address of the BIOS block that receives the data.
        /// </summary>
        public uint BIOSBlockKBaseAddress { get; set; }
     
        [SerializedParameter]
        public byte[] DataWriteToBios { get; set; }
        public bool CopyBuffer { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        
        public WriteBlockInBiosRegion()
        {
            // If possible, set SPIBAR to the value of the register

            if (SPIBAR == 0)
            {
                // SPIBAR still holds its default 0 when the constructor runs, so the register is
                // read here; a later assignment to the property replaces this value.
                SPIBAR = PchSpiFlash.GetSpiBar();
            }
        }
    }
}
