/*
 * Matches when the entity's APS provider type is ePowerGadget. PrerequisitNoAPS returns the
 * reverse for the same entity. IsAvailable always returns true.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using PetsPowerDataStructure;

    [PrerequisitAttribute(DisplayName = "APS Supported", Name = "Power_APS", Description = "Flag the test item to require the APS support", DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitAPS : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // entity, DeviceBlock and Aps are read without null checks, so all three must be
            // non-null here.
            if (entity.DeviceBlock.Aps.ProviderType == PowerProviderType.ePowerGadget)
            {
                return true;
            }
            return false;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return true;
        }
    }
}
