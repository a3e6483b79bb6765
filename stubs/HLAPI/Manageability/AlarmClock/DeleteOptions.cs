// Stand-in for the AMT High Level API (HLAPI): whether a one-time alarm is removed once it ran.
namespace Intel.Manageability.AlarmClock
{
    public enum DeleteOptions
    {
        NoDelete,
        DeleteOnCompletion
    }
}
