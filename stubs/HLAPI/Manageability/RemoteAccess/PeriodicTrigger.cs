// Stand-in for the AMT High Level API (HLAPI): the tunnel opened on a schedule, every interval or daily.
using System;

namespace Intel.Manageability.RemoteAccess
{
    public class PeriodicTrigger : Trigger
    {
        public PeriodicTrigger(uint tunnelLifeTime, TimeSpan interval) : base(tunnelLifeTime)
        {
        }

        public PeriodicTrigger(uint tunnelLifeTime, DailyInterval daily) : base(tunnelLifeTime)
        {
        }

        internal override string PolicyRuleName => "Periodic";
        internal override int TriggerIndex => 2;
    }
}
