/*
 * Matches when the BurnImage flag in the ImageOptions section is not true. The class is exported
 * through MEF as an IPrerequisite and always reports itself unavailable.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Burn Image", Name = "Configurations_Use_Burn_Image", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitBurnImage : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isBurn = true;
            // A missing or unparsable value makes TryParse set isBurn to false, so the method
            // returns true.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("ImageOptions", "BurnImage"), out isBurn);
            return !isBurn;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
