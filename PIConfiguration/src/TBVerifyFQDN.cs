using System;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using PIConfiguration;
using Utils;
using Utils.ResultsLog;
using lanmeNia;

namespace PIConfiguration
{
    /// <summary>
    /// Test block for verify that the FQDN that sent from the file record was configure to AMT correctly.
    /// </summary>
    [TestBlock(Name = "VerifyFQDN", Description = "Verify that FQDN from the file record passed correctly to AMT")]
    public class TBVerifyFQDN : ITestBlock
    {
        #region --- Configuration Properties ---

        #region PIConfigurationVariables

        public string ExpectedFQDN { get; set; }

        #endregion --- PIConfigurationVariables ---

        #endregion --- Configuration Properties ---

        /// <summary>
        /// The default is only a placeholder; configuration is expected to supply the real expected
        /// FQDN.
        /// </summary>
        public TBVerifyFQDN()
        {
            //defaults
            ExpectedFQDN = "Provisionserver.example";
        }

        #region --- ITestBlock methods ---

        /// <summary>
        /// Executes the Test Block
        /// </summary>
        /// <param name="logger">Manages the result logging and user messages.</param>
        /// <returns>A value indicating the TB result</returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Expected FQDN", this.ExpectedFQDN);
            logger.LogAction("Getting FQDN from ME");

            try
            {
                // The string is built from the whole character buffer, so trailing null
                // characters are trimmed before the exact comparison with ExpectedFQDN.
                string fqdnStr = new string(HeciHostIF.GetConfigServerData().FQDN.Buffer).TrimEnd('\0');
                if (string.IsNullOrEmpty(fqdnStr))
                    logger.LogResult("(N/A)");
                else
                    logger.LogResult(fqdnStr);

                logger.LogAction("Comparing Results:");
                // The comparison is ordinal and case-sensitive. An empty result only matches an
                // empty expected value.
                if (this.ExpectedFQDN == fqdnStr)
                {
                    logger.LogResult("Match! - succeeded");
                    return true;
                }
                else
                {
                    logger.LogResult("Mismatch - failed");
                    return false;
                }
            }
            catch (Exception ex)
            {
                logger.LogResult("Failed - error occurred while trying to get Config Server Data. error details: " + ex.Message);
                return false;
            }
        }

        #endregion --- ITestBlock methods ---
    }
}
