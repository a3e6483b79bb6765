/*
 * Reads the FQDN the device reports through HeciHostIF, logs it, then checks it against the FQDN
 * property and passes only when both match exactly. The device is queried before the input is
 * checked, and any exception thrown on the way is logged and turns into a false result.
 */
using log4net;
using Utils.ResultsLog;
using System;
using lanmeNia;

namespace PIConfiguration {
    [Intel.PeTS.TDK.TestBlockAttribute(Name = "ConfirmFQDN", Description = "Confirm that FQDN from the file record passed correctly to AMT")]
    public class TBConfirmFQDN : Intel.PeTS.TDK.ITestBlock {
        public string FQDN { get; set; }

        /// <summary>
        /// Both fields are overwritten on each Exec call and only carry values between its steps.
        /// </summary>
        private string AmtFQDN = "";
        private string FileFQDN = "";
        public bool Exec(ref IResultLogger logger) {
            try {
                //Get FQDN
                logger.LogAction("Getting FQDN from ME");                
                // The whole buffer becomes the string; trailing padding after the name is
                // removed before the value is compared below.
                AmtFQDN = new string(HeciHostIF.GetConfigServerData().FQDN.Buffer).TrimEnd('\0');

                if (string.IsNullOrEmpty(AmtFQDN)) {
                    // An empty device value is only logged as N/A; it then fails the comparison
                    // below against any non-empty FQDN.
                    logger.LogResult("(N/A)");
                } else {
                    logger.LogResult(AmtFQDN);
                }

                //Get file FQDN
                if (string.IsNullOrEmpty(FQDN)) {
                    logger.LogActionAndResult("Getting FQDN from user", " failed");

                    return false;
                }
                FileFQDN = FQDN;
                logger.LogActionAndResult("fileFQDN - FQDN from user", FileFQDN);

                // Ordinal, case-sensitive comparison against the device value.
                if (!FileFQDN.Equals(AmtFQDN)) {
                    logger.LogActionAndResult("Verifying correctness of FQDN", " failed");
                    return false;
                } else {
                    logger.LogActionAndResult("Verifying correctness of FQDN", " passed successfully");
                }
                return true;
            } catch (Exception exc) {
                logger.LogResult("Failed - error occurred while trying to get Config Server Data. Error details: " + exc.Message);
                return false;
            }
        }
    }
}
