/*
 * Configuration for the Bluetooth proximity factor: required driver entries, the expected adapter
 * name and a regular expression for matching network adapters. Each has a default that stays in
 * place when the XML omits its element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FactorCheckLibrary.Configuration.Bluetooth;

namespace FactorCheckLibrary.Configuration
{
    public class BluetoothFactor : Factor
    {
        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.Bluetooth;
            }
        }

        [XmlArray]
        [XmlArrayItem(ElementName = "RequiredDrivers")]
        public List<DriverInfo> Drivers { get; set; } = new List<DriverInfo>();

        [XmlElement(ElementName = "BluetoothName")]
        public string BluetoothName { get; set; } = "Intel(R) Wireless Bluetooth(R)";

        [XmlElement(ElementName = "NetworkAdapterRegex")]
        public string NetworkAdapterRegex { get; set; } = @"Intel\(R\).*Wireless.*";
    }
}
