using System;
using System.Management;

namespace InstallerUtils
{
    public class DeviceUtils
    {
        /// <summary>
        /// True when a Plug and Play device with this name is present. When the device list
        /// cannot be read, the device counts as absent.
        /// </summary>
        public bool CheckIfDeviceExistence(string deviceName)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_PnPEntity"))
                {
                    foreach (var device in searcher.Get())
                    {
                        if (string.Equals(device["Name"] as string, deviceName, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }
            return false;
        }
    }
}
