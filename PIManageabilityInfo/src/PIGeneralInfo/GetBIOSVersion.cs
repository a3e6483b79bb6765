/*
 * Reads the BIOS version from the management engine over WS-Management and writes it to the result
 * log. Exec opens a connection from the configured MeBlock, passes it to GetBiosVersionData, and
 * closes it in every outcome. Any exception becomes a logged failure and a false return.
 */
using System.Text;
using ConfigMe.DataStructure.Blocks;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Amt;
using ConfigCore.DataStructure.Entiteis;

namespace PIGeneralInfo
{
    [TestBlock(Name = "GetBIOSVersion",
	           Description = "Get the BIOS version from Intel(R) ME")]
	public class GetBIOSVersion : ITestBlock
	{
        #region Config Members
        [ConfigMember]
		public MeBlock ConfigMeBlock { get; set; }
        #endregion

        private void GetBiosVersionData(IWsmanConnection wsmanClient, ref IResultLogger logger)
		{
			StringBuilder info = new StringBuilder();
			logger.LogAction("Trying to get BIOS Version");
			
            // Each CIM_BIOSElement instance adds its Version on its own line, so several instances
            // give several lines.
            foreach (IWsmanItem softwareIdentity in wsmanClient.ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.CIM_BIOSElement, null)))
			{
                string version = softwareIdentity.Object.GetProperty("Version").ToString();
				info.AppendFormat("{0}\n", version);
			}
			// An empty builder means the query returned no instances.
			if (string.IsNullOrEmpty(info.ToString()))
			{
				info.Append("No data was found");
			}
			logger.LogResult(info.ToString());
		}

		public bool Exec(ref IResultLogger logger)
		{
			IWsmanConnection wsmanClient = null;
			try
			{
				// create client.
				wsmanClient = ConfigMeBlock.GetWsmanConnection();
				
				GetBiosVersionData(wsmanClient, ref logger);
				return true;
			}
			catch (System.Exception ex)
			{
				// GetBiosVersionData opens an action before querying, so a failure there leaves an
				// action waiting for its result, and the error completes it. Otherwise the failure
				// is logged as a full action and result pair.
				if (logger.WaitingAction)
                {
					logger.LogResult("Failed. Error details: {0}", ex.Message);
				}
				else
				{
					logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
				}
                return false;
			}
			finally
			{
				if (wsmanClient != null)
				{
                    wsmanClient.Close();
				}
			}
		}
	}
}
