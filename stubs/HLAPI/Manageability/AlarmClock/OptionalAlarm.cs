// Stand-in for the AMT High Level API (HLAPI): one alarm (a timed wake-up of the platform).
using System;

namespace Intel.Manageability.AlarmClock
{
    public class OptionalAlarm
    {
        public OptionalAlarm(string name, DateTime startTime, TimeZoneInfo timeZone, TimeSpan interval)
        {
            Name = name;
            StartTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(startTime, DateTimeKind.Unspecified), timeZone);
            Interval = interval;
        }

        public OptionalAlarm(string name, DateTime startTime, TimeZoneInfo timeZone, DeleteOptions deleteOptions)
        {
            Name = name;
            StartTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(startTime, DateTimeKind.Unspecified), timeZone);
            DeleteOnCompletion = deleteOptions == DeleteOptions.DeleteOnCompletion;
        }

        public string Name { get; }
        public DateTime StartTime { get; }
        public TimeSpan? Interval { get; }
        public bool DeleteOnCompletion { get; }
    }
}
