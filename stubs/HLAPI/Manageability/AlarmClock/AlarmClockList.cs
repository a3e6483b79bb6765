// Stand-in for the AMT High Level API (HLAPI): the alarms handed to the AMT in one call.
using System.Collections.Generic;

namespace Intel.Manageability.AlarmClock
{
    public class AlarmClockList
    {
        public AlarmClockList(List<OptionalAlarm> alarms)
        {
            Alarms = alarms;
        }

        public List<OptionalAlarm> Alarms { get; }
    }
}
