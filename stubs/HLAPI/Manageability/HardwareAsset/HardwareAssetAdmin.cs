// Stand-in for the AMT High Level API (HLAPI): the hardware asset tables the AMT collected from
// the platform, read from the device.
using HLAPI.Device;

namespace Intel.Manageability.HardwareAssets
{
    internal class HardwareAssetAdmin : IHardwareAsset
    {
        private readonly AmtDevice _device;

        public HardwareAssetAdmin(AmtDevice device)
        {
            _device = device;
        }

        public BIOSInfo[] BIOSesInfo => AssetReader.ReadAll<BIOSInfo>(_device);
        public ComputerSystem ComputerSystem => AssetReader.ReadOne<ComputerSystem>(_device);
        public BaseBoard[] BaseBoards => AssetReader.ReadAll<BaseBoard>(_device);
        public Processor[] CPUs => AssetReader.ReadAll<Processor>(_device);
        public MemoryModule[] MemoryModules => AssetReader.ReadAll<MemoryModule>(_device);
        public FieldReplaceableUnit[] FRUs => AssetReader.ReadAll<FieldReplaceableUnit>(_device);
        public MediaDevice[] MediaDevices => AssetReader.ReadAll<MediaDevice>(_device);
        public PortableBattery[] Batteries => AssetReader.ReadAll<PortableBattery>(_device);
        public Sensor[] Sensors => AssetReader.ReadAll<Sensor>(_device);
        public VproVerificationTable VproTable => AssetReader.ReadOne<VproVerificationTable>(_device);
        public AmtInformation AmtInfo => AssetReader.ReadOne<AmtInformation>(_device);
        public Fan[] Fans => AssetReader.ReadAll<Fan>(_device);
        public PowerSupply[] PowerSupplies => AssetReader.ReadAll<PowerSupply>(_device);
        public PortableBatteryEx[] BatteriesEx => AssetReader.ReadAll<PortableBatteryEx>(_device);

        /// <summary>
        /// Whether the AMT refreshes its media device table on each boot (kept in HW_Settings).
        /// </summary>
        public void SetUpdateMediaDeviceTableState(bool enable, bool isPersistent)
        {
            _device.Set(AssetReader.Prefix + "Settings", "UpdateMediaDeviceTable", enable);
            _device.Set(AssetReader.Prefix + "Settings", "UpdateMediaDeviceTablePersistent", isPersistent);
        }
    }
}
