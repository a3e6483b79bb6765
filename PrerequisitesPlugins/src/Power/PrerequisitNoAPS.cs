/*
 * Matches when the entity's APS provider type is anything other than ePowerGadget, the reverse of
 * PrerequisitAPS. IsAvailable always returns true.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using PetsPowerDataStructure;

    [PrerequisitAttribute(DisplayName = "APS Not Supported", Name = "Power_NO_APS", Description = "Flag the test item to not require the APS support", DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitNoAPS : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // entity.DeviceBlock.Aps is dereferenced directly, so none of these may be null.
            if (entity.DeviceBlock.Aps.ProviderType == PowerProviderType.ePowerGadget)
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
