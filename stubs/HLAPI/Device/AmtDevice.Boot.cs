// Stand-in for the Intel AMT firmware: what a host boot does. The BIOS reports its progress as
// platform events (system firmware progress: sensor type 0x0F, event type 0x6F, offset 2, the
// progress code in the second data byte); with the boot option ForceProgressEvents it reports every
// stage, else only the start of the OS boot. The boot reason becomes a remote (AMT) boot, the BIOS
// reports success, and the one-time boot settings are used up.
namespace HLAPI.Device
{
    internal partial class AmtDevice
    {
        private static readonly byte[] AllProgress = { 0x01, 0x03, 0x05, 0x07, 0x13 };
        private const byte OsBootProgress = 0x13;

        partial void OnBoot()
        {
            bool verbose = Get("AMT_BootSettingData", "ForcedProgressEvents") == "true";
            foreach (byte code in verbose ? AllProgress : new[] { OsBootProgress })
                RaiseEvent(new PetAlert
                {
                    SensorType = 0x0F, EventType = 0x6F, EventOffset = 0x02, SourceType = 0x68, Severity = 0x01,
                    SensorDevice = 0xFF, SensorNumber = 0xFF, Entity = 0x22, EntityInstance = 0x00,
                    EventData = new byte[] { 0x40, code, 0x00, 0x00, 0x00 }
                });
            Set("IPS_HostBootReason", "Reason", 1);
            Set("IPS_HostBootReason", "ReasonDetails", "Remote power action");
            Set("IPS_BIOSLastStatus", "GeneralStatus", "Success");
            Set("IPS_BIOSLastStatus", "DetailedErrorStatus", "Success");
            foreach (var setting in new[] { "BootOptions", "BootSourceIndex" })
                Set("AMT_BootSettingData", setting, 0);
            Set("AMT_BootSettingData", "BootSource", "NoForceEnum");
            Set("AMT_BootSettingData", "ForcedProgressEvents", false);
        }
    }
}
