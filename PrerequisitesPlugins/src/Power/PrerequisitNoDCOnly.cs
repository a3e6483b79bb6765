/*
 * Matches when the "Power_DC" prerequisite appears among the entity's selected features. This is
 * the opposite of PrerequisitDC.IsMatched. It reports availability on Client platforms at WINMin
 * or later.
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
    [PrerequisitAttribute(DisplayName = "No DC-only Power State", Name = "Power_NO_DC_Only", IsSelected = true, Order = 2, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitNoDCOnly : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // An empty FeatureSelected list gives false. Duplicate "Power_DC" entries give the
            // same result as one entry.
            if (entity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_DC"))
            {
                return true;
            }

            return false;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            // Availability uses the same platform test as PrerequisitDC.IsAvailable, so the two
            // prerequisites are offered together.
            if (entity?.SystemBlock?.PlatformData?.Platform >= PlatformVersion.WINMin && entity.SystemBlock.PlatformData.PlatformType == PlatformType.Client)
            {
                return true;
            }

            return false;
        }
    }
}
