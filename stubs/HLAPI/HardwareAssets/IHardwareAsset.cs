// Stand-in for the AMT High Level API (HLAPI): the hardware assets that the firmware collected from the platform.
namespace Intel.Manageability.HardwareAssets
{
    public interface IHardwareAsset
    {
        BIOSInfo[] BIOSesInfo { get; }
        ComputerSystem ComputerSystem { get; }
        BaseBoard[] BaseBoards { get; }
        Processor[] CPUs { get; }
        MemoryModule[] MemoryModules { get; }
        FieldReplaceableUnit[] FRUs { get; }
        MediaDevice[] MediaDevices { get; }
        PortableBattery[] Batteries { get; }
        Sensor[] Sensors { get; }
        VproVerificationTable VproTable { get; }
        AmtInformation AmtInfo { get; }
        Fan[] Fans { get; }
        PowerSupply[] PowerSupplies { get; }
        PortableBatteryEx[] BatteriesEx { get; }

        void SetUpdateMediaDeviceTableState(bool enable, bool isPersistent);
    }
}
