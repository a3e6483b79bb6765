// Stand-in for the AMT High Level API (HLAPI): the AMT clock kept as the device's
// AMT_TimeSynchronizationService Offset (seconds the AMT runs ahead of this machine's UTC clock).
using System;
using System.Globalization;
using HLAPI.Device;

namespace Intel.Manageability.TimeSynchronization
{
    internal class TimeSynchronizationImpl : ITimeSynchronization
    {
        private const string Service = "AMT_TimeSynchronizationService";
        private readonly AmtDevice _device;

        public TimeSynchronizationImpl(AmtDevice device)
        {
            _device = device;
        }

        public DateTime GetNetworkTime()
        {
            double.TryParse(_device.Get(Service, "Offset"), NumberStyles.Float, CultureInfo.InvariantCulture, out double offset);
            return DateTime.UtcNow.AddSeconds(offset);
        }

        public void SetUtcNetworkTime()
        {
            _device.Set(Service, "Offset", 0);
        }
    }
}
