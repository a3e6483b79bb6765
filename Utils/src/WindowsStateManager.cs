using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace Utils
{
    /// <summary>
    /// Puts the machine the agent runs on into sleep (S3), hibernate (S4), off (S5) or restart, and sets
    /// whether its network adapters wake it.
    /// </summary>
    public class WindowsStateManager : IOsStateManager
    {
        private const uint EWX_REBOOT = 0x02;
        private const uint EWX_POWEROFF = 0x08;
        private const uint EWX_FORCE = 0x04;

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(uint flags, uint reason);

        public void S3()
        {
            Check(SetSuspendState(false, false, false), "S3");
        }

        public void S4()
        {
            Check(SetSuspendState(true, false, false), "S4");
        }

        public void S5()
        {
            Check(ExitWindowsEx(EWX_POWEROFF | EWX_FORCE, 0), "S5");
        }

        public void Reset()
        {
            Check(ExitWindowsEx(EWX_REBOOT | EWX_FORCE, 0), "Reset");
        }

        public void SwitchState(int stateX)
        {
            switch (stateX)
            {
                case 3: S3(); break;
                case 4: S4(); break;
                case 5: S5(); break;
                default: throw new ArgumentOutOfRangeException(nameof(stateX), stateX, "Only S3, S4 and S5 can be switched to");
            }
        }

        public void setHostWakeOnLan(bool enable)
        {
            foreach (ManagementObject wake in WakeSettings())
            {
                wake["Enable"] = enable;
                wake.Put();
            }
        }

        /// <summary>
        /// True when every network adapter is set to wake the machine.
        /// </summary>
        public bool isSetWakeOnLanSucceed()
        {
            var settings = WakeSettings().Cast<ManagementObject>().ToList();
            return settings.Count > 0 && settings.All(wake => (bool)wake["Enable"]);
        }

        private static ManagementObjectCollection WakeSettings()
        {
            return new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSPower_DeviceWakeEnable WHERE InstanceName LIKE 'PCI%'").Get();
        }

        private static void Check(bool succeeded, string state)
        {
            if (!succeeded)
            {
                throw new InvalidOperationException(string.Format("{0} request failed with error {1}", state, Marshal.GetLastWin32Error()));
            }
        }
    }
}
