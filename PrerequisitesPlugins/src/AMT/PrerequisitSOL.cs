/*
 * Makes an AMT_SOL prerequisite discoverable through MEF. IsMatched turns false once
 * FeatureSelected names AMT_SOL. IsAvailable needs an ME block of full platform size and a
 * platform version of at least Comet_Lake.
 */
using ConfigCore.DataStructure.Entiteis;
using Prerequisites.Core;
using System.Linq;
using System.ComponentModel.Composition;
using ConfigMe.DataStructure.Blocks;
using PetsPowerDataStructure;

namespace Prerequisites.Plugins.AMT
{
    [Export(typeof(IPrerequisite))]
    [Prerequisit(DisplayToUser = true, DisplayName = "Intel® AMT SOL Support", IsSelected = true, Description = "Check if Intel® AMT SOL is supported in SUT, if unchecked SOL related tests will be hidden", Name = "AMT_SOL", Order = 4)]
    public class PrerequisitSOL : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return SupportSOL(entity);
        }

        private bool SupportSOL(SystemEntity systemEntity)
        {
            // The name is compared with exact, case-sensitive string equality, so an entry such as
            // "amt_sol" does not count.
            if (systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "AMT_SOL"))
                return false;

            return true;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            var meBlock = entity?.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;
            // The enum comparison also accepts every platform value ordered after Comet_Lake. A
            // null entity has already produced a null meBlock, so the method stops at the first
            // test.
            if (meBlock != null && meBlock.MEPlatformSize == PlatformSize.Full && entity != null && entity.SystemBlock.PlatformData.Platform >= APSCommon.General.PlatformVersion.Comet_Lake)
            {
                return true;
            }
            return false;
        }
    }
}
