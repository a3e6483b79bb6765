/*
 * Reads 32 bits of physical memory at RegisterValue plus Offset, narrows them to the
 * StartBit/BitLength field of a RegisterSize-bit register, and stores that back in RegisterValue
 * for later steps. NoLogs only suppresses logging; the read and the narrowing always run.
 */
using System;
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
       Name = "TBReadRegisterFromMemory",
       Description = "Read register value from Memory. This step will update RegisterValue parameter value to be used in the next steps.")]
    public class ReadRegisterFromMemory : StoppableTB, ITestBlock
    {
        #region Public Properties

        public uint Offset { get; set; }
        public byte BitLength { get; set; }
        public byte StartBit { get; set; }

        public uint RegisterValue { get; set; }
        public string RegisterName { get; set; }
        public uint RegisterSize { get; set; }

        public bool NoLogs { get; set; }
        #endregion

        #region ConfigMembers

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

      

        #endregion

        #region Constructors

        public ReadRegisterFromMemory()
        {

            // These defaults select all 32 bits of a 32-bit register starting at bit 0, so the
            // whole value is kept unless the properties are changed.
            StartBit = 0;
            BitLength = 32;
            RegisterSize = 32;
            Offset = 0;


        }

        #endregion

        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            bool retVal = false;

            try
            {
                // Initialize runs in both branches; only the log line depends on NoLogs.
                if (!NoLogs)
                {
                    Initialize();
                    logger.LogAction("Reading value from Memory ");
                }
                else
                {
                    Initialize();
                }
                // RegisterValue is used as the address and is then overwritten, first with the raw
                // value and then with the extracted field.
                RegisterValue = ReadProtectedPhysicalMemory(RegisterValue + Offset, 4);
                RegisterValue = (uint)Utility.GetBitField(RegisterValue, StartBit, BitLength, RegisterSize);

                if (!NoLogs)
                {
                    logger.LogResult("Register {0} has a value 0x{1:X}.", RegisterName, RegisterValue);
                }

                // Returns true whenever no exception escapes; Exit runs in the finally either way.
                retVal = true;

                return retVal;
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }

        #endregion Members
    }
}
