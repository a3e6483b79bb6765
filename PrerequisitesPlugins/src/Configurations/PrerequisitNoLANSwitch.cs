/*
 * Matches only when UseLANSwitch in the LANSwitch section parses as true. For the same key it is
 * the opposite of PrerequisitLANSwitch. IsAvailable always returns false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "No Use LAN Switch", Name = "Configurations_No_Use_LANSwitch", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitNoLANSwitch : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isLANSwitch = false;
            // A missing or unparsable value leaves isLANSwitch false, so there is no match.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("LANSwitch", "UseLANSwitch"), out isLANSwitch);

            return isLANSwitch;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
