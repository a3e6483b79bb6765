using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using Prerequisites.Core;
using System.ComponentModel.Composition;

namespace Prerequisites.Plugins.Configurations
{
    [PrerequisitAttribute(DisplayToUser = false, DisplayName = "IS Windows 10X", IsSelected = true, Name = "Configurations_Is_Windows10X")]
    [Export(typeof(IPrerequisite))]
    class PrerequisitIsWCOS : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // Starts true, so a missing publisher entry, or an OS other than MCFW (WCOS), still reports a
            // match; the entity argument is ignored.
            bool matched = true;

            var data = ConfigRepository.Instance.GetSelectedOrFirstEntity(EntityRole.SUT) as SystemEntity;

            if (data != null && data.SystemBlock.OsData.OsType == ConfigCore.DataStructure.Info.OsInfo.OSType.MCFW)
            {
                matched = false;
            }

            return matched;
        }

        /// <summary>
        /// Always false, whatever entity is passed.
        /// </summary>
        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }

    }
}
