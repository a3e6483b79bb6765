/*
 * Matches only when UseAPSHardwareRF-Kill in the HardwareRF-Kill section parses as true. This is
 * the opposite of PrerequisitHardwareRFKill's result for the same key. IsAvailable always returns
 * false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Use APS to do HW RF Kill", Name = "Configurations_NO_APSHardwareRFKillExtension", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitNOHardwareRFKill : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool hardwareRfKillFlag = false;
            // An absent or unparsable value leaves the flag false, and the method returns false.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("HardwareRF-Kill", "UseAPSHardwareRF-Kill"), out hardwareRfKillFlag);

            return hardwareRfKillFlag;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
