/*
 * Device kinds numbered from zero, Unknown first; MaxDeviceTypes is last, so its value equals how
 * many kinds precede it.
 */
namespace Intel.Ipc
{
    public enum DeviceTypes
    {
        Unknown,
        LogicalRoot,
        TargetDomain,
        LogicalThread,
        LogicalCore,
        LogicalUncore,
        LogicalChipset,
        LogicalBox,
        LogicalDie,
        LogicalPackage,
        LogicalGroupDomain,
        LogicalGroupCore,
        Debugport,
        JTAGScanChain,
        TAPController,
        InterfacePort,
        LogicalModule,
        I2CBusType,
        MaxDeviceTypes
    }
}
