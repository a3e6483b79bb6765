/*
 * Decides DS3 support from the entity's low-power settings and platform type. IsMatched delegates
 * to SupportDS3. IsAvailable always returns true.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using PowerDataStructure;
    using PetsPowerDataStructure;

    /// <summary>
    /// DS3 low power capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "Supports DS3", Name = "Power_DS3", IsSelected = false, Description = "Flag the test item to require the DS3 support as a power state in the SUT", DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitDS3 : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportDS3(entity);
        }

        /// <summary>
        /// Returns true when low power is Enable and the BIOS policy is anything but DS23, or when
        /// low power is Disable on a non-Server platform. For example, Enable with DS23 gives
        /// false, and Disable on Server gives false. SystemBlock, PlatformData and LowPower are
        /// read without null checks and must be set.
        /// </summary>
        private bool SupportDS3(SystemEntity systemEntity)
        {
            if ((systemEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.Enable && systemEntity.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios != LowPowerPolicy.DS23) ||
                (systemEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.Disable && systemEntity.SystemBlock.PlatformData.PlatformType != PlatformType.Server))
            {
                return true;
            }

            return false;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return true;
        }
    }
}
