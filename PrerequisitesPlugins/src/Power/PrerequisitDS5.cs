/*
 * Decides DS5 support from the entity's low-power settings and platform type. IsMatched delegates
 * to SupportDS5. IsAvailable always returns true.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using PowerDataStructure;
    using PetsPowerDataStructure;

    /// <summary>
    /// DS5 low power capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "Supports DS5", Name = "Power_DS5", IsSelected = false, Description = "Flag the test item to require the DS5 support as a power state in the SUT", DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitDS5 : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportDS5(entity);
        }

        /// <summary>
        /// Returns true when low power is Enable with BIOS policy DS5, or when low power is Disable
        /// on any platform type other than Server. For example, Enable with DS23 gives false, and
        /// Disable on Server gives false. The property chain is read without null checks.
        /// </summary>
        private bool SupportDS5(SystemEntity systemEntity)
        {
            if ((systemEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.Enable && systemEntity.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.DS5) ||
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
