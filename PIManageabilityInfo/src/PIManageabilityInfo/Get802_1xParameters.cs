/*
 * Reads the first 802.1x profile from the engine over WS-Management and logs whether it is
 * enabled, its authentication protocol and whether it is active in S0. Exec opens the connection,
 * hands it to Get802_1xParametersData and closes it in a finally block. A profile that cannot be
 * read is reported in the log, but the step still returns true.
 */
using ConfigMe.DataStructure.Blocks;

using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Amt;
using ConfigCore.DataStructure.Entiteis;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "Get802_1xParameters",
        Description = "Get the 802.1x state from Intel(R) ME")]
    public class Get802_1xParameters : ITestBlock
    {
        #region Config Members
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        #endregion

        private const string NA = "N/A";

        public void Get802_1xParametersData(IWsmanConnection wsmanConnectionObject, ref IResultLogger logger)
        {
            string info = "";

            logger.LogAction("Trying to get 802.1x settings");

            // Addresses one instance by its InstanceID, 'Intel(r) AMT 802.1x Profile 0'.
            IManagedReference reference = wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(CimClassesUtils.AMT_8021XProfile, "InstanceID='Intel(r) AMT 802.1x Profile 0'"));

            IManagedInstance obj = null;

            // Any failure to fetch the profile ends this method after logging a result, without
            // rethrowing, so Exec still reports success.
            try
            {
                obj = reference.Get();
            }
            catch
            {
                logger.LogResult("Unable to get 802.1x settings. The wired Lan might not be enabled in the FW or the windows wired connection is not available.");
                return;
            }

            IWsmanItem enabled = obj.GetProperty("Enabled");
            IWsmanItem authenticationProtocol = obj.GetProperty("AuthenticationProtocol");
            IWsmanItem activeInS0 = obj.GetProperty("ActiveInS0");
            info = "";
            info += $"Profile Enabled:\t{enabled}\n";

            info += "Authentication Protocol ID:";
            // Null protocol and ActiveInS0 values are shown as N/A. Enabled is printed as
            // returned, with no null check.
            if (!authenticationProtocol.IsNull)
            {
                info += $"\t{authenticationProtocol.ToString()}\n";
            }
            else
            {
                info += $"\t{NA}\n";
            }
            info += "Active in S0:";
            if (!activeInS0.IsNull)
            {
                info += $"\t{activeInS0}\n";
            }
            else
            {
                info += $"\t{NA}\n";
            }

            logger.LogResult(info);
        }

        public bool Exec(ref IResultLogger logger)
        {
            #region Connect to ME
            // Obtained outside the try, so a connection failure propagates to the caller and there
            // is nothing to close.
            IWsmanConnection wsmanConnectionObject = ConfigMeBlock.GetWsmanConnection();
            #endregion

            try
            {
                Get802_1xParametersData(wsmanConnectionObject, ref logger);
            }
            finally
            {
                wsmanConnectionObject.Close();
            }
            return true;            

        }
    }
}
