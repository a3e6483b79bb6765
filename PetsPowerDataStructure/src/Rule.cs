using System;
using PowerDataStructure;

namespace PetsPowerDataStructure
{
    /// <summary>
    /// One row of a platform's power rules file: the conditions (a power operation, source, policy,
    /// platform...) under which the platform is expected to reach a state or firmware status. A
    /// condition left at its zero value matches anything.
    /// </summary>
    [Serializable]
    public class Rule
    {
        public PowerOperation PowerOperations { get; set; }
        public PowerSource PowerSources { get; set; }
        public PowerPackage PowerPolicies { get; set; }
        public PlatformSize PlatformSizes { get; set; }
        public PlatformType SystemPlatformTypes { get; set; }
        public LowPowerPolicy LowPowerPolicies { get; set; }
        public LowPowerConfiguration LowPowerConfigurations { get; set; }
        public PowerSource LowPowerSourcePolicies { get; set; }
        public SystemState PreviousSystemState { get; set; }
        public bool FullFunctional { get; set; }
        public SystemState ExpectedSystemState { get; set; }
        public DeepSleepState ExpectedDeepSleepState { get; set; }
        public string ExpectedFWSTS { get; set; }
    }
}
