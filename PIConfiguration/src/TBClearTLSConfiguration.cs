/*
 * Opens a WS-Man connection over TLS to the host named by TLS_CN and disables that host's TLS
 * settings through TLSEnablement. The connection is closed in every case, and any exception makes
 * the step return false.
 */
using System;
using Amt;
using ConfigCore.DataStructure;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using log4net;
using Utils;
using Utils.ResultsLog;
using lanmeNia;

namespace PIConfiguration
{
	[TestBlock(Name = "ClearTLSConfiguration", Description = "Clear TLS Configuration")]
	public class TBClearTLSConfiguration : StoppableTB, ITestBlock
	{
		[ConfigMember]
		public MeBlock ConfigMeBlock { get; set; }
		public string TLS_CN { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			IWsmanConnection wsmanConn = null;
			try
			{
				// This flag must be set before GetWsmanConnection so the connection is built over
				// TLS; it stays set on the shared ConfigMeBlock afterwards.
				ConfigMeBlock.TlsUSe = true;
				wsmanConn = ConfigMeBlock.GetWsmanConnection(TLS_CN, false);
				logger.LogActionAndResult("Initiating WS-MAN Connection over TLS", "Succeeded");

				TLSEnablement tlsEnablement = new TLSEnablement(wsmanConn, null, null);
				tlsEnablement.DisableTlsSettings();
				logger.LogActionAndResult("Clearing TLS configuration", "Succeeded");
			}
			catch (Exception ex)
			{
				// Returning here still runs the finally block, so a connection opened before the
				// failure is closed.
				logger.LogActionAndResult("Failed", "Failure Details: {0}", ex.Message);
				return false;
			}
			finally
			{
				if (wsmanConn != null)
					wsmanConn.Close();
			}
			return true;
		}
	}
}
