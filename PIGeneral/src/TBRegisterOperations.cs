/*
 * Test block that applies the chosen CalculationOpertaion to Input1 and either Input2 or
 * ShiftValue. It stores the decimal result, or an equality message, in Output. Equal is the only
 * operation that can make Exec return false. An exception is logged, and Exec still returns the
 * current Passed value, with whatever Result held at that point.
 */
using System;
using System.Linq;
using System.Text;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "RegisterOperations", Description = "Make calculations and shift operations on parameters")]

    class TBRegisterOperations : StoppableTB, ITestBlock
        {
        #region Consts
        /// <summary>
        /// OR and OrOperator give the same number by different routes. OR works on padded binary
        /// strings, and OrOperator works on the integers.
        /// </summary>
        public enum OperatorEnum
        {
            OR,
            OrOperator,
            AndOperator,
            ShiftLeft,
            ShiftRight,
            Equal

        }
        #endregion

        #region Class Members

        public string Output { get; set; }
        public UInt32 Input1 { get; set; }
        public UInt32 Input2 { get; set; }
        /// <summary>
        /// C# uses only the low five bits of a shift count on a 32-bit value, so a ShiftValue of 33
        /// shifts by 1.
        /// </summary>
        public byte ShiftValue { get; set; }
        public OperatorEnum CalculationOpertaion { get; set; }

        #endregion

        #region Public Methods
        public bool Exec(ref IResultLogger logger)
        {
            bool Passed = true;
            // Binary text without leading zeros, e.g. 5 becomes "101".
            string BinaryInput1 = Convert.ToString(Input1, 2);
            string BinaryInput2 = Convert.ToString(Input2, 2);

            int InputDifferenceLength = Math.Abs(BinaryInput2.Length - BinaryInput1.Length);
            int MaxLength = Math.Max(BinaryInput2.Length, BinaryInput1.Length);
            string Result = string.Empty;
            try
            {
                logger.LogActionAndResult("First value: ", Input1.ToString());
                base.Wait(1);
                logger.LogActionAndResult( "Register operator: ", CalculationOpertaion.ToString());
                // A nonzero ShiftValue is logged as the second value even for operators that use
                // Input2.
                if (ShiftValue != 0)
                    logger.LogActionAndResult( "Second value: ", ShiftValue.ToString());
                else
                    logger.LogActionAndResult("Second value: ", Input2.ToString());

                // Both strings are padded to the same length, e.g. 5 and 12 become "0101" and
                // "1100", so OROperation can compare them digit by digit.
                BinaryInput1 = ConvertToFullLengthString(BinaryInput1, MaxLength);
                BinaryInput2 = ConvertToFullLengthString(BinaryInput2, MaxLength);

                switch (CalculationOpertaion)
                {
                    case OperatorEnum.OR:
                        Result = OROperation(BinaryInput1, BinaryInput2);
                        break;
                    case OperatorEnum.OrOperator:
                        Result = (Input1 | Input2).ToString();
                        break;                   
                    case OperatorEnum.AndOperator:
                        Result = (Input1 & Input2).ToString();
                        break;
                    case OperatorEnum.ShiftLeft:
                        // Bits shifted past bit 31 are lost, e.g. 0x80000001 shifted left by 1
                        // gives 2.
                        Result = (Input1 << ShiftValue).ToString();                        
                        break;                   
                    case OperatorEnum.ShiftRight:
                        Result = (Input1 >> ShiftValue).ToString();
                        break;
                    case OperatorEnum.Equal:
                        Result = (Input1 == Input2 ? "Done, values are equal" : "Failed, values are Not equal");
                        Passed = Input1 == Input2;
                        break;
                                           
                }
                base.Wait(1);
                logger.LogActionAndResult("Operation result: ", Result.ToString());

            }
            catch (Exception ex)
            {
                // Passed is left as it was, so a failure before Equal is evaluated still returns
                // true.
                logger.LogActionAndResult("Error in Calculation process ", ex.Message);
            }

            Output = Result;
            return Passed;
        }

        /// <summary>
        /// Prepends zeros until Input reaches Length. Callers pass the longer of the two lengths,
        /// so the inputs are never longer than Length.
        /// </summary>
        public string ConvertToFullLengthString(string Input, int Length)
        {
            for (int i = 0; i < Length; i++)
            {
                if (Input.Length != Length)
                    Input = "0" + Input;
            }
            return Input;
        }

        public string OROperation(string BinaryInput1,string BinaryInput2)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < BinaryInput1.Length; i++)
                {
                    // Equal digits are copied and differing digits become 1, which is a bitwise
                    // OR, e.g. "0101" and "1100" give "1101".
                    if (BinaryInput1[i] == BinaryInput2[i])
                        sb.Append(BinaryInput1[i]);
                    else
                        sb.Append("1");
                }

                // Reads the digits back as base 2, e.g. "1101" gives "13". The inputs come from
                // 32-bit values, so the result fits in a UInt32.
                return Convert.ToUInt32(sb.ToString(), 2).ToString();
            }
            catch (Exception ex)
            {
                // A failure comes back as the exception message in place of the number text, and
                // the caller logs it as the result.
                return ex.Message;
            }


        }



        #endregion
    }

}
