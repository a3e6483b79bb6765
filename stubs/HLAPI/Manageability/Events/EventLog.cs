// Stand-in for the AMT High Level API (HLAPI): the event log is the device's AMT_EventLogEntry
// instances (oldest first); a frozen log takes no new entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HLAPI.Device;

namespace Intel.Manageability.Events
{
    internal class EventLog : IEventLog
    {
        private readonly AmtDevice _device;

        public EventLog(AmtDevice device)
        {
            _device = device;
        }

        public List<Record> GetAllRecords()
        {
            return _device.Find(AmtDevice.LogClass)
                .Select(e => new Record(PetAlert.Parse(e["Record"]), DateTime.Parse(e["TimeStamp"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)))
                .ToList();
        }

        public bool IsLogFrozen()
        {
            return _device.LogFrozen;
        }

        public void FreezeLog(bool freeze)
        {
            _device.LogFrozen = freeze;
        }

        public void ClearLog()
        {
            _device.Remove(AmtDevice.LogClass);
        }
    }
}
