using FactorCheckLibrary.Checker.Bluetooth;
using FactorCheckLibrary.Configuration.Bluetooth;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace FactorCheckLibrary.Scanner
{
    /// <summary>
    /// Reads the Intel Bluetooth radios, their drivers and the Intel network adapters from the
    /// Windows device manager.
    /// </summary>
    public class SetupDIFactorScanner : ScannerBase, BluetoothScannable
    {
        public List<string> BluetoothAdapters
        {
            get
            {
                return Query("SELECT Name FROM Win32_PnPEntity WHERE PNPClass = 'Bluetooth'")
                    .Select(device => device["Name"] as string)
                    .Where(IsIntel).ToList();
            }
        }

        public List<string> NetworkAdapters
        {
            get
            {
                return Query("SELECT Name FROM Win32_NetworkAdapter WHERE PhysicalAdapter = TRUE")
                    .Select(adapter => adapter["Name"] as string)
                    .Where(IsIntel).ToList();
            }
        }

        public BluetoothWirelessCard GetBluetoothWirelessCard(string bluetoothAdapter)
        {
            var card = new BluetoothWirelessCard();
            card.BluetoothName = bluetoothAdapter;
            string name = bluetoothAdapter.Replace("'", "\\'");
            foreach (ManagementBaseObject device in Query("SELECT HardwareID, ConfigManagerErrorCode FROM Win32_PnPEntity WHERE Name = '" + name + "'"))
            {
                card.ConfigManagerErrorCode = Convert.ToUInt32(device["ConfigManagerErrorCode"]);
                card.Enabled = card.ConfigManagerErrorCode == 0;
                card.HardwareIDs.AddRange((string[])device["HardwareID"] ?? new string[0]);
            }
            foreach (ManagementBaseObject driver in Query("SELECT InfName, DriverVersion FROM Win32_PnPSignedDriver WHERE DeviceName = '" + name + "'"))
            {
                Version version;
                Version.TryParse(driver["DriverVersion"] as string, out version);
                card.Drivers.Add(new DriverInfo(driver["InfName"] as string, version));
            }
            return card;
        }

        private static bool IsIntel(string name)
        {
            return name != null && name.Contains(SetupDiBluetoothCheck.GetLocalizedIntelString());
        }

        private static List<ManagementBaseObject> Query(string query)
        {
            using (var searcher = new ManagementObjectSearcher(query))
            {
                return searcher.Get().Cast<ManagementBaseObject>().ToList();
            }
        }
    }
}
