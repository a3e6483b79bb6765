/*
 * Reads one register from PCI configuration space at Bus/Device/Function and Offset, logs it and
 * stores it in RegisterValue for later steps. Initialize runs before the access, and
 * NalwinWrapper.Exit runs in a finally block after it.
 */
using Intel.PeTS.TDK;

using static lanmeNia.NalwinWrapper;
using static lanmeNia.PciConfigSpace;
using Utils.ResultsLog;
using lanmeNia;
using ConfigMe.DataStructure.Entiteis;

namespace PINewSpiFlash
{
    [TestBlock(
       Name = "TBReadRegisterFromPciCS",
       Description = "Read register from PCI Config Space.")]
    public class ReadRegisterFromPciCS : StoppableTB, ITestBlock
    {
        #region Public Properties

        public uint Bus { get; set; }
        public uint Device { get; set; }
        public uint Function { get; set; }
        public uint Offset { get; set; }
        public uint RegisterValue { get; set; }
        public string RegisterName { get; set; }

        #endregion
        #region ConfigMembers

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

      

        #endregion

        #region Constructors

        public ReadRegisterFromPciCS()
        {

        }

        #endregion

        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            bool retVal = false;

            try
            {            
                Initialize();
                logger.LogAction("Reading from PCI Config Space B:{0} D:{1} F:{2}, offset 0x{3:X}", Bus, Device, Function, Offset);

                // Offset is logged as a byte offset but passed divided by 4: 0x10 becomes 4, and
                // 0x12 also becomes 4 through integer division.
                RegisterValue = Read(Bus, Device, Function, Offset / 4);

                logger.LogResult("Register {0} has a value 0x{1:X}.", RegisterName, RegisterValue);
                // Success only means no exception was thrown; the value read is not checked.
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
