/*
 * Extracts a bit field from RegisterValue, optionally shifts it left, ORs in AddMask and writes
 * the result back to RegisterValue for later steps. When ExpectedValue is set, the step's result
 * is whether that final value equals it; otherwise the step always passes.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;

using lanmeNia;
using ConfigMe.DataStructure.Entiteis;
using System;

namespace PINewSpiFlash
{
    [TestBlock(
       Name = "TBGetBitField",
       Description = "Get bit field value from given Register.")]
    public class GetBitField : StoppableTB, ITestBlock, IFriendlyError
	{
		
		#region Public Properties
		public byte BitLength { get; set; }
		public byte StartBit { get; set; }

		public uint RegisterValue { get; set; }
		public string RegisterValueStr { get; set; }
		public string RegisterName { get; set; }

		public ulong ExpectedValue { get; set; }

		public uint RegisterSize { get; set; }

        public byte ShiftLeft { get; set; }

        public ushort AddMask { get; set; }
        public string FriendlyError { get; set; }

        public bool NoLogs { get; set; }

        #endregion
        #region ConfigMembers

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigSystemEntity { get; set; }

      

        #endregion

        #region Constructors

        public GetBitField()
        {
			// int.MaxValue means no expected value is set, so Exec only stores the result and
			// returns true. An expectation of exactly 0x7FFFFFFF therefore can't be checked.
			ExpectedValue = int.MaxValue;
            ShiftLeft = 0;
        }

        #endregion
        public bool Exec(ref IResultLogger logger)
        {
            if (!NoLogs)
            {
                logger.LogAction("Reading bitField from 0x{0:X}: Start Bit {1}, Bit Length {2}.", RegisterValue, StartBit, BitLength);
            }

            // RegisterValue is both input and output. A field value of 0x3 with ShiftLeft 4 gives
            // 0x30, and AddMask 0x1 then makes 0x31. A uint shift uses only the low five bits of
            // its count, so ShiftLeft 32 shifts by zero.
            RegisterValue = Convert.ToUInt32(Utility.GetBitField(RegisterValue, StartBit, BitLength, RegisterSize)) << ShiftLeft;

            RegisterValue |= AddMask;

            if (!NoLogs)
            {
                logger.LogResult("Register {0} has a value 0x{1:X}.", RegisterName, RegisterValue);
            }
            
            if (ExpectedValue != int.MaxValue)
            {
				if (!NoLogs)
				{
					logger.LogAction("Expected Value of {0} is 0x{1:X}.", RegisterName, ExpectedValue);
					logger.LogResult("The register {0} has a value 0x{1:X}", RegisterName, RegisterValue);
				}
				bool res = ExpectedValue == RegisterValue;
                // The friendly error text is logged only on a mismatch, and only when one was
                // configured.
                if (!res && !string.IsNullOrEmpty(FriendlyError))
                {
                    logger.LogActionAndResult("Failure Error", FriendlyError);
                } 

                return res;
            }
            // RegisterValueStr is set, in decimal, only on this no-expectation path.
            RegisterValueStr = RegisterValue.ToString();

            return true;
        }
    }
}
