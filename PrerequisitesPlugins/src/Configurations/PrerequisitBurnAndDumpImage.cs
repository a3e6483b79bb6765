/*
 * Reads the BurnImage and DumpImage flags from the ImageOptions section of AutomationParameters to
 * decide whether this prerequisite matches. The class is exported through MEF as an IPrerequisite,
 * and IsAvailable always returns false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Burn And Dump Image", Name = "Configurations_Use_Dump_And_Burn_Image", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitBurnAndDumpImage : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isBurn = true;
            // bool.TryParse sets isBurn to false when the value is missing, empty or not
            // "true"/"false". In that case the method returns true on the next check, and
            // DumpImage is never read.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("ImageOptions", "BurnImage"), out isBurn);

            if (!isBurn)
            {
                return true;
            }

            bool isDump = true;
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("ImageOptions", "DumpImage"), out isDump);

            return !isDump && !isBurn;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
