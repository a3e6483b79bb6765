/*
 * Test block that queries WMI for network adapters whose description, caption, connection ID or
 * name mentions Bluetooth. For each adapter that passes a second, case-sensitive name check, it
 * logs the name and the installed and physical flags. It also logs readable text for the
 * Configuration Manager error code and for the connection status. The step passes if at least one
 * such adapter is both installed and physical. It returns false when nothing matches or when
 * anything throws.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Blocks;
using System.Management;
using System.Net.Sockets;

namespace PIGeneral
{
    [TestBlock(Name = "GetBluetoothAdapterStatus", Description = "Get Bluetooth Adapter Status")]
    class TBGetBluetoothAdapterStatus : ITestBlock
    {
        #region Class Members
        private string status { get; set;}
        /// <summary>
        /// Rewritten for every matching adapter, so after Exec it holds the value of the last
        /// matching adapter processed.
        /// </summary>
        private bool driverInstalled { get; set; }
        /// <summary>
        /// Like driverInstalled, this holds the last matching adapter's value.
        /// </summary>
        private bool physicalAdapter { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false when no adapter matches or when any WMI access throws; otherwise it
        /// returns whether any matching adapter is both installed and physical.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            // Stays false unless an adapter passes the name check and is both installed and
            // physical.
            bool goodAdapterFound = false;
            try
            {
                // Each LIKE pattern with % on both sides matches Bluetooth anywhere in that
                // column. A match in any one of the four columns is enough.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_NetworkAdapter WHERE Description like '%Bluetooth%' or caption like '%Bluetooth%' or NetConnectionID like '%Bluetooth%' or Name like '%Bluetooth%'");
                // This using has no braces, so it covers the whole if/else that follows. The
                // searcher is disposed on both branches, including the early return.
                using (searcher)

                    if (searcher.Get().Count == 0)
                    {
                        // With no adapters at all the step fails here, before any per-adapter
                        // logging.
                        logger.LogActionAndResult("Checking if Bluetooth Adapter is installed on the SUT", "Bluetooth Apadter is not installed on the SUT.");
                        return false;
                    }
                    else
                    {
                        // Calls Get again for the enumeration instead of reusing the collection
                        // that was counted above.
                        foreach (ManagementObject wmi in searcher.Get())
                        {
                            // Convert.ToString gives an empty string for a null property, so a
                            // missing column counts as no match instead of throwing.
                            bool description = Convert.ToString(wmi["Description"]).Contains("Bluetooth");
                            bool Name1 = Convert.ToString(wmi["NetConnectionID"]).Contains("Bluetooth");
                            bool Caption = Convert.ToString(wmi["caption"]).Contains("Bluetooth");
                            bool Name2 = Convert.ToString(wmi["Name"]).Contains("Bluetooth");

                            // Contains is case-sensitive while WQL LIKE is not. An adapter that
                            // names itself only as "BLUETOOTH" passes the query but is skipped
                            // here.
                            if (description || Name1 || Caption || Name2)
                            {
                                // Convert.ToBoolean of a null value gives false, so a missing
                                // Installed property reads as not installed.
                                bool Installed = Convert.ToBoolean(wmi["Installed"]);
                                // A null value converts to 0 and is then logged as disconnected. A
                                // value that does not fit in 16 bits throws, and the bare catch
                                // turns that into a failed step.
                                UInt16 NetConnectionStatus = Convert.ToUInt16(wmi["NetConnectionStatus"]);
                                bool PhysicalAdapter = Convert.ToBoolean(wmi["PhysicalAdapter"]);
                                // goodAdapterFound is only ever set to true. One good adapter
                                // makes the step pass even if later adapters are logical or not
                                // installed.
                                if (Installed && PhysicalAdapter)
                                    goodAdapterFound = true;
                                UInt16 Availability = Convert.ToUInt16(wmi["Availability"]);
                                // A null error code becomes 0 and is then logged as working
                                // properly.
                                UInt16 ConfigManagerErrorCode = Convert.ToUInt16(wmi["ConfigManagerErrorCode"]);

                                // The Name column is read again here. A missing or empty name
                                // skips this log line but not the checks below.
                                string BluetoothName = Convert.ToString(wmi["Name"]);
                                if (!string.IsNullOrEmpty(BluetoothName))
                                    logger.LogActionAndResult("Getting the name of the bluetooth adapter", string.Format("Bluetooth Adapter name is : {0}.", BluetoothName));

                                //Check if the Device is installed
                                if (Installed)
                                {
                                    logger.LogActionAndResult("Checking if Bluetooth Adapter is installed on the SUT", "Bluetooth Adapter is installed on the SUT.");
                                    // The flag is overwritten for every adapter, so only the last
                                    // matching adapter's state remains.
                                    driverInstalled = true;
                                }
                                else
                                {
                                    // This uses the same action text as the message for no
                                    // adapters found, but here it refers to one listed adapter
                                    // whose Installed flag is false.
                                    logger.LogActionAndResult("Checking if Bluetooth Adapter is installed on the SUT", "Bluetooth Adapter is not installed on the SUT.");
                                    driverInstalled = false;
                                }

                                //Check if the BT Adapter is physical or logical
                                if (PhysicalAdapter)
                                {
                                    // A logical adapter can still be logged as installed. It only
                                    // fails the goodAdapterFound test.
                                    logger.LogActionAndResult("Checking if the adapter is a physical or a logical adapter.", "The bluetooth Apadter is physical adapter.");
                                    physicalAdapter = true;
                                }
                                else
                                {
                                    logger.LogActionAndResult("Checking if the adapter is a physical or a logical adapter.", "The bluetooth Apadter is logical adapter.");
                                    physicalAdapter = false;
                                }

                                // Each code from 0 to 31 logs one fixed message. Any other value
                                // matches no case and logs nothing. No code changes the return
                                // value.
                                switch (ConfigManagerErrorCode)
                                {
                                    // Zero is the only code that is logged as a device working
                                    // properly.
                                    case 0:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is working properly.");
                                        break;
                                    case 1:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is not configured correctly.");
                                        break;
                                    case 2:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Windows cannot load the driver for this device.");
                                        break;
                                    case 3:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Driver for this device might be corrupted, or the system may be low on memory or other resources.");
                                        break;
                                    case 4:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is not working properly. One of its drivers or the registry might be corrupted.");
                                        break;
                                    case 5:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Driver for the device requires a resource that Windows cannot manage.");
                                        break;
                                    case 6:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Boot configuration for the device conflicts with other devices.");
                                        break;
                                    case 7:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Cannot filter.");
                                        break;
                                    case 8:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Bluetooth Apadter is working properly.Driver loader for the device is missing.");
                                        break;
                                    case 9:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is not working properly. The controlling firmware is incorrectly reporting the resources for the device.");
                                        break;
                                    case 10:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device cannot start.");
                                        break;
                                    case 11:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device failed.");
                                        break;
                                    case 12:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device cannot find enough free resources to use.");
                                        break;
                                    case 13:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Windows cannot verify the device's resources.");
                                        break;
                                    case 14:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device cannot work properly until the computer is restarted.");
                                        break;
                                    case 15:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is not working properly due to a possible re-enumeration problem.");
                                        break;
                                    case 16:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Windows cannot identify all of the resources that the device uses.");
                                        break;
                                    case 17:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is requesting an unknown resource type.");
                                        break;
                                    case 18:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device drivers must be reinstalled.");
                                        break;
                                    case 19:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Failure using the VxD loader.");
                                        break;
                                    case 20:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Registry might be corrupted.");
                                        break;
                                    case 21:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "System failure. If changing the device driver is ineffective, see the hardware documentation. Windows is removing the device.");
                                        break;
                                    case 22:
                                        // A disabled device still lets the step pass if it is
                                        // installed and physical, since this switch only writes to
                                        // the log.
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is disabled.");
                                        break;
                                    case 23:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "System failure. If changing the device driver is ineffective, see the hardware documentation.");
                                        break;
                                    case 24:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is not present, not working properly, or does not have all of its drivers installed.");
                                        break;
                                    case 25:
                                        // Codes 25 and 26 log identical text, so the log alone
                                        // cannot tell them apart.
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Windows is still setting up the device.");
                                        break;
                                    case 26:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Windows is still setting up the device.");
                                        break;
                                    case 27:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device does not have valid log configuration.");
                                        break;
                                    case 28:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device drivers are not installed.");
                                        break;
                                    case 29:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is disabled. The device firmware did not provide the required resources.");
                                        break;
                                    case 30:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is using an IRQ resource that another device is using.");
                                        break;
                                    case 31:
                                        logger.LogActionAndResult("Checking Windows Configuration Manager error code for the device.", "Device is not working properly. Windows cannot load the required device drivers.");
                                        break;
                                }



                                // Values 0 through 12 each log one state and higher values log
                                // nothing. Like the error code, the connection state only goes to
                                // the log.
                                switch (NetConnectionStatus)
                                {
                                    // Zero is also what a missing status property converts to, so
                                    // a missing value and a real disconnect log the same line.
                                    case 0:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is disconnected.");
                                        break;
                                    case 1:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is connecting.");
                                        break;
                                    case 2:
                                        // Being connected is not required for a pass. A
                                        // disconnected adapter that is installed and physical
                                        // still sets goodAdapterFound.
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is connected.");
                                        break;
                                    case 3:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is disconnecting.");
                                        break;
                                    case 4:
                                        // Even hardware reported as not present counts as good
                                        // here if the Installed and PhysicalAdapter flags are
                                        // true.
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is hardware not present.");
                                        break;
                                    case 5:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is hardware disabled.");
                                        break;
                                    case 6:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is hardware malfunction.");
                                        break;
                                    case 7:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is media disconnected.");
                                        break;
                                    case 8:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is authenticating.");
                                        break;
                                    case 9:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is authentication succeeded.");
                                        break;
                                    case 10:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is authentication failed.");
                                        break;
                                    case 11:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is invalid address.");
                                        break;
                                    case 12:
                                        logger.LogActionAndResult("Checking the state of the network adapter connection to the network.", "The network adapter state is credentials required.");
                                        break;
                                }

                            }

                        }

                    }
            }
            catch
            {
                // The bare catch swallows any WMI or conversion error without logging it. An error
                // on a later adapter also discards a good adapter already found.
                return false;
            }

            // Passes when any matching adapter was both installed and physical.
            return goodAdapterFound;
        }
        #endregion
    }
}
