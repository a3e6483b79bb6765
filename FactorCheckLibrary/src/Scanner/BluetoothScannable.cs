using FactorCheckLibrary.Configuration.Bluetooth;
using System.Collections.Generic;

namespace FactorCheckLibrary.Scanner
{
    /// <summary>
    /// Scanner for Bluetooth factor checks. It exposes adapter names for card lookup.
    /// </summary>
    public interface BluetoothScannable : Scannable
    {
        List<string> BluetoothAdapters { get; }

        List<string> NetworkAdapters { get; }

        /// <summary>
        /// If Bluetooth Wireless card information is needed, use it.
        /// </summary>
        BluetoothWirelessCard GetBluetoothWirelessCard(string bluetoothAdapter);
    }
}
