/*
 * Matches when UseLANSwitch in the LANSwitch section is not true. PrerequisitNoLANSwitch reads the
 * same key and returns the opposite result. IsAvailable always returns false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Use LAN Switch", Name = "Configurations_Use_LANSwitch", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitLANSwitch : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isLANSwitch = false;
            // A missing or unparsable value parses as false, so the method returns true.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("LANSwitch", "UseLANSwitch"), out isLANSwitch);

            return !isLANSwitch;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
