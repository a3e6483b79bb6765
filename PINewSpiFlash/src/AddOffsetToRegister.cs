/*
 * Builds a register value for later steps from the incoming RegisterValue: it keeps only the bits
 * in Mask, shifts them left and then right, adds Offset, and writes the sum back into
 * RegisterValue. The value is logged before and after.
 */
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using static Utils.TestStepCommunicator;
namespace PINewSpiFlash
{
    [TestBlock(Name = "TBAddOffsetToRegister", Description = "Add offset to address to read specific register value. This step will update RegisterValue parameter value to be used in the next steps.")]
    public class AddOffsetToRegister : StoppableTB, ITestBlock
    {
        public uint Offset { get; set; }
        public uint Mask { get; set; }
        public uint RegisterValue { get; set; }
        public string RegisterName { get; set; }
        public byte ShiftLeft { get; set; }
        public byte ShiftRight { get; set; }

        // You must define a ConfigMember for every ConfigCore queryable object.
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public AddOffsetToRegister()
        {
            ShiftRight = 0;
            ShiftLeft = 0;
        }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Adding offset 0x{0:X} to get register {1}", Offset, RegisterName);
            // For example, RegisterValue 0x1234 with Mask 0xFF0 gives 0x230. ShiftLeft 0 and
            // ShiftRight 4 then give 0x23, and Offset 0x100 gives 0x123. Only the addition is
            // overflow-checked and throws OverflowException: the left shift silently drops high
            // bits, and shift counts use only their low five bits for uint.
            RegisterValue = checked(((RegisterValue & Mask) << ShiftLeft >> ShiftRight) + Offset);
            logger.LogResult("Register {0} has a value 0x{1:X}.", RegisterName, RegisterValue);
            return true;
        }
    }
}
