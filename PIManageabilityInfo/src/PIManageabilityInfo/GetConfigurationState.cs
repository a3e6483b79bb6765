/*
 * Pulls fresh ME data into the configured entity, then turns the reported provisioning text into a
 * ProvisioningState value.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.PeTS.TDK;

using RemoteUtils;

using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    /// <summary>
    /// Refreshes the ME information and maps its provisioning-state text onto ConfigurationState.
    /// </summary>
    [TestBlock(Name = "GetConfigurationState", Description = "Get the configuration state from Intel(R) ME")]
	public class GetConfigurationState : ITestBlock
    {
        #region Config Members
        MeEntity _configMeEntity;
        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }
        #endregion

        #region Properties
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }
        public ProvisioningState ConfigurationState { get; set; }
        #endregion

        public bool Exec(ref IResultLogger logger)
		{
			string provisioningState = string.Empty;
			logger.LogAction("Trying to get Configuration state");	
			
			// get the info
			RemoteSutInformation.UpdateMeInformation(_configMeEntity);
			// The refresh above goes through the backing field and this read goes through the
			// property, so both use the same entity and the refresh must come first.
			provisioningState = ConfigMeEntity.MeBlock.MeInfo.ProvisioningState;

			// log the info.
			string info = "";
			info += $"provisioning state: {provisioningState}\n";
			logger.LogResult(info);

            // Text that matches no case, and null, leave ConfigurationState unchanged from its
            // previous value. The step still returns true.
            if (provisioningState != null)
                switch (provisioningState)
                {
                    // Each state accepts two spellings; for example "Completed" and
                    // "PostProvisioning" both give PostProvisioning. The match is case-sensitive,
                    // so "completed" matches no case.
                    case "PostProvisioning":
                    case "Completed":
                        ConfigurationState = ProvisioningState.PostProvisioning;
                        break;
                    case "PreProvisioning":
                    case "NotStarted":
                        ConfigurationState = ProvisioningState.PreProvisioning;
                        break;
                    case "InProvisioning":
                    case "InProcess":
                        ConfigurationState = ProvisioningState.InProvisioning;
                        break;
                    case "None":
                        ConfigurationState = ProvisioningState.None;
                        break;
                }

			// The result is always true, so callers learn the outcome only from
			// ConfigurationState, which may still hold an earlier value.
			return true;
		}
	}
}
