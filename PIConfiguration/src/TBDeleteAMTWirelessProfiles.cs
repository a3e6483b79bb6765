/*
 * Connects to the local AMT over the loopback address, lists its wireless profiles and deletes
 * each one by profile name. An empty list counts as success. An exception stops the deletions
 * where they are and returns false, so profiles before the failing one stay deleted.
 */
using System;
using System.Collections.Generic;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Amt;
using Utils;
using Utils.ResultsLog;
using System.Net;
using Intel.Manageability;
using HLAPI.Wireless;

namespace PIConfiguration
{
	[TestBlock(Name = "DeleteAMTWirelessProfiles", Description = "Delete all AMT Wireless Profiles")]
	internal class TBDeleteAMTWirelessProfiles : ITestBlock
	{
		[ConfigMember]
		public MeEntity ConfigMeEntity { get; set; }

		public bool Exec(ref IResultLogger logger)
		{
			try
			{
				logger.LogAction("Creating AMT Instance");
				// The using block disposes the AMT instance on every exit, including the early
				// return when no profiles exist.
				using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx(IPAddress.Loopback.ToString(), false)))
				{
					List<Profile> profiles;

					logger.LogResult("Done");

					logger.LogAction("Checking for available profiles");
					instance.Config.Wireless.GetProfiles(out profiles);

					if (profiles.Count > 0)
						logger.LogResult("Done");
					else
					{
						logger.LogResult("No Profiles found");
						return true;
					}

					logger.LogAction("Deleting the available profiles");
					foreach (Profile p in profiles)
						instance.Config.Wireless.DeleteAdminProfile(p.ProfileName);

					logger.LogResult("Done, all profiles deleted successfully");
				}
			}
			catch (Exception ex)
			{
				// Braces are swapped for parentheses so the exception text is not read as format
				// placeholders, since the logger's methods elsewhere take format strings.
				string failMsg = String.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
				// If an action was logged without a result yet, the failure becomes that action's
				// result; otherwise a new action and result pair is written.
				if (logger.WaitingAction)
					logger.LogResult(failMsg);
				else
					logger.LogActionAndResult("Error has been found while running the Test Step", failMsg);
				return false;
			}
			return true;
		}
	}
}
