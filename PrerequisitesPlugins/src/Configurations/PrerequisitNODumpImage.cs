/*
 * Matches only when DumpImage in the DediProg section parses as true. PrerequisitDumpImage reads
 * ImageOptions instead, so the two results do not depend on each other. IsAvailable always returns
 * false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "NO Dump Image", Name = "Configurations_NO_Dump_Image", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitNODumpImage : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isDump = false;
            // A missing value or any text other than "true"/"false" leaves isDump false, so there
            // is no match.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("DediProg", "DumpImage"), out isDump);

            return isDump;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
