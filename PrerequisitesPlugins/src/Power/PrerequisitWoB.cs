/*
 * Matches when neither Wake on LAN nor Wake on Wireless LAN is among the entity's selected
 * features. The class is exported through MEF as an IPrerequisite and is always available.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.Linq;
    using System.ComponentModel.Composition;

    /// <summary>
    /// WoL or Wow lan capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "Supports WoL or WoWlan", Name = "Power_WoB", IsSelected = false, Description = "Flag the test item to require Support WoL or WoWlan", DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitWoB : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportWoB(entity);
        }

        private bool SupportWoB(SystemEntity systemEntity)
        {
            // Either name is enough to give false. For example, if only "Power_WoWLAN" is
            // selected, the result is false, and an empty list gives true.
            if (systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_WoL") ||
                systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "Power_WoWLAN"))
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
