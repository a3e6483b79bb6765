// Stand-in for the AMT High Level API (HLAPI): general facts read from the device
// (AMT_GeneralSettings, CIM_SoftwareIdentity).
using HLAPI.Device;

namespace Intel.Manageability.GeneralInfo
{
    internal class GeneralInfoAdmin : IGeneralInfo
    {
        private readonly AmtDevice _device;

        public GeneralInfoAdmin(AmtDevice device)
        {
            _device = device;
        }

        /// <summary>
        /// The AMT's host name joined with its domain name; the device holds one FQDN.
        /// </summary>
        public string GetFQDN(FQDN which)
        {
            string host = _device.Get("AMT_GeneralSettings", "HostName") ?? string.Empty;
            string domain = _device.Get("AMT_GeneralSettings", "DomainName");
            return string.IsNullOrEmpty(domain) ? host : host + "." + domain;
        }

        public string GetCoreVersion()
        {
            return Identity("AMT FW Core Version");
        }

        /// <summary>
        /// The core version with the build number as its fourth part.
        /// </summary>
        public System.Version GetFWVersion()
        {
            return System.Version.Parse(GetCoreVersion() + "." + Identity("Build Number"));
        }

        public HLAPI.GeneralInfo.SKU GetSkuVersion()
        {
            return new HLAPI.GeneralInfo.SKU(uint.Parse(Identity("Sku")));
        }

        private string Identity(string instanceId)
        {
            return _device.Find("CIM_SoftwareIdentity", new[] { new CimSelector("InstanceID", instanceId) }).Find(i => true)?["VersionString"];
        }
    }
}
