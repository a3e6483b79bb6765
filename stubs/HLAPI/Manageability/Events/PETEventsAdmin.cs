// Stand-in for the AMT High Level API (HLAPI): PET subscriptions are the device's PETSubscription
// instances (Destination and the filter fields); the device sends its alerts to them.
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.Events
{
    internal class PETEventsAdmin : IPETEvents
    {
        private readonly AmtDevice _device;

        public PETEventsAdmin(AmtDevice device)
        {
            _device = device;
        }

        public uint GetNumOfSubscriptions()
        {
            return (uint)_device.Find(AmtDevice.SubscriptionClass).Count;
        }

        public void Subscribe(PETSubscription subscription)
        {
            if (string.IsNullOrEmpty(subscription?.Destination) || subscription.Filter == null)
                throw new ManageabilityException("Invalid PET subscription");
            var f = subscription.Filter;
            var s = new CimInstance(AmtDevice.SubscriptionClass);
            s["Destination"] = subscription.Destination;
            s["SenderID"] = ((int)subscription.SenderId).ToString();
            s["Filter"] = string.Join(",", f.SensorType, f.EventType, f.EventOffset, f.SourceType, f.Severity,
                                      f.SensorDevice, f.SensorNumber, f.Entity, f.EntityInstance, f.Data);
            _device.Add(s);
        }

        public void UnSubscribeAll()
        {
            _device.Remove(AmtDevice.SubscriptionClass);
        }
    }
}
