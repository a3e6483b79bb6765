// Stand-in for the AMT High Level API (HLAPI): the host's power state as the AMT sees it.
namespace Intel.Manageability.Power
{
    public enum PowerState
    {
        Unknown,
        On,
        Sleep,
        Hibernate,
        Off
    }
}
