/*
 * Decides a prerequisite that is exported through MEF as an IPrerequisite. IsMatched ignores its
 * argument and returns true only when the repository's selected or first SUT entity is a
 * SystemEntity whose OS type is MCFW. IsAvailable always returns false.
 */
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using Prerequisites.Core;
using System.ComponentModel.Composition;

namespace Prerequisites.Plugins.Configurations
{
    [PrerequisitAttribute(DisplayToUser = false, DisplayName = "Not Windows 10X", IsSelected = true, Name = "Configurations_Not_Windows10X")]
    [Export(typeof(IPrerequisite))]
    class PrerequisiteNotWCOS : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool matched = false;

            // The as cast gives null both when no entity is found and when the entity is not a
            // SystemEntity, so either case leaves the result false.
            var data = ConfigRepository.Instance.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity;

            // No publisher entry, or an OS other than MCFW (WCOS), leaves the result false.
            if (data != null&&data.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.MCFW)
            {
                matched = true;

            }

            return matched;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
