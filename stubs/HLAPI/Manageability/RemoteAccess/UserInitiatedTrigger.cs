// Stand-in for the AMT High Level API (HLAPI): the tunnel opened when the user asks for it, from the
// interfaces the permission allows.
namespace Intel.Manageability.RemoteAccess
{
    public class UserInitiatedTrigger : Trigger
    {
        public UserInitiatedTrigger(uint tunnelLifeTime, UserInitiatedPermission permission) : base(tunnelLifeTime)
        {
            Permission = permission;
        }

        public UserInitiatedPermission Permission { get; }

        internal override string PolicyRuleName => "User Initiated";
        internal override int TriggerIndex => 0;
    }
}
