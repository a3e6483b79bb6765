/*
 * Matches when the UseAPSHardwareRF-Kill flag in the HardwareRF-Kill section is off.
 * PrerequisitNOHardwareRFKill reads the same key and returns the opposite. IsAvailable always
 * returns false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Use APS to do HW RF Kill", Name = "Configurations_Use_APSHardwareRFKillExtension", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitHardwareRFKill : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool hardwareRfKillFlag = false;
            // TryParse accepts "true"/"false" ignoring case and surrounding whitespace. Anything
            // else leaves the flag false, so the prerequisite matches.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("HardwareRF-Kill", "UseAPSHardwareRF-Kill"), out hardwareRfKillFlag);

            return !hardwareRfKillFlag;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
