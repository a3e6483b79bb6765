using PowerDataStructure;
using PetsPowerDataStructure;
using APSCommon.General;


namespace MePower.DataStructure
{
    /// <summary>
    /// Define all essential parameters for predicting the expected ME state according to specific ME trigger.
    /// </summary>
    public struct MeRule
    {
        /// <summary>
        /// Null on any of these arrays means the rule matches every value for that field.
        /// </summary>
        public MeOperation[] MeOperations { get; set; }
        /// <summary>
        /// Entries are matched by bitwise overlap, so one entry may combine several states with |.
        /// </summary>
        public SystemState[] SystemStates { get; set; }
        public PowerPackage[] PowerPolicies { get; set; }

        public MeConnectivity ExpectedMeConnectivity { get; set; }
        public MeState ExpectedMeSignal { get; set; }
    } 
}
