/*
 * Holds the hardware asset tables reported by an AMT instance and exposes them through the
 * IHardwareAsset properties. The constructor that takes an IAMTInstance reads each table from
 * amt.HardwareAsset once and keeps the returned references in auto-properties, so later property
 * reads do not go back to amt. The parameterless constructor leaves every property null for
 * callers to fill through the setters.
 */
using System;
using Intel.Manageability;
using Intel.Manageability.HardwareAssets;

namespace PIBiosTables
{
    public class HardwareAssetInfo : IHardwareAsset
    {
        public HardwareAssetInfo()
        {
        }

        public HardwareAssetInfo(IAMTInstance amt)
        {
            // Rejecting null here raises ArgumentNullException naming the parameter, instead of a
            // NullReferenceException on the first amt.HardwareAsset access below.
            if (amt == null)
            {
                throw new ArgumentNullException("amt");
            }

            BIOSesInfo = amt.HardwareAsset.BIOSesInfo;
            ComputerSystem = amt.HardwareAsset.ComputerSystem;
            BaseBoards = amt.HardwareAsset.BaseBoards;
            CPUs = amt.HardwareAsset.CPUs;
            MemoryModules = amt.HardwareAsset.MemoryModules;
            FRUs = amt.HardwareAsset.FRUs;
            MediaDevices = amt.HardwareAsset.MediaDevices;
            // Batteries is not read from amt and stays null after this constructor, unlike the
            // other tables.
            Batteries = null;
            Sensors = amt.HardwareAsset.Sensors;
            VproTable = amt.HardwareAsset.VproTable;
            AmtInfo = amt.HardwareAsset.AmtInfo;
            Fans = amt.HardwareAsset.Fans;
            PowerSupplies = amt.HardwareAsset.PowerSupplies;

        }

        public void SetUpdateMediaDeviceTableState(bool enable, bool isPersistent)
        {
            throw new NotImplementedException();
        }

        public BIOSInfo[] BIOSesInfo
        {
            get;
            set;
        }
        public ComputerSystem ComputerSystem
        {
            get;
            set;
        }
        public BaseBoard[] BaseBoards
        {
            get;
            set;
        }
        public Processor[] CPUs
        {
            get;
            set;
        }
        public MemoryModule[] MemoryModules
        {
            get;
            set;
        }
        public FieldReplaceableUnit[] FRUs
        {
            get;
            set;
        }
        public MediaDevice[] MediaDevices
        {
            get;
            set;
        }
        public PortableBattery[] Batteries
        {
            get;
            set;
        }
        public Sensor[] Sensors
        {
            get;
            set;
        }
        public VproVerificationTable VproTable
        {
            get;
            set;
        }
        public AmtInformation AmtInfo
        {
            get;
            set;
        }
        public Fan[] Fans
        {
            get;
            set;
        }
        public PowerSupply[] PowerSupplies
        {
            get;
            set;
        }

        public PortableBatteryEx[] BatteriesEx
        {
            get { throw new NotImplementedException(); }
        }
    }
}
