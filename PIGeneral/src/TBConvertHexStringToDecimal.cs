/*
 * Parses InputValue as hexadecimal into the unsigned OutputValue and logs the decimal result.
 * Parse errors are logged and return false.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{

    [TestBlock(Name = "ConvertHexStringToDecimal", Description = "Convert Hex String to decimal value")]
    class TBConvertHexStringToDecimal : ITestBlock
    {
        [Important]
        public string InputValue { get; set; }
        [PrepareDataAtRuntimeAttribute, Important]
        public uint OutputValue { get; set; }

        public bool Exec(ref IResultLogger logger)
        { 
            bool result = true;

            try
            {
                // Only a lowercase "0x" is stripped, and InputValue itself is modified. For
                // example, "0x1F" becomes "1F" and parses to 31, while "0X1F" keeps its prefix and
                // fails to parse.
                if (InputValue.StartsWith("0x")) InputValue = InputValue.Remove(0, 2);
                // A value above FFFFFFFF throws an overflow exception, and a null InputValue
                // throws at StartsWith above; both are caught below.
                OutputValue = uint.Parse(InputValue, System.Globalization.NumberStyles.HexNumber);

                logger.LogActionAndResult("Converting result to decimal", "Done");
                logger.LogActionAndResult("Decimal Value", OutputValue.ToString());

            }
            catch (Exception e)
            {
                result = false;

                logger.LogActionAndResult("Error has been found while running the Test Step", string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')')));
            }

            return result;
        }
    }
}
