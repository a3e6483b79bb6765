/*
 * Reads IPS_HostBootReason over WS-Management and compares its Reason and ReasonDetails with the
 * configured values. Either configured value can be left null or empty to skip that half of the
 * check.
 */
using Amt;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "VerifyLastBootReason", Description = "Verify last boot reason")]
    class TBVerifyLastBootReason : ITestBlock
    {
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }
        public string Reason { get; set; }
        public string ReasonDetails { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Trying to get IPS_HostBootReason");
            // Opened before the try. The finally closes it on both return paths and when the query
            // or parsing throws.
            IWsmanConnection wsmanConnectionObject = ConfigMeBlock.GetWsmanConnection();
            try
            {
                IManagedInstance obj = wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString("IPS_HostBootReason", null)).Get();
                string gotReasonDetails = obj.GetProperty("ReasonDetails").ToString();
                // The Reason returned by the device must parse as an int, and so must a non-empty
                // configured Reason.
                int gotReason = int.Parse(obj.GetProperty("Reason").ToString());
                logger.LogResult("Success");
                logger.LogAction("Comparing last boot reason {0}: {1} with {2}: {3}", Reason, ReasonDetails, gotReason, gotReasonDetails);
                // Reason is compared as a number and ReasonDetails as an exact, case-sensitive
                // string. For example, Reason "" with ReasonDetails "X" passes for any reason code
                // whose details equal X.
                if ((string.IsNullOrEmpty(Reason) || gotReason == int.Parse(Reason)) &&
                    (string.IsNullOrEmpty(ReasonDetails) || ReasonDetails.Equals(gotReasonDetails)))
                {

                    logger.LogResult("Success");
                    return true;
                }
                logger.LogResult("Fail");
                return false;
            }
            finally
            {
                wsmanConnectionObject.Close();
            }
        }
    }
}
