/*
 * Decides DS4 support from the entity's low-power settings and platform type. IsMatched delegates
 * to SupportDS4. IsAvailable always returns true.
 */
namespace Prerequisites.Plugins.Power
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using PowerDataStructure;
    using PetsPowerDataStructure;

    /// <summary>
    /// DS4 low power capability
    /// </summary>
    [PrerequisitAttribute(DisplayName = "Supports DS4", Name = "Power_DS4", IsSelected = false, Description = "Flag the test item to require the DS4 support as a power state in the SUT", DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    public class PrerequisitDS4 : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            return this.SupportDS4(entity);
        }

        /// <summary>
        /// Returns true when low power is Enable and the BIOS policy equals DS5, or when low power
        /// is Disable on a non-Server platform. For example, Enable with DS23 gives false, and
        /// Disable on Client gives true. SystemBlock, PlatformData and LowPower must be non-null.
        /// </summary>
        private bool SupportDS4(SystemEntity systemEntity)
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
