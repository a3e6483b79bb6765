/*
 * Test block that turns the unsigned InputValue into its decimal text in OutputValue and logs the
 * step, e.g. 10 becomes "10". Exec returns true unless the conversion or the logging throws.
 */
using System;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Utils.ResultsLog;
using System.Management;
using Utils;

namespace PIGeneral
{
    [TestBlock(Name = "ConvertGetBitField", Description = "Convert integer bit value to string")]

    class ConvertGetBitField : ITestBlock
    {
        #region Class Members
        public UInt32 InputValue { get; set; }

        public string OutputValue { get; set; }
        #endregion

        #region Public Methods
        public bool Exec(ref IResultLogger logger)
        {
            bool PlatformInfo = true;
            // Reset before the try, so a run that throws leaves OutputValue empty instead of
            // holding an earlier value.
            OutputValue=string.Empty;
            try
            {
                OutputValue = InputValue.ToString();
                logger.LogActionAndResult("Converting result to string", "Done");
            }
            catch (Exception e)
            {
                PlatformInfo = false;
                // Braces in the exception text become parentheses before it is logged.
                logger.LogActionAndResult("Error has been found while running the Test Step", String.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')')));

            }
            return PlatformInfo;

        }
        #endregion
    }
}
