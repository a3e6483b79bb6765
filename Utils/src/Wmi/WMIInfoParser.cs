namespace Utils.Wmi
{
    /// <summary>
    /// Reads the versions and system fields the console records, through the agent's WMI service.
    /// </summary>
    public class WMIInfoParser
    {
        private const string Scope = "root\\CIMV2";
        private const string SignedDriver = "Win32_PnPSignedDriver";
        private readonly IWmi _wmi;

        public WMIInfoParser(IWmi wmi)
        {
            _wmi = wmi;
        }

        public string OsBits => _wmi.GetFieldFromWMIQuery(Scope, "Win32_OperatingSystem", null, null, "OSArchitecture");
        public string BiosVersion => _wmi.GetFieldFromWMIQuery(Scope, "Win32_BIOS", null, null, "SMBIOSBIOSVersion");
        public string OsProcessor => _wmi.GetFieldFromWMIQuery(Scope, "Win32_Processor", null, null, "Name");
        public string OsLogicalCPU => _wmi.GetFieldFromWMIQuery(Scope, "Win32_ComputerSystem", null, null, "NumberOfLogicalProcessors");
        public string GfxDriverVersion => _wmi.GetFieldFromWMIQuery(Scope, "Win32_VideoController", null, null, "DriverVersion");
        public string GfxDriverDescription => _wmi.GetFieldFromWMIQuery(Scope, "Win32_VideoController", null, null, "Description");
        public string GfxDriverName => _wmi.GetFieldFromWMIQuery(Scope, "Win32_VideoController", null, null, "Name");
        public string LanVersion => DriverVersion("Ethernet Connection");
        public string FXVLLanVersion => DriverVersion("Ethernet Controller");
        public string MeiVersion => DriverVersion("Management Engine Interface");
        public string TexiVersion => DriverVersion("Trusted Execution Engine Interface");
        public string SOLDriverVersion => DriverVersion("Serial Over LAN");

        private string DriverVersion(string deviceName)
        {
            return _wmi.GetFieldFromWMIQuery(Scope, SignedDriver, "DeviceName", deviceName, "DriverVersion");
        }
    }
}
