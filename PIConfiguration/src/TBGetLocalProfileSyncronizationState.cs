/*
 * Reads whether local profile synchronization is on in the AMT WiFi port configuration service and
 * stores the result in State as "Enabled" or "Disabled". Exec takes the wireless address from
 * ConfigMeEntity, opens a WS-MAN connection to it, reads the service instance, and logs the
 * result. Any failure is logged and returns false.
 */
using System;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Amt;
using Utils;
using Utils.ResultsLog;

namespace PIConfiguration
{
	[TestBlock(Name = "GetLocalProfileSyncronizationState", Description = "Get Local Profile Syncronization State")]
	internal class TBGetLocalProfileSyncronizationState : StoppableTB, ITestBlock
	{
		/// <summary>
		/// Keeps its prior value when the step fails.
		/// </summary>
		public string State { get; set; }
		[ConfigMember]
		public MeEntity ConfigMeEntity { get; set; }

		/// <summary>
		/// Connects only over the wireless address. If that address is empty the step fails before
		/// connecting, and the finally block still logs a closed connection.
		/// </summary>
		public bool Exec(ref IResultLogger logger)
		{
			// This placeholder stays in place if the step returns or throws before connecting, so
			// the finally block's Close always has an object.
			IWsmanConnection wsmanConnection = new WsmanConnection();
			string sutAddress = string.Empty;
			try
			{
				NetworkDetails wlan = ConfigMeEntity.MeBlock.Networks.Wireless;
				if (wlan == null || string.IsNullOrEmpty(wlan.Address))
				{
					logger.LogActionAndResult("Using WLan address", "Wireless address is empty");
					return false;
				}
				logger.LogActionAndResult("Using WLan Address for SUT", wlan.Address);
				sutAddress = wlan.Address;

				wsmanConnection = ConfigMeEntity.MeBlock.GetWsmanConnection(sutAddress, true);

				// The query selects the service instance by its Name key, and Get then reads that
				// one instance.
				IManagedReference wifiConfigService = wsmanConnection.NewReference(CimClassesUtils.GetQueryString("AMT_WiFiPortConfigurationService", "Name='Intel(r) AMT WiFi Port Configuration Service'"));
				IManagedInstance wifiConfig = wifiConfigService.Get();

				// Only "0" reads as Disabled. Any other value reads as Enabled.
				State = wifiConfig.GetProperty("localProfileSynchronizationEnabled").ToString() == "0" ? "Disabled" : "Enabled";

				logger.LogActionAndResult("Local Profile Syncronization State", State);

				return true;
			}
			catch (Exception ex)
			{
				// Braces in the exception text become parentheses, so the logged message holds no
				// format placeholders.
				string failMsg = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
				// If an action is still waiting for a result, only the result is logged to
				// complete it.
				if (logger.WaitingAction)
					logger.LogResult(failMsg);
				else
					logger.LogActionAndResult("Error has been found while running the Test Step", failMsg);
				return false;
			}
			finally
			{
				wsmanConnection.Close();
				logger.LogActionAndResult("Connection closed", "Success");
			}
		}
	}
}
