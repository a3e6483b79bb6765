// Stand-in for the AMT High Level API (HLAPI): the tunnel opened when the platform raises an alert.
namespace Intel.Manageability.RemoteAccess
{
    public class AlertTrigger : Trigger
    {
        public AlertTrigger(uint tunnelLifeTime) : base(tunnelLifeTime)
        {
        }

        internal override string PolicyRuleName => "Alert";
        internal override int TriggerIndex => 1;
    }
}
