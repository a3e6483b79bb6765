/*
 * Decides the prerequisite registered as "Power_S3". IsMatched checks whether that name is among
 * the selected features. IsAvailable filters by platform version and type. PrerequisiteIG returns
 * the opposite match.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.Linq;
    using System.ComponentModel.Composition;
    using PowerDataStructure;
    using APSCommon.General;

    /// <summary>
    /// S3 capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "S0 Low Power Idle State (S0ix)", Name = "Power_S3", Order = 1, IsSelected = false, Description = "Check if S0ix is supported in SUT, if unchecked S0ix related tests will be hidden and S3 related tests will appear", DisplayToUser = true)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisiteS3 : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportS3(entity);
        }

        /// <summary>
        /// Returns true only when an entry with this class's own Name is in FeatureSelected. An
        /// empty list gives false.
        /// </summary>
        private bool SupportS3(SystemEntity systemEntity)
        {
            if (systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_S3"))
            {
                return true;
            }

            return false;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            // S3 starts from Winmin
            if (entity?.SystemBlock?.PlatformData?.Platform >= PlatformVersion.WINMin)
            {
                // Client platforms pass at WINMin or later, while Server platforms must also
                // compare at or above WIN11. A null chain makes each comparison false.
                if ((entity?.SystemBlock?.PlatformData?.PlatformType == PlatformType.Client) ||
                (entity?.SystemBlock?.PlatformData?.PlatformType == PlatformType.Server && entity?.SystemBlock?.PlatformData?.Platform >= PlatformVersion.WIN11))
                {
                    // WIN10 is excluded even when the earlier checks pass. For example, a Client
                    // platform on WIN10 is unavailable.
                    if (entity?.SystemBlock?.PlatformData?.Platform != PlatformVersion.WIN10)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
