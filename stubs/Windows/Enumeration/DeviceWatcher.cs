// Stand-in for Windows.Devices.Enumeration.DeviceWatcher (WinRT, not served): enumerates the PnP
// sensor devices matching a filter. This machine has no PnP sensor devices beyond the default
// sensors, so Start reports none and then completes.
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Devices.Enumeration
{
    public sealed class DeviceWatcher
    {
        internal DeviceWatcher(string aqsFilter)
        {
            AqsFilter = aqsFilter;
        }

        public string AqsFilter { get; private set; }

        public event TypedEventHandler<DeviceWatcher, DeviceInformation> Added;
        public event TypedEventHandler<DeviceWatcher, object> EnumerationCompleted;

        public void Start()
        {
            Task.Run(() =>
            {
                var handler = EnumerationCompleted;
                if (handler != null)
                {
                    handler(this, null);
                }
            });
        }

        public void Stop()
        {
        }
    }
}
