using System;
using System.Runtime.InteropServices;
using System.Management;
using lanmeNia;
using PetsPowerDataStructure;
using PowerDataStructure;

namespace Utils.MeInfo
{
    /// <summary>
    /// State of the machine the agent runs on: its power source and values in physical memory.
    /// </summary>
    public class SUTInfoEntity
    {
        public SUTInfoEntity()
        {
        }

        public SUTInfoEntity(out PowerSource powerSource)
        {
            powerSource = CurrentPowerSource;
        }

        /// <summary>
        /// The battery's status as WMI reports it (2: on AC power); a machine without a battery runs on AC.
        /// </summary>
        private static PowerSource CurrentPowerSource
        {
            get
            {
                using (var batteries = new ManagementObjectSearcher("root\\CIMV2", "select * from Win32_Battery"))
                {
                    foreach (ManagementObject battery in batteries.Get())
                        return Convert.ToUInt16(battery["BatteryStatus"]) == 2 ? PowerSource.AC : PowerSource.DC;
                }
                return PowerSource.AC;
            }
        }

        /// <summary>
        /// The power source now; the low power policy is a BIOS setting the OS does not report, so it is UNDEFINED.
        /// </summary>
        public LowPowerPolicy GetPowerSettings(out PowerSource powerSource, string platformName, PlatformType platformType)
        {
            powerSource = CurrentPowerSource;
            return LowPowerPolicy.UNDEFINED;
        }

        /// <summary>
        /// Whether the bit is set in the 32-bit value at physical address registerValue + offset.
        /// </summary>
        public bool ReadFromMemory(uint registerValue, uint offset, uint bit)
        {
            IntPtr buffer = Marshal.AllocHGlobal(sizeof(uint));
            try
            {
                KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, (ulong)registerValue + offset, sizeof(uint));
                return ((uint)Marshal.ReadInt32(buffer) & (1u << (int)bit)) != 0;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
