/*
 * Writes a 32-bit register in PCI configuration space. The write is either unconditional or, when
 * CheckAndSetBitField is set, done only after a read finds a bit field that differs from
 * ExpectedValue. In that case the whole read value is combined with RegisterOperationValue by OR
 * or XOR and written back. NalwinWrapper is initialized before any access and exited in finally.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;

namespace PINewSpiFlash
{
    [TestBlock(
                Name = "WriteRegisterToPciCS",
                Description = "Write register to PCI Config Space."
              )]
    public class TBWriteRegisterToPciCS : StoppableTB, ITestBlock
    {
        public uint Bus { get; set; }
        public uint Device { get; set; }
        public uint Function { get; set; }
        public uint Offset { get; set; }
        public uint RegisterValue { get; set; }
        public string RegisterName { get; set; }
        public bool CheckAndSetBitField { get; set; }
        public uint RegisterOperationValue { get; set; }
        public ulong ExpectedValue { get; set; }
        public uint RegisterSize { get; set; }
        public byte BitLength { get; set; }
        public byte StartBit { get; set; }
        public OperatorEnum CalculationOpertaion { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool bRet = false;
            bool isWrite = false;

            try
            {
                NalwinWrapper.Initialize();

                if (this.CheckAndSetBitField == true)
                {
                    logger.LogAction(@"Reading from PCI Config Space B:{0} D:{1} F:{2}, offset {3:X}", Bus, Device, Function, Offset);
                    // Read and Write take a dword index, so Offset is divided by 4 and its low two
                    // bits drop; for example, 0x46 and 0x44 both address dword 0x11.
                    this.RegisterValue = PciConfigSpace.Read(Bus, Device, Function, Offset / 4);
                    logger.LogResult(@"Register has a value {0:X}", this.RegisterValue);
                    Wait(1);

                    //Verify the register already contains required value
                    logger.LogAction("Expected Value of {0} is {1:X}", this.RegisterName, this.ExpectedValue);
                    // The field is BitLength bits from StartBit of the value read; when it already
                    // equals ExpectedValue, nothing is written.
                    uint currentValue = (uint)Utility.GetBitField(this.RegisterValue, this.StartBit, this.BitLength, this.RegisterSize);
                    logger.LogResult("The register {0} has a value {1:X}", this.RegisterName, currentValue);
                    if (this.ExpectedValue != currentValue)
                    {
                        switch (this.CalculationOpertaion)
                        {
                            case OperatorEnum.OR:
                                // The operation applies to the whole register, not only to the
                                // field.
                                this.RegisterValue |= this.RegisterOperationValue;
                                break;
                            case OperatorEnum.XOR:
                                this.RegisterValue ^= this.RegisterOperationValue;
                                break;
                        }
                        isWrite = true;
                    }
                }
                else
                {
                    // Without the check, RegisterValue as set on the step is written unchanged.
                    isWrite = true;
                }

                if (isWrite == true)
                {
                    Wait(1);
                    logger.LogAction(@"Writing to PCI Config Space B:{0} D:{1} F:{2} offset {3:X}, Register Value {4:X}", Bus, Device, Function, Offset, RegisterValue);
                    PciConfigSpace.Write(Bus, Device, Function, Offset / 4, RegisterValue);
                    logger.LogResult(@"Register has a value {0:X}.", this.RegisterValue);
                }

                // The step returns true whenever no exception is thrown; an exception propagates
                // after Exit runs.
                bRet = true;
            }
            finally
            {
                NalwinWrapper.Exit();
            }
            return bRet;
        }

        public enum OperatorEnum
        {
            OR,
            XOR,
        }
    }
}
