/*
 * Decides the Wake on LAN prerequisite. IsMatched looks for "Power_WoL" among the selected
 * features. IsAvailable requires a wired-capable network interface and a qualifying platform
 * version.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.Linq;
    using System.ComponentModel.Composition;
    using APSCommon.General;
    using ConfigCore.DataStructure.Info;

    /// <summary>
    /// WoL capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "Wake on LAN (WoL)", Name = "Power_WoL", Order = 5, IsSelected = true, Description = "Check if WoL is supported in SUT, if unchecked WoL related tests will be hidden", DisplayToUser = true)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitWoL : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportWoL(entity);
        }

        /// <summary>
        /// Returns false when an entry named "Power_WoL", this class's own Name, is selected, and
        /// true otherwise, including for an empty list.
        /// </summary>
        private bool SupportWoL(SystemEntity systemEntity)
        {
            if (systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_WoL"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// NetworkSkuData is read with "." rather than "?.", so it must be non-null whenever
        /// SystemBlock is. A null entity or SystemBlock yields null and fails every interface
        /// comparison.
        /// </summary>
        public bool IsAvailable(SystemEntity entity)
        {
            // Wake up function depends on DUT's NIC implementation
            if (entity?.SystemBlock?.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_ONLY ||
                entity?.SystemBlock?.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS ||
                entity?.SystemBlock?.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)
            {
                // Requires the platform to compare at or above WIN8 and then excludes WIN10 and
                // WIN11. For example, a wired-only SUT on WIN11 is unavailable. A null
                // PlatformData makes the comparison false.
                if (entity?.SystemBlock?.PlatformData?.Platform >= PlatformVersion.WIN8)
                {
                    if (entity?.SystemBlock?.PlatformData?.Platform != PlatformVersion.WIN10 &&
                        entity?.SystemBlock?.PlatformData?.Platform != PlatformVersion.WIN11)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
