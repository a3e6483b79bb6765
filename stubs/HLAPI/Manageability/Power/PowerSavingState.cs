// Stand-in for the AMT High Level API (HLAPI): the host OS power state as the AMT sees it.
namespace Intel.Manageability.Power
{
    public enum PowerSavingState
    {
        Unknown,
        FullPower,
        Sleep,
        Hibernate,
        Off
    }
}
