/*
 * Matches when the DumpImage flag in the ImageOptions section is not true. The class is exported
 * through MEF as an IPrerequisite and always reports itself unavailable.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Dump Image", Name = "Configurations_Use_Dump_Image", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitDumpImage : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isDump = false;
            // TryParse accepts "true" or "false" in any case. Any other text, or no value, leaves
            // isDump false, and the method returns true.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("ImageOptions", "DumpImage"), out isDump);

            return !isDump;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
