/*
 * Queries WMI Win32_PnPEntity records either to look up one device by name or, with no name given,
 * to scan every device that reports a Configuration Manager error code. In named mode, the first
 * device whose Description or Caption contains DeviceName, ignoring case, decides the result. In
 * scan mode, every qualifying device is collected, and any hit fails the block. Status is
 * overwritten on each record read, so it holds the status of the last record examined.
 */
using System;
using System.Linq;
using System.Text;
using System.Management;
using Utils.ResultsLog;
using Intel.PeTS.TDK;
using System.ComponentModel;
using APSCommon.General;
using ConfigCore.DataStructure.Blocks;

namespace PIGeneral
{
    [TestBlock(Name = "GetDeviceStatus", Description = "Get Device status from device manager for the given DeviceName")]
    class TBGetDeviceStatus :ITestBlock
    {
        public string DeviceName { get; set; }

        public string Status { get; set; }

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            PlatformVersion platform = ConfigSystemBlock.PlatformData.Platform;
            bool yellowBang = false;
            StringBuilder devices = new StringBuilder();
            ManagementObjectSearcher searcher;
            // A named lookup needs all devices because matching is done on text below; the scan
            // only needs devices with a nonzero error code, so the filter runs in WMI.
            if (!string.IsNullOrEmpty(DeviceName))
            {
                searcher =
                   new ManagementObjectSearcher("root\\CIMV2",
                   "SELECT * FROM Win32_PnPEntity ");
            }
            else
            {
                searcher =
                    new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode <> 0");
            }
          
            using (searcher)
            {

                foreach (ManagementObject share in searcher.Get())
                {
                    string deviceDescription = Convert.ToString(share["Description"]);
                    string deviceCaption = Convert.ToString(share["Caption"]);
                    string deviceName = Convert.ToString(share["Name"]);
                    int status = Convert.ToInt32(share["ConfigManagerErrorCode"]);
                    Status = Convert.ToString(share["Status"]);
                    if (string.IsNullOrEmpty(DeviceName))
                    {
                        // Codes 22 and 28 are left out of the failure list; 22 is the code the
                        // named lookup reports as disabled. Every other nonzero code counts, and
                        // its Name is appended one per line.
                        if (status != 28 && status != 22) // Device is disable
                        {
                            yellowBang = true;
                            devices.AppendFormat("{0}\n", deviceName);
                        }
                    }
                    else if (!string.IsNullOrEmpty(deviceDescription) || !string.IsNullOrEmpty(deviceCaption))
                    {
                        if (deviceDescription.ToLower().Contains(DeviceName.ToLower()) || deviceCaption.ToLower().Contains(DeviceName.ToLower()))
                        {
                            logger.LogAction("trying to get device status.");

                            // A disabled match fails at once; any other code, including other
                            // nonzero errors, is reported as a pass with the device's Status text.
                            if (status == 22)
                            {
                                logger.LogResult("FAIL: {0} is disabled. Please enable {0} from device manager.", DeviceName);
                                return false;
                            }

                            // An exact, case-sensitive comparison against this device name,
                            // together with the MTLTgl platform, only changes the wording of the
                            // log.
                            if (DeviceName == "Intel(R) Active Management Technology - SOL" && platform == PlatformVersion.MTLTgl)
                            {
                                logger.LogResult("PASS: Intel® AMT SOL device successfully detected.");
                            }
                            else
                            {
                                logger.LogResult("PASS: the status of the device is: " + Status);
                            }

                            return true;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(DeviceName))
            {
                if (yellowBang)
                {
                    logger.LogActionAndResult("The Yellow bang is in:", devices.ToString());
                    logger.LogActionAndResult("Check if there is any Yellow bang", "Failed: There are Yellow Bangs in the device manager");
                    return false;
                }
                logger.LogActionAndResult("Check if there is any Yellow bang", "Pass: No Yellow Bangs found in the device manager");
                return true;
            }

            // Reached only in named mode when no record matched.
            logger.LogAction("trying to get device status.");

            if(DeviceName == "Intel(R) Active Management Technology - SOL" && platform == PlatformVersion.MTLTgl)
            {
                logger.LogResult("FAIL: Intel® AMT SOL device could not be detected. Please ensure the system is rebooted at least once after provisioning.");
            }
            else
            {
                logger.LogResult("FAIL: can't find the status of device " + DeviceName);
            }
            
            return false;
        }
    }
}
