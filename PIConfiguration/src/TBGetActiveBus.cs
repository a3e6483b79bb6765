/*
 * Polls the SUT's AMT_EthernetPortSettings instance over WS-Man until its PhysicalNicMedium
 * property parses as a PhysicalNICMedium value, the timeout passes, or an abort is pending. The
 * first value that parses is stored in PhysicalNicMedium. Each pass waits one interval, opens a
 * fresh connection, queries it and closes it. Exceptions inside a pass are only logged, so the
 * next pass simply retries.
 */
using System;
using Amt;
using ConfigMe.DataStructure.Blocks;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using log4net;
using Utils.ResultsLog;

namespace PIConfiguration
{
	[TestBlock(Name = "GetActiveBus", Description = "Get Active Bus")]
	internal class TBGetActiveBus : StoppableTB, ITestBlock
	{
		private static ILog _logger = LogManager.GetLogger(typeof(TBGetActiveBus));
		private const double DEFAULT_POLLING_INTERVAL = 250;
		private const double DEFAULT_TIMEOUT = 300000;
		[StoppableTimeout]
		public double Timeout { get; set; }
		public double PollingInterval { get; set; }
		public string OtherAddress { get; set; }
		public string PhysicalNicMedium { get; set; }
		[ConfigMember]
		public MeBlock ConfigMeBlock { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			try
			{
				// Zero means "use the default"; for example, Timeout 0 becomes 300000 ms, which
				// the log line below shows as 300 seconds.
				PollingInterval = PollingInterval.Equals(0) ? DEFAULT_POLLING_INTERVAL : PollingInterval;
				Timeout = Timeout.Equals(0) ? DEFAULT_TIMEOUT : Timeout;

				logger.LogActionAndResult("Timeout", String.Format("{0} seconds", Timeout / 1000));
				logger.LogActionAndResult("Getting Active Bus Interval (time to wait before each try)", String.Format("{0} seconds", PollingInterval / 1000));
				logger.LogActionAndResult("Getting Physical NIC Medium", "Start");
				DateTime start = DateTime.Now;
				TimeSpan elapsed = new TimeSpan();
				bool getActiveBus = false;

				PhysicalNICMedium pNicMediumOut;
				// The SUT address comes from the default network; a non-empty OtherAddress
				// overrides it after trimming.
				string sutAddress = ConfigMeBlock?.Networks?.Default?.Address;
				if (!string.IsNullOrEmpty(OtherAddress))
				{
					sutAddress = OtherAddress.Trim();
					logger.LogActionAndResult("Using Other Address of SUT", sutAddress);
				}


				while (!AbortPending)
				{
					// A placeholder connection is created so Close in the catch block has an
					// object even when GetWsmanConnection throws.
					IWsmanConnection wsmanConnection = new WsmanConnection();
					try
					{
						// The wait comes before the query, so even the first attempt starts one
						// polling interval after the loop begins.
						Wait((int)PollingInterval);
						wsmanConnection = ConfigMeBlock.GetWsmanConnection(sutAddress, false); 

						// Enum.TryParse also accepts a numeric string, so a number the enum does
						// not name still counts as success.
						if (Enum.TryParse(wsmanConnection.NewReference(CimClassesUtils.GetQueryString("AMT_EthernetPortSettings", "InstanceID='Intel(r) AMT Ethernet Port Settings 0'")).Get().GetProperty("PhysicalNicMedium").ToString(), out pNicMediumOut))
						{
							PhysicalNicMedium = pNicMediumOut.ToString();
							logger.LogActionAndResult("Get Active Bus Succeeded", " Physical NIC Medium = " + pNicMediumOut.ToString());
							getActiveBus = true;
							wsmanConnection.Close();
							break;
						}
						else
							wsmanConnection.Close();

					}
					catch (Exception ex)
					{
						_logger.Error(ex);
						wsmanConnection.Close();
					}

					elapsed = (DateTime.Now - start);
					// Elapsed time is checked only after each attempt, so the loop can run past
					// Timeout by up to one interval plus the time of that attempt.
					if (Timeout.ToString() != 0.ToString() && elapsed.TotalMilliseconds >= Timeout)
					{
						getActiveBus = false;
						logger.LogActionAndResult("Get Active Bus Failed", "Failed-Polling Timeout! (timeout: {0}) ", elapsed.ToString());
						break;
					}
				}
				// This is false when the loop ended because an abort was pending.
				return getActiveBus;
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
				string failMsg = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
				if (logger.WaitingAction)
					logger.LogActionAndResult("Error details", failMsg);
				else
					logger.LogActionAndResult("Error has been found while running the Test Step", failMsg);
				return false;
			}
		}
	}
}
