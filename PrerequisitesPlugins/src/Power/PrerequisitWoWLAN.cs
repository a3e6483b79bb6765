/*
 * Decides the Wake on Wireless LAN prerequisite. IsMatched looks for "Power_WoWLAN" among the
 * selected features. IsAvailable requires a wireless-capable interface and a qualifying platform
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
    /// WoWLAN capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "Wake on Wireless LAN (WoWLAN)", Name = "Power_WoWLAN", Order = 6, IsSelected = false, Description = "Check if WoWLAN is supported in SUT, if unchecked WoWLAN related tests will be hidden", DisplayToUser = true)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitWoWLAN : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportWoWLAN(entity);
        }

        /// <summary>
        /// Returns false when an entry named "Power_WoWLAN" is selected, and true otherwise,
        /// including when FeatureSelected is empty.
        /// </summary>
        private bool SupportWoWLAN(SystemEntity systemEntity)
        {
            if (systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_WoWLAN"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// NetworkSkuData is dereferenced without "?.", so it must be set whenever SystemBlock is.
        /// A null entity or SystemBlock makes every interface comparison false.
        /// </summary>
        public bool IsAvailable(SystemEntity entity)
        {
            // Wake up function depends on DUT's NIC implementation
            if (entity?.SystemBlock?.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY ||
                entity?.SystemBlock?.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS ||
                entity?.SystemBlock?.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)
            {
                // All three comparisons must hold. For example, WIRELESS_ONLY on WIN10 or WIN11 is
                // unavailable, and a null PlatformData makes the >= check false.
                if (entity?.SystemBlock?.PlatformData?.Platform >= PlatformVersion.WIN8 &&
                    entity?.SystemBlock?.PlatformData?.Platform != PlatformVersion.WIN10 &&
                    entity?.SystemBlock?.PlatformData?.Platform != PlatformVersion.WIN11)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
