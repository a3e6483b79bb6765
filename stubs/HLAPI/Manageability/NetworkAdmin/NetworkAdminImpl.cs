// Stand-in for the AMT High Level API (HLAPI): network settings kept in the device's
// AMT_GeneralSettings.
using HLAPI.Device;

namespace Intel.Manageability.NetworkAdmin
{
    internal class NetworkAdminImpl : INetworkAdmin
    {
        private const string General = "AMT_GeneralSettings";
        private readonly AmtDevice _device;

        public NetworkAdminImpl(AmtDevice device)
        {
            _device = device;
        }

        public void GetGeneralSetting(ref NetworkSettings settings)
        {
            settings = settings ?? new NetworkSettings();
            settings.PingResponseEnabled = _device.Get(General, "PingResponseEnabled") == "true";
        }

        public void SetGeneralSetting(NetworkSettings settings)
        {
            _device.Set(General, "PingResponseEnabled", settings.PingResponseEnabled);
        }
    }
}
