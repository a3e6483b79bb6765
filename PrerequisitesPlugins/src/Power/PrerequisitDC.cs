/*
 * Decides the DC-only power prerequisite from the entity's selected features and its platform
 * data. IsMatched and IsAvailable work independently, and PrerequisitNoDCOnly returns the opposite
 * match for the same entity.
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
    /// DC power state
    /// </summary>
    [PrerequisitAttribute(DisplayName = "DC-only Power State", Name = "Power_DC", IsSelected = true, Order = 2, Description = "Check if a battery is connected to SUT, if unchecked DC related tests will be hidden", DisplayToUser = true)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitDC : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportDC(entity);
        }

        /// <summary>
        /// Checks whether an entry with this prerequisite's own Name, "Power_DC", is in
        /// FeatureSelected. If it is, the result is false; otherwise, including an empty list, the
        /// result is true.
        /// </summary>
        private bool SupportDC(SystemEntity systemEntity)
        {
            if (systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_DC"))
            {
                return false;
            }

            return true;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            // If entity, SystemBlock or PlatformData is null, the null-conditional chain yields
            // null. A lifted >= or == against null is false, so such an entity is reported
            // unavailable instead of throwing.
            if (entity?.SystemBlock?.PlatformData?.Platform >= PlatformVersion.WINMin && entity?.SystemBlock?.PlatformData?.PlatformType == PlatformType.Client)
            {
                return true;
            }

            return false;
        }
    }
}
