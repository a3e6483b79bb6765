/*
 * Test block that repeatedly runs manage-bde -status for drive C: and uses TBStringParser to cut
 * out the text between "Percentage Encrypted:" and "%". It succeeds once that number reaches
 * LookupValue, at or above it or at or below it depending on IsGreaterThanOperator. Polling pauses
 * between rounds. It stops when the target is met, the command reports failure, or an abort is
 * pending. Any exception ends the step with false.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Blocks;
using Utils;

namespace PIGeneral
{
    #region PollingEncryptionPercentage
    [TestBlock(Name = "PollingEncryptionValue", Description = "Polling Encryption/Decryption percentage")]
    public class TBPollingEncryptionValue : StoppableTB, ITestBlock
    {
        #region Data Members
        private double _LookupValue;
        /// <summary>
        /// True by default, so the step waits for the percentage to rise to LookupValue.
        /// </summary>
        bool _GreaterThanOperator = true;

        #endregion
        #region Properties
        public bool IsGreaterThanOperator
        {
            get { return _GreaterThanOperator; }
            set { _GreaterThanOperator = value; }
        }
        public double LookupValue
        {
            get { return _LookupValue; }
            set { _LookupValue = value; }
        }
        #endregion

        #region Public Methods
        public bool Exec(ref IResultLogger logger)
        {
            string actionMessage = string.Format("Polling {0} percentage is {1} {2}", "Encryption", IsGreaterThanOperator ? ">" : "<", LookupValue);
            string resultMessage = string.Empty;

            bool Passed = true;
            // If the command fails or an abort is requested, the loop ends and the step returns
            // false unless the target was reached.
            while (Passed && !AbortPending)
            {
                try
                {
                    string input = string.Empty;
                    string error = string.Empty;
                    {
                        using (CMD scriptProcess = new CMD())
                        {
                            // Passed takes the command's success flag. A false value still lets
                            // this round parse and compare, but ends the loop afterward.
                            Passed = scriptProcess.RunCommandLine(string.Empty, "manage-bde.exe", "-status c:", out input, out error);
                        }

                        TBStringParser parser = new TBStringParser();
                        parser.stringToParse = input;
                        parser.StartingString = "Percentage Encrypted:";
                        parser.EndingString = "%";
                        // The parser's return value is not checked. Only parser.Result is used
                        // below.
                        parser.Exec(ref logger);

                        // double.Parse follows the current culture. Text that does not parse
                        // throws, and the step fails through the catch.
                        double currentStatus = (double.Parse(parser.Result));

                        if (IsGreaterThanOperator)
                        {
                            // The test is inclusive, e.g. a LookupValue of 100 is met when the
                            // status reads exactly 100.0.
                            if (currentStatus >= LookupValue)
                            {
                                resultMessage = string.Format("Success, The Bitlocker encryption percentage is {0}% which is more than {1}%", currentStatus, LookupValue);
                                break;
                            }
                        }
                        else
                        {
                            // Used when waiting for decryption, e.g. a LookupValue of 0 is met
                            // once the percentage drops to 0.
                            if (currentStatus <= LookupValue)
                            {
                                resultMessage = string.Format("Success, The Bitlocker encryption percentage is {0}% which is less than {1}%", currentStatus, LookupValue);
                                break;
                            }
                        }


                        // Reached only when the target was missed. The pause comes before the next
                        // manage-bde run.
                        Wait(3000);

                    }

                }
                catch (Exception ex)
                {
                    logger.LogActionAndResult("Failed", ex.Message);
                    return false;
                }

            }



            // Empty only when the loop ended without a break, that is after a command failure or
            // an abort.
            if (string.IsNullOrEmpty(resultMessage))
            {
                logger.LogActionAndResult(actionMessage, "Failed, the target percentage was not reached");
                return false;
            }
            logger.LogActionAndResult(actionMessage, resultMessage);
            return true;
        }
        #endregion

    }
    #endregion
}
