// Stand-in for the AMT High Level API (HLAPI): the alert interfaces over the device.
using HLAPI.Device;

namespace Intel.Manageability.Events
{
    internal class EventsAdmin : IEvents
    {
        public EventsAdmin(AmtDevice device)
        {
            PETEvents = new PETEventsAdmin(device);
            Log = new EventLog(device);
        }

        public IPETEvents PETEvents { get; }
        public IEventLog Log { get; }
    }
}
