/*
 * Searches WMI's Win32_PNPEntity class for entries whose Description, Caption or Name contains
 * "Bluetooth", walks them in order and stops at the first whose Manufacturer contains
 * ExpectedManufacturer. For that adapter it logs the name and manufacturer, turns
 * ConfigManagerErrorCode into a message and a configured flag, and turns Status into a message and
 * a status flag. The block passes only when a matching adapter was found, its error code is 0, and
 * its status is one the second switch treats as usable. WMI and argument failures are rethrown as
 * a plain Exception carrying only the message.
 */
using Intel.PeTS.TDK;
using System;
using System.Linq;
using System.Management;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Check that a Bluetooth adapter of the expected manufacturer is installed, configured and in a good state
    /// </summary>
    [TestBlockAttribute(
        Name = "TestBluetoothProximityFactor",
        Description = "Check Bluetooth adapter Manufacturer and status")]
    class TBTestBluetoothProximityFactor : ITestBlock
    {
        public string Bluetooth { get; set; }
        /// <summary>
        /// Substring looked for in each adapter's Manufacturer; empty and null values behave as
        /// described at the match below.
        /// </summary>
        public string ExpectedManufacturer { get; set; }
        private string status { get; set; }
        private bool driverInstalled { get; set; }
        private bool physicalAdapter { get; set; }
        /// <summary>
        /// Assigned along the search paths below rather than reset at the start: true after the
        /// loop breaks on a matching adapter, and false after a non-matching row or an empty
        /// result.
        /// </summary>
        public bool IsExpectedManufacturerlBT { get; set; }
        /// <summary>
        /// Set true only by error code 0 and reset to false at the start of each run.
        /// </summary>
        private bool IsDeviceConfigured { get; set; }
        /// <summary>
        /// Set true only by the usable Status values and reset to false at the start of each run.
        /// </summary>
        private bool isDeviceStatusOk { get; set; }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            try
            {
                // Both flags start false so a previous run's results cannot leak into this return;
                // with no matching adapter neither switch runs and they stay false.
                isDeviceStatusOk = false;
                IsDeviceConfigured = false;
                // The WQL LIKE filter with % wildcards narrows the PnP list to rows that mention
                // Bluetooth in any of the three text properties.
                ManagementObjectSearcher mosForBluetooth = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PNPEntity WHERE Description like '%Bluetooth%' or caption like '%Bluetooth%' or Name like '%Bluetooth%'");

                // The using disposes the searcher at the end. Get() runs the query once for the
                // count check and again for the foreach, so the count and the loop come from
                // separate queries. In the loop the single | evaluates all three text tests.
                // Convert.ToString turns a null property into an empty string, and Contains is
                // case-sensitive, so a row that says "bluetooth" only in lower case goes to the
                // else branch.
                using (mosForBluetooth)
                {
                    //check if the device is physically exist on the system which indicates that there are installed items on the system
                    if (mosForBluetooth.Get().Count != 0)
                    {
                        //check for all bluetooth adapters that are available on the system 
                        foreach (ManagementObject bluetoothItem in mosForBluetooth.Get())
                        {
                            //check if any the found device has a name or a description or caption of Bluetooth. 
                            //This check is required to ensure that the device is has Bluetooth capabilities
                            if ((Convert.ToString(bluetoothItem["Description"]).Contains("Bluetooth")) |
                                (Convert.ToString(bluetoothItem["caption"]).Contains("Bluetooth")) |
                                (Convert.ToString(bluetoothItem["Name"]).Contains("Bluetooth")))
                            {
                                //get the name of the device
                                string adapterName = Convert.ToString(bluetoothItem["Name"]);
                                //get the manufacturer name of the device
                                string adapterManufacturer = Convert.ToString(bluetoothItem["Manufacturer"]);

                                //check if the adapter belong to the expected manufacturer name
                                if (adapterManufacturer.Contains(ExpectedManufacturer))
                                {
                                    // Reached when Manufacturer contains ExpectedManufacturer as a
                                    // case-sensitive substring: "Co" matches "Co Ltd" but not "CO
                                    // Ltd". An empty value matches every adapter, and null throws
                                    // ArgumentNullException, which the outer catch rethrows.
                                    // "Unknown" stands in for an empty name here and for an empty
                                    // manufacturer in the next line.
                                    logger.LogActionAndResult("Getting the name of the bluetooth driver"
                                        , $"Bluetooth Adapter name is : {(!string.IsNullOrEmpty(adapterName) ? adapterName : "Unknown")}.");
                                    logger.LogActionAndResult("Getting the name of the bluetooth driver Manufacturer"
                                        , $"Manufacturer name is : {(!string.IsNullOrEmpty(adapterManufacturer) ? adapterManufacturer : "Unknown")}.");
                                    // store expected manufacturer BT adapter found indicator as true
                                    IsExpectedManufacturerlBT = true;

                                    // Check for the device, verify its configured properly
                                    ushort ErrroCode = Convert.ToUInt16(bluetoothItem["ConfigManagerErrorCode"]);
                                    // Only code 0 sets IsDeviceConfigured true. Every code from 1
                                    // to 31 logs its own text and sets it false, and a value above
                                    // 31 matches no case, logs nothing and leaves the reset value
                                    // false.
                                    switch (ErrroCode)
                                    {
                                        // Code 0 is the single outcome that lets the block pass
                                        // the configuration check.
                                        case 0:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                , "Device is working properly.");
                                            IsDeviceConfigured = true;
                                            break;
                                        // From here on, each non-zero code fails the block through
                                        // IsDeviceConfigured even when Status later reports OK.
                                        case 1:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is not configured correctly.");
                                            IsDeviceConfigured = false;
                                            break;
                                        // Driver load failures such as code 2 count as not
                                        // configured. Because the adapter was found,
                                        // IsExpectedManufacturerlBT stays true, so the summary
                                        // below reports the manufacturer as found while the block
                                        // returns false.
                                        case 2:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Windows cannot load the driver for this device.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 3:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Driver for this device might be corrupted, or the system may be low on memory or other resources.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 4:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is not working properly. One of its drivers or the registry might be corrupted.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 5:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Driver for the device requires a resource that Windows cannot manage.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 6:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Boot configuration for the device conflicts with other devices.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 7:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Cannot filter.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 8:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Bluetooth Apadter is working properly.Driver loader for the device is missing.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 9:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is not working properly. The controlling firmware is incorrectly reporting the resources for the device.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 10:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device cannot start.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 11:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device failed.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 12:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device cannot find enough free resources to use.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 13:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Windows cannot verify the device's resources.");
                                            IsDeviceConfigured = false;
                                            break;
                                        // Code 14 only needs a restart, yet it is treated like any
                                        // other failure and fails this run.
                                        case 14:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device cannot work properly until the computer is restarted.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 15:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is not working properly due to a possible re-enumeration problem.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 16:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Windows cannot identify all of the resources that the device uses.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 17:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is requesting an unknown resource type.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 18:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device drivers must be reinstalled.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 19:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Failure using the VxD loader.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 20:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Registry might be corrupted.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 21:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "System failure. If changing the device driver is ineffective, see the hardware documentation. Windows is removing the device.");
                                            IsDeviceConfigured = false;
                                            break;
                                        // A disabled adapter, code 22, fails here even though it
                                        // is present and matched.
                                        case 22:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is disabled.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 23:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "System failure. If changing the device driver is ineffective, see the hardware documentation.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 24:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is not present, not working properly, or does not have all of its drivers installed.");
                                            IsDeviceConfigured = false;
                                            break;
                                        // Codes 25 and 26 log identical text, so the log alone
                                        // cannot tell them apart; both set the flag false.
                                        case 25:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Windows is still setting up the device.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 26:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Windows is still setting up the device.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 27:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device does not have valid log configuration.");
                                            IsDeviceConfigured = false;
                                            break;
                                        // Code 28 means the PnP entry exists but its drivers are
                                        // not installed; it fails like the other non-zero codes.
                                        case 28:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device drivers are not installed.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 29:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is disabled. The device firmware did not provide the required resources.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 30:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is using an IRQ resource that another device is using.");
                                            IsDeviceConfigured = false;
                                            break;
                                        case 31:
                                            logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device."
                                                 , "Device is not working properly. Windows cannot load the required device drivers.");
                                            IsDeviceConfigured = false;
                                            break;
                                    }

                                    //check for the module status of the device 
                                    string deviceStatus = Convert.ToString(bluetoothItem["Status"]);

                                    // Status is matched exactly and case-sensitively. OK,
                                    // Degraded, Pred Fail, Starting, Stopping and Stressed set the
                                    // flag true. Error, Unknown, Service, NonRecover, No Contact
                                    // and Lost Comm set it false. Any other text sets nothing and
                                    // logs nothing.
                                    switch (deviceStatus)
                                    {
                                        case "OK":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is OK which indicates full functionality of the device without errors.");
                                            isDeviceStatusOk = true;
                                            break;
                                        case "Error":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Error which indicates that an error has occurred.");
                                            isDeviceStatusOk = false;
                                            break;
                                        // Degraded still provides all functionality, so it counts
                                        // as usable.
                                        case "Degraded":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Degraded which indicates the device is working and all functionality is provided. However, the element is not working to the best of its abilities.");
                                            isDeviceStatusOk = true;
                                            break;
                                        // Unknown counts as not usable because no state can be
                                        // confirmed.
                                        case "Unknown":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Unknown which indicates the implementation cannot report on OperationalStatus of the device at this time.");
                                            isDeviceStatusOk = false;
                                            break;
                                        // Pred Fail is accepted because the device still works
                                        // now; the predicted failure shows only in the log.
                                        case "Pred Fail":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Pred Fail which indicates that a device is functioning nominally but predicting a failure in the near future.");
                                            isDeviceStatusOk = true;
                                            break;
                                        // The transitional Starting and Stopping states are both
                                        // accepted.
                                        case "Starting":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Starting.");
                                            isDeviceStatusOk = true;
                                            break;
                                        case "Stopping":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Stopping.");
                                            isDeviceStatusOk = true;
                                            break;
                                        // Service, meaning the device is being administered, is
                                        // rejected.
                                        case "Service":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Service which indicates the device is being configured, maintained, cleaned, or otherwise administered.");
                                            isDeviceStatusOk = false;
                                            break;
                                        // Stressed is accepted; the need for attention appears
                                        // only in the log.
                                        case "Stressed":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Stressed which indicates that the device is functioning, but needs attention.");
                                            isDeviceStatusOk = true;
                                            break;
                                        // NonRecover, No Contact and Lost Comm are all rejected.
                                        case "NonRecover":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is NonRecover which indicates that a nonrecoverable error has occurred.");
                                            isDeviceStatusOk = false;
                                            break;
                                        case "No Contact":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is No Contact which indicates that the monitoring system has knowledge of this element, but has never been able to establish communications with it.");
                                            isDeviceStatusOk = false;
                                            break;
                                        case "Lost Comm":
                                            logger.LogActionAndResult("Checking the status of the device."
                                                , "Device state is Lost Comm which indicates that the job is known to exist and has been contacted successfully in the past, but is currently unreachable.");
                                            isDeviceStatusOk = false;
                                            break;
                                    }
                                    // stop going over the items once an adapter of the expected manufacturer has been found 
                                    break;
                                }
                                // Reached only for a Bluetooth row from another manufacturer. The
                                // flag is cleared and the loop tries the next row, so a later
                                // match still sets it true and breaks.
                                IsExpectedManufacturerlBT = false;
                            }
                            else
                            {
                                // Logged for each row that fails the text check; the loop goes on
                                // to the next row.
                                logger.LogActionAndResult($"Checking if There are available Bluetooth Adapter on the SUT"
                                , $"No available Bluetooth Adapter that is installed on the SUT.");
                                IsExpectedManufacturerlBT = false;
                            }
                        }
                        // check if an adapter of the expected manufacturer is found 
                        if (IsExpectedManufacturerlBT == false)
                        {
                            // Reached when the loop ended without a break, that is, when no row
                            // passed both the text check and the manufacturer check.
                            logger.LogActionAndResult($"Checking if {ExpectedManufacturer} Bluetooth Adapter is installed on the SUT"
                                , $"{ExpectedManufacturer} Bluetooth Adapter is not installed on the SUT.");
                        }
                    }
                    //when no Bluetooth items are found inform the user by the below message 
                    else
                    {
                        // The first query returned no rows at all.
                        logger.LogActionAndResult($"Checking if {ExpectedManufacturer} Bluetooth Adapter is installed on the SUT"
                         , $"{ExpectedManufacturer} Bluetooth Adapter is not installed on the SUT.");
                        IsExpectedManufacturerlBT = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message survives the rethrow, and the summary and return below are
                // skipped.
                throw new Exception(e.Message);
            }

            // summurize the tb results and logs a proper msg     
            if (IsExpectedManufacturerlBT)
            {
                // Runs only when no exception occurred and reports only the manufacturer result;
                // configuration and status failures appear in the earlier log lines.
                logger.LogActionAndResult($"checking if the bluetooth driver Manufacturer match with the expected manufacturer {ExpectedManufacturer}",
                    $"Passed : found manufacturer name is ( {ExpectedManufacturer} ).");
            }
            else
            {
                logger.LogActionAndResult($"checking if the bluetooth driver Manufacturer match with the expected manufacturer {ExpectedManufacturer}",
                $"Failed : There are no adapter that is belong to the manufacturer name ( {ExpectedManufacturer} ).");
            }

            // Example: a matched adapter with code 0 and Status "Degraded" gives true && true &&
            // true and passes. The same adapter with code 22 and Status "OK" returns false through
            // IsDeviceConfigured, while the summary above still says Passed.
            return (IsExpectedManufacturerlBT && isDeviceStatusOk && IsDeviceConfigured);
        }
    }
}
