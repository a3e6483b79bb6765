/*
 * Finds the memory address range Windows assigns to a device by walking every
 * Win32_DeviceMemoryAddress record and asking WMI for the Win32_PnPEntity devices associated with
 * its StartingAddress. The first device whose Caption contains DeviceName, case-sensitively,
 * supplies the range through the memory record's Name, which is stored in MemoryRange and logged.
 */
using System;
using System.Management;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// This Test Block will be used to return the Memory Range for the device we passed
    /// </summary>
    [Intel.PeTS.TDK.TestBlock(Name = "GetMemoryRange", Description = "Get Memory Range for a given device")]
    class TBGetMemoryRange : Intel.PeTS.TDK.ITestBlock
    {

        public string DeviceName { get; set; }
        public string MemoryRange { get; set;}
        /// <summary>
        /// This method is used to execute the Test Block
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            string ret = string.Empty;
            logger.LogAction("Trying to get memory range for: " + DeviceName);

            try
            {
                using (var searchedDevices = new ManagementObjectSearcher("select * from Win32_DeviceMemoryAddress"))
                {
                    foreach (ManagementObject searchedDevice in searchedDevices.Get())
                    {
                        if (searchedDevice != null)
                        {
                            // The associator query is built per memory record from its
                            // StartingAddress, so one extra WMI query runs for each range until a
                            // match is found.
                            using (var devices = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DeviceMemoryAddress.StartingAddress='" + searchedDevice["StartingAddress"]?.ToString() + "'} WHERE RESULTCLASS  = Win32_PnPEntity"))
                            {
                                foreach (ManagementObject device in devices.Get())
                                {
                                    if (device != null)
                                    {
                                        string caption = "";

                                        if (device["Caption"] != null)
                                        {
                                            caption = device["Caption"].ToString();
                                        }

                                        // Captions missing from WMI are treated as empty and so
                                        // never match a non-empty DeviceName.
                                        if (caption.Contains(DeviceName))
                                        {
                                            if(searchedDevice["Name"] != null)
                                            {
                                                // If the matching record has no Name, MemoryRange
                                                // keeps its current value and the outer search goes
                                                // on.
                                                MemoryRange = searchedDevice["Name"].ToString();
                                            }

                                            // The break only leaves the device loop; the check
                                            // below stops the outer loop once MemoryRange has a
                                            // value.
                                            ret = string.Format("Memory range for '{0}' is: {1}", DeviceName, MemoryRange);
                                            break;
                                        }
                                    }
                                    
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(MemoryRange))
                        {
                            break;
                        }
                        
                    }

                }

                // Not finding the device only changes the logged message, and the block still
                // returns true; only an exception returns false, with its message as the result.
                if (string.IsNullOrEmpty(MemoryRange))
                {
                    ret = "Can't fined memory range for: " + DeviceName;
                }
            }
            catch (Exception ex)
            {
                ret = ex.Message;
                logger.LogResult(ret);
                return false;
            }

            logger.LogResult(ret);            
            return true;
        }
    }
}
