/*
 * Reads the AMT configuration info through the host interface and turns its raw provisioning value
 * into a named state. The result goes into ProvisioningState, and the method returns true only
 * when that state is not Unknown. Exceptions are logged and give false.
 */
using System;
using Intel.PeTS.TDK;
using log4net;
using Utils.ResultsLog;

namespace PIConfiguration
{
	[TestBlock(Name = "CheckProvisioningState", Description = "Check Provisioning State of AMT")]
	internal class TBCheckProvisioningState : ITestBlock
	{
		private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBCheckProvisioningState));

		public string ProvisioningState { get; set; }

		/// <summary>
		/// Unknown is used both as the starting value and as the "not read" marker that the check
		/// below compares against.
		/// </summary>
		private Utils.MeInfo.ProvisioningState defaultProvState = Utils.MeInfo.ProvisioningState.Unknown;

		public bool Exec(ref IResultLogger logger)
		{
			Utils.MeInfo.ProvisioningState provState = defaultProvState;
			try
			{
				logger.LogAction("Getting Configuration Info");
				var res = lanmeNia.HeciHostIF.GetConfigurationInfo();
				logger.LogResult("Done");

				logger.LogAction("Getting Provisioning State");
				// The raw number is cast straight to the enum; a number with no named member still
				// casts, and its ToString is then just the digits.
				provState = (Utils.MeInfo.ProvisioningState)res.ProvisioningState;
				ProvisioningState = provState.ToString();

				if (provState != defaultProvState)
				{
					logger.LogResult(String.Format("Current Provisioning State is {0}", ProvisioningState));
					return true;
				}
				logger.LogResult("Can not get SUT provisioning state");
			}
			catch (Exception ex)
			{
				_debugLog.Error(ex);
				logger.LogResult(String.Format("Failed - error occurred while trying to get Configuration Info. Error details: {0}", ex.Message));
			}

			return false;
		}
	}
}
