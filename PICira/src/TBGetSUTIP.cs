/*
 * Looks up the selected or first SUT entity in the shared ConfigRepository and publishes the
 * address of its default host network in CurrentSUTIP, returning true only when both the entity
 * and that network exist.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;

namespace PICira
{
	[TestBlock(Name = "GetSUTIP", Description = "Get the current SUT IP")]
	class TBGetSUTIP : ITestBlock
	{
		public string CurrentSUTIP { get; set; }
		public ConfigRepository ConfigRep { get { return ConfigRepository.Instance; } }

		public SystemEntity ConfigSystemEntity { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			bool testRunStatus = false;
			logger.LogAction("Getting SUT IP");
			// The as-cast yields null when no entity is found or it is not a SystemEntity, which
			// takes the failure branch.
			ConfigSystemEntity = ConfigRep.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity;
			if (ConfigSystemEntity != null)
			{
				NetworkDetails network = ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default;
				// A found entity without a default network leaves the status false and logs no
				// result.
				if (network != null)
				{
					CurrentSUTIP = network.Address;
					logger.LogResult("Current SUT IP " + CurrentSUTIP + " ");
					testRunStatus = true;
				}
			}
			else
			{
				logger.LogResult("Failed: Getting SUT IP");
				testRunStatus = false;
			}
			return testRunStatus;
		}
	}
}
