// Stand-in for the AMT High Level API (HLAPI): the host OS power state read from the AMT.
namespace Intel.Manageability.Power
{
    public class OSPowerState
    {
        public OSPowerState(PowerSavingState powerSavingState)
        {
            PowerSavingState = powerSavingState;
        }

        public PowerSavingState PowerSavingState { get; }
    }
}
