/*
 * Matches when UseJumperConnector in the "SPI/PSS Automation" section is not true. The class is
 * exported through MEF as an IPrerequisite and always reports itself unavailable.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Use FDO jumper", Name = "Configurations_Use_FDO_Jamper", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequsitFDOJamper : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isJamper = false;
            // A missing or unparsable value parses as false, so the method returns true.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "UseJumperConnector"), out isJamper);

            return !isJamper;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
