// Stand-in for the AMT High Level API (HLAPI): whether a remote screen blanking session runs.
namespace Intel.Manageability.KVM
{
    public enum BlankingScreenState
    {
        Terminated = 0,
        Active = 1
    }
}
