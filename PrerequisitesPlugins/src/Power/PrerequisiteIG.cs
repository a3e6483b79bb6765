/*
 * Matches when "Power_S3" is not among the entity's selected features. That is the opposite of
 * PrerequisiteS3.IsMatched for the same entity. IsAvailable always returns true.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.Linq;
    using System.ComponentModel.Composition;

    /// <summary>
    /// IG capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "Supports IG", Name = "Power_IG", IsSelected = false, Description = "Flag the test item to require the IG support", DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisiteIG : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // FeatureSelected must be non-null, and an empty list gives true.
            if (entity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_S3"))
            {
                return false;
            }

            return true;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return true;
        }
    }
}
