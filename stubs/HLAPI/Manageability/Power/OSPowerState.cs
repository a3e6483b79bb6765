// Stand-in for the AMT High Level API (HLAPI): the host OS power state read from the AMT.
namespace Intel.Manageability.Power
{
    public class OSPowerState
    {
        public OSPowerState(PowerState powerState, PowerSavingState powerSavingState)
        {
            PowerState = powerState;
            PowerSavingState = powerSavingState;
        }

        public PowerState PowerState { get; }
        public PowerSavingState PowerSavingState { get; }
    }
}
