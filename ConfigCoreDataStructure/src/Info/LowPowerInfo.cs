/*
 * Holds low-power settings and derives DeepSxEnabled from the configuration and the BIOS policy.
 */
using System;
using PetsPowerDataStructure;
using PowerDataStructure;

namespace ConfigCore.DataStructure.Info
{    
    [Serializable]
    public class LowPowerInfo
    {
        /// <summary>
        /// True only when LowPowerEnabled is Enabled and the BIOS policy is neither DIS nor the
        /// enum's zero value; for example, Enabled with DIS gives false.
        /// </summary>
        public bool DeepSxEnabled
        {
            get
            {
                return LowPowerEnabled == LowPowerConfiguration.Enabled &&
                       LowPowerPolicyInBios != LowPowerPolicy.DIS &&
                       LowPowerPolicyInBios != default(LowPowerPolicy);
            }
        }

        public LowPowerConfiguration LowPowerEnabled { get; set; }

        public LowPowerPolicy LowPowerPolicyInBios { get; set; }

        public PowerSource LowPowerSourcePolicy { get; set; }
    }
}
