// Stand-in for the AMT High Level API (HLAPI): alarms kept in the device as
// IPS_AlarmClockOccurrence instances (ElementName, StartTime in UTC, Interval, DeleteOnCompletion).
using System.Globalization;
using HLAPI.Device;

namespace Intel.Manageability.AlarmClock
{
    internal class AlarmClockImpl : IAlarmClock
    {
        private const string Occurrence = "IPS_AlarmClockOccurrence";
        private readonly AmtDevice _device;

        public AlarmClockImpl(AmtDevice device)
        {
            _device = device;
        }

        public void CreateOrUpdateAlarms(AlarmClockList alarms)
        {
            foreach (var alarm in alarms.Alarms)
            {
                _device.Remove(new CimReference(Occurrence, new[] { new CimSelector("ElementName", alarm.Name) }));
                var instance = new CimInstance(Occurrence);
                instance["ElementName"] = alarm.Name;
                instance["StartTime"] = alarm.StartTime.ToString("o", CultureInfo.InvariantCulture);
                if (alarm.Interval.HasValue)
                    instance["Interval"] = alarm.Interval.Value.ToString();
                instance["DeleteOnCompletion"] = alarm.DeleteOnCompletion ? "true" : "false";
                _device.Add(instance);
            }
        }

        public void DeleteAllAlarms()
        {
            _device.Remove(Occurrence);
        }
    }
}
