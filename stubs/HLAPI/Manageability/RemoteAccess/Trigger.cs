// Stand-in for the AMT High Level API (HLAPI): a remote access policy: what opens the tunnel, for how
// long (minutes), and the addresses of the MPSs it uses (primary, secondary).
namespace Intel.Manageability.RemoteAccess
{
    public abstract class Trigger
    {
        protected Trigger(uint tunnelLifeTime)
        {
            TunnelLifeTime = tunnelLifeTime;
        }

        public uint TunnelLifeTime { get; }

        public string[] MPServersAddress { get; } = new string[2];

        /// <summary>The policy rule's name and trigger number in the firmware.</summary>
        internal abstract string PolicyRuleName { get; }
        internal abstract int TriggerIndex { get; }
    }
}
