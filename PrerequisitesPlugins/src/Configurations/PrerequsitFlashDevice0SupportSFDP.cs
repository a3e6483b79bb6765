/*
 * Exports a hidden prerequisite that matches unless the automation parameters say flash device 0
 * supports SFDP. The entity argument is ignored, and the check is never offered to the user.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "FlashDevice0SupportSFDP", Name = "Flash_Device0_Support_SFDP", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequsitFlashDevice0SupportSFDP : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // Defaults to false when parsing fails, so a missing entry makes this return true.
            bool supportsSFDP = false;
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "IsFlashDevice0SupportSFDP"), out supportsSFDP);

            // For example, "True" returns false, while "False", "1" or a missing entry returns
            // true.
            return !supportsSFDP;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
