using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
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

        private static PowerSource CurrentPowerSource
        {
            get
            {
                switch (SystemInformation.PowerStatus.PowerLineStatus)
                {
                    case PowerLineStatus.Online:
                        return PowerSource.AC;
                    case PowerLineStatus.Offline:
                        return PowerSource.DC;
                    default:
                        return PowerSource.UNDEFINED;
                }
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
