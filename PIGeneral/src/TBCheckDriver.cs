/*
 * Queries Windows Plug and Play devices through WMI and decides pass or fail from their
 * ConfigManagerErrorCode. Exec picks the query: with a DeviceName it reads every Win32_PnPEntity,
 * and without one it reads only devices whose error code is nonzero. ResultOfExec then walks the
 * results, logs the outcome and returns it. Status is overwritten with each visited device's
 * Status, so after a run it holds the value of the last device read.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.ServiceProcess;
using System.Xml.Serialization;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using static Utils.MsgBoxPopup;

namespace PIGeneral
{
    [TestBlock(Name = "CheckDriver", Description = "Checks if the given driver is installed and enabeld on the SUT")]
    public class TBCheckDriver : StoppableTB, ITestBlock
    {
        #region Parameters
        public string DeviceName { get; set; }
        public string Status { get; set; }

        [StoppableTimeout]
        public double TimeOut { get; set; }

        #endregion
        #region implmented interface
        public TBCheckDriver()
        {

        }
        /// <summary>
        /// True only for a service whose status is Running.
        /// </summary>
        static bool isServiceReady(ServiceController service)
        {
            return service.Status == ServiceControllerStatus.Running;
        }

        public bool Exec(ref IResultLogger logger)
        {
            bool res = false;
            if (!String.IsNullOrEmpty(DeviceName))
            {
                // In name mode every device is fetched, because matching against Description and
                // Caption is done in code rather than in the WQL query.
                using (var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity "))
                {

                    res = ResultOfExec(searcher, res, ref logger);
                    return res;
                }
            }

            // In no-name mode the WHERE clause keeps only devices that report a nonzero error
            // code.
            using (var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode <> 0"))
            {

                res = ResultOfExec(searcher, res, ref logger);
                return res;
            }

        }

        /// <summary>
        /// res arrives false from Exec. In name mode the first device whose Description or Caption
        /// contains DeviceName, ignoring case, decides the result and returns at once, and later
        /// devices are not looked at. For example, DeviceName "audio" matches Caption "High
        /// Definition Audio Device".
        /// </summary>
        private bool ResultOfExec(ManagementObjectSearcher searcher, bool res, ref IResultLogger logger)
        {
            foreach (ManagementObject queryObj in searcher.Get())
            {
                string deviceDescription = Convert.ToString(queryObj["Description"]);
                string name = Convert.ToString(queryObj["Caption"]);
                string applicationName = Convert.ToString(queryObj["Name"]);
                int errorcode = Convert.ToInt32(queryObj["ConfigManagerErrorCode"]);
                Status = Convert.ToString(queryObj["Status"]);
                if (String.IsNullOrEmpty(DeviceName))
                {
                    // In no-name mode a single returned device whose code is neither 28 nor 22 is
                    // enough to set res; devices with those two codes leave it unchanged.
                    if (errorcode != 28 && errorcode != 22)
                    {
                        res = true;
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(deviceDescription) || !String.IsNullOrEmpty(name))
                    {
                        if (deviceDescription.ToLower().Contains(DeviceName.ToLower()) || name.ToLower().Contains(DeviceName.ToLower()))
                        {
                            logger.LogAction("trying to get {0} device status.", DeviceName);
                            // Code 22 is the one reported as disabled. Any other code, including
                            // other nonzero ones, is logged as PASS.
                            if (errorcode == 22)
                            {
                                logger.LogResult(
                                       "FAIL: {0} is disabled from the device manager. Please enable  {0} from the device manager and run the test again",
                                           DeviceName);
                                return false;
                            }
                            else
                            {
                                logger.LogResult("PASS: the status of the device is:{0},{1} driver is installed and enabled  ", Status, DeviceName);
                                return true;
                            }
                        }
                        
                    }
                }
               
            }
            var services = ServiceController.GetDevices();
            // In no-name mode a set res passes here without further logging.
            if (String.IsNullOrEmpty(DeviceName) && res)
            {
                return res;
            }
            logger.LogAction("trying to get device status.");
            // Reached when no device matched, or in the no-name mode when no device counted
            // as a pass.
            logger.LogResult("FAIL: can't find the status of {0} because it's uninstalled on the SUT", DeviceName);

            res = false;
            return res;
        }

        # endregion

    }

}
