/*
 * Defines a prerequisite that MEF discovers as an IPrerequisite. IsMatched is true unless the
 * system's FeatureSelected list already holds an entry named AMT_KVM. IsAvailable is true only for
 * a full-size ME block on a platform at or above Comet_Lake.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using Prerequisites.Core;
using System.ComponentModel.Composition;
using System.Linq;
using PetsPowerDataStructure;

namespace Prerequisites.Plugins.AMT
{
    [Export(typeof(IPrerequisite))]
    [Prerequisit(DisplayToUser = true, DisplayName = "Intel® AMT KVM Support", IsSelected = true, Description = "Check if Intel® AMT KVM is supported in SUT, if unchecked KVM related tests will be hidden", Name = "AMT_KVM", Order = 3)]
    public class PrerequisitKVM : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return SupportKVM(entity);
        }

        private bool SupportKVM(SystemEntity systemEntity)
        {
            // One AMT_KVM entry is enough to return false, and an empty list returns true.
            if (systemEntity.SystemBlock.FeatureSelected.Any(r => r.PrerequisitName == "AMT_KVM"))
                return false;

            return true;

        }

        public bool IsAvailable(SystemEntity entity)
        {
            // A null entity, or a block that is missing or not a MeBlock, leaves meBlock null, so
            // the method returns false.
            var meBlock = entity?.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;
            if (meBlock != null && meBlock.MEPlatformSize == PlatformSize.Full && entity != null && entity.SystemBlock.PlatformData.Platform >= APSCommon.General.PlatformVersion.Comet_Lake)
            {
                return true;
            }
            return false;
        }
    }
}
