/*
 * Sets the localProfileSynchronizationEnabled property of AMT_WiFiPortConfigurationService on the
 * SUT, connecting through its wireless address. The service instance is read, the property is
 * changed, and the instance is written back with Put. A missing wireless address ends the step
 * with false before any connection is made. The finally block closes the connection and logs that
 * it was closed on every exit.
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
	[TestBlock(Name = "SetLocalProfileSyncronizationState", Description = "Set Local Profile Syncronization State")]
	internal class TBSetLocalProfileSyncronizationState : StoppableTB, ITestBlock
	{
		public string State { get; set; }
		[ConfigMember]
		public MeEntity ConfigMeEntity { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			// A placeholder is assigned so the Close in the finally block has an object on the
			// early return and when GetWsmanConnection throws.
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

				logger.LogAction("Setting Local Profile Syncronization to " + State + " State");

				wsmanConnection = ConfigMeEntity.MeBlock.GetWsmanConnection(sutAddress, true);
				IManagedReference wiFiServiceReference = wsmanConnection.NewReference(CimClassesUtils.GetQueryString("AMT_WiFiPortConfigurationService", "Name='Intel(r) AMT WiFi Port Configuration Service'"));
				IManagedInstance wiFiConfig = wiFiServiceReference.Get();
				// Only the exact, case-sensitive text "Enabled" writes "1"; any other State,
				// including null, writes "0".
				wiFiConfig.SetProperty("localProfileSynchronizationEnabled", (State == "Enabled" ? "1" : "0"));
				// Put sends the changed instance back; until this call the change exists only in
				// the local copy.
				wiFiServiceReference.Put(wiFiConfig);

				logger.LogResult("Local Profile Syncronization State set to " + State + " successfully");
				return true;
			}
			catch (Exception ex)
			{
				string failMsg = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
				if (logger.WaitingAction)
					logger.LogResult(failMsg);
				else
					logger.LogActionAndResult("Error has been found while running the Test Step", failMsg);
				return false;
			}
			finally
			{
				// This also runs after the early return for a missing wireless address, so
				// "Connection closed" is logged even though no connection was opened.
				wsmanConnection.Close();
				logger.LogActionAndResult("Connection closed", "Success");
			}
		}
	}
}
