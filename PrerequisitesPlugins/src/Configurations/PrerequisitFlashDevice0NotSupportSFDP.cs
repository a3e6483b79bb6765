/*
 * Exports a prerequisite that is never shown to the user and whose match result depends only on
 * the automation parameters, never on the entity passed in.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "FlashDevice0NotSupportSFDP", Name = "Flash_Device0_Not_Support_SFDP", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitFlashDevice0NotSupportSFDP : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // Defaults to false when parsing fails. This returns the raw IsFlashDevice0SupportSFDP
            // value, the inverse of the SFDP-support check.
            bool supportsSFDP = false;
            // Parsing ignores case and surrounding whitespace, so "TRUE" counts, while "1" or
            // "yes" leaves the value false.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "IsFlashDevice0SupportSFDP"), out supportsSFDP);

            return supportsSFDP;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
