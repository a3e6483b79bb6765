/*
 * Bluetooth Low Energy variant of BluetoothFactor. It inherits the driver list, name and adapter
 * pattern, reports its own factor type, and adds a second driver list serialized under its own
 * item name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FactorCheckLibrary.Configuration.Bluetooth;

namespace FactorCheckLibrary.Configuration
{
    public class BluetoothLowEnergyFactor : BluetoothFactor
    {
        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.BluetoothLowEnergy;
            }
        }

        [XmlArray]
        [XmlArrayItem(ElementName = "MotorolaDrivers")]
        public List<DriverInfo> MotorolaDrivers { get; set; } = new List<DriverInfo>();
    }
}
