// Stand-in for the AMT High Level API (HLAPI): the feature interfaces of one AMT, each reading and
// writing the in-memory device.
using HLAPI.Device;

namespace Intel.Manageability
{
    internal class AMTInstance : IAMTInstance
    {
        private readonly AmtDevice _device;

        public AMTInstance(AmtDevice device)
        {
            _device = device;
            GeneralInfo = new GeneralInfo.GeneralInfoAdmin(device);
            PowerPackages = new PowerPackages.PowerPackagesAdmin(device);
            Config = new AMTConfig(device);
            Events = new Events.EventsAdmin(device);
            HardwareAsset = new HardwareAssets.HardwareAssetAdmin(device);
            KVMSetup = new KVM.KVMSetup(device);
            UserConsent = new UserConsent.UserConsentAdmin(device);
            BootControl = new BootControl.BootControlAdmin(device);
            Power = new Power.PowerAdmin(device);
            RemoteAccess = new RemoteAccess.RemoteAccessAdmin(device);
            RedirectionSOL = new Redirection.RedirectionAdmin(device, Redirection.RedirectionAdmin.Sol);
            RedirectionIDER = new Redirection.RedirectionAdmin(device, Redirection.RedirectionAdmin.Ider);
        }

        public uint MajorVersion => VersionPart(0);
        public uint MinorVersion => VersionPart(1);

        private uint VersionPart(int index)
        {
            var parts = (GeneralInfo.GetCoreVersion() ?? string.Empty).Split('.');
            return parts.Length > index && uint.TryParse(parts[index], out var v) ? v : 0;
        }

        public GeneralInfo.IGeneralInfo GeneralInfo { get; }
        public PowerPackages.IPowerPackages PowerPackages { get; }
        public IAMTConfig Config { get; }
        public Events.IEvents Events { get; }
        public HardwareAssets.IHardwareAsset HardwareAsset { get; }
        public KVM.IKVMSetup KVMSetup { get; }
        public UserConsent.IUserConsent UserConsent { get; }
        public BootControl.IBootControl BootControl { get; }
        public Power.IPower Power { get; }
        public RemoteAccess.IRemoteAccess RemoteAccess { get; }
        public Redirection.IRedirectionSOL RedirectionSOL { get; }
        public Redirection.IRedirectionIDER RedirectionIDER { get; }
        public AlarmClock.IAlarmClock AlarmClock => new AlarmClock.AlarmClockImpl(_device);
        public TimeSynchronization.ITimeSynchronization TimeSynchronization => new TimeSynchronization.TimeSynchronizationImpl(_device);

        /// <summary>
        /// The features whose settings the device holds.
        /// </summary>
        public System.Collections.Generic.List<AMTFeatures> SupportedFeatures
        {
            get
            {
                var features = new System.Collections.Generic.List<AMTFeatures>();
                if (_device.Find("IPS_KVMRedirectionSettingData").Count > 0) features.Add(AMTFeatures.KVM);
                if (_device.Find("AMT_WiFiPortConfigurationService").Count > 0) features.Add(AMTFeatures.WirelessManageability);
                if (_device.Find("IPS_ScreenSettingData").Count > 0 || _device.Find("IPS_KVMRedirectionSettingData").Count > 0) features.Add(AMTFeatures.UserConsent);
                if (_device.Find("AMT_EthernetPortSettings").Exists(p => p["IPv6Enabled"] != null)) features.Add(AMTFeatures.IPv6);
                return features;
            }
        }

        public void Dispose()
        {
        }
    }
}
