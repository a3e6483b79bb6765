/*
 * Takes its match result from the UseJumperConnector setting in the "SPI/PSS Automation" section,
 * and always reports itself as unavailable.
 */
using System.ComponentModel.Composition;
using Prerequisites.Core;
using ConfigCore.DataStructure.Entiteis;
using Utils;

namespace Prerequisites.Plugins.Configurations
{
    [PrerequisitAttribute(DisplayToUser = false, DisplayName = "No Use FDO jumper", IsSelected = true, Name = "Configurations_No_Use_FDO_Jamper")]
    [Export(typeof(IPrerequisite))]
    class PrerequsitNoFDOJamper : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isJamper;
            // bool.TryParse gives false for any text it cannot parse, so only a value reading
            // true, in any letter case, makes this match.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "UseJumperConnector"), out isJamper);
            return isJamper;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
