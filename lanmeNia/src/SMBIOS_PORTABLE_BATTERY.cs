using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Linq;

namespace lanmeNia
{
  public static partial class BiosTables
  {
    #region SMBIOS_PORTABLE_BATTERY Class
    public partial class SMBIOS_PORTABLE_BATTERY : BiosTables.IBiosTable
    {
      #region Structures
      /// <summary>
      /// Pack = 1 keeps the fields at the byte offsets of the firmware record; default packing
      /// would insert gaps before the UInt16 and UInt32 fields and every later field would read the
      /// wrong bytes.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct TableData
      {
        /// <summary>
        /// Header.Length, not the size of this struct, is what the string-set lookup in ToString
        /// uses to find where the text strings begin.
        /// </summary>
        public SMBIOS_TABLE_HEADER Header;
        /// <summary>
        /// Byte fields that name a string hold a 1-based index into the string set that follows the
        /// formatted area, not the text itself.
        /// </summary>
        public byte Location; //A string that contains the physical location of the Portable Battery
        public byte Manufacturer; //This field is a string containing the battery manufacturer’s name
        public byte ManufactureDate; //A string that identifies the date that the Battery was manufactured
        public byte SerialNumber; //A string containing the battery's serial number
        public byte DeviceName; //A string that identifies the Battery name
        public byte DeviceChemistry; //Identifies the battery chemistry
        public UInt16 DesignCapacity; //The theoretical capacity of a fully charged battery, in mWatt-hours
        public UInt16 DesignVoltage; //The design voltage of the battery, in mVolts
        public byte SBDSVersionNumber; //A string field that identifies the Smart Battery Data Specification version number that the battery supports
        public byte MaximumErrorInBatteryData; //Specifies the maximum error, as an unsigned percentage in the data reported from the battery (0 to 100%), or 255 if unknown.
        public UInt16 SBDSSerialNumber; //If the battery supports the workstation version of the SBDS standard, this field contains its serial number.
        public UInt16 SBDSManufactureDate; //If the battery supports the workstation version of the SBDS standard, this field contains the date of its manufacture
        public byte SBDSDeviceChemistry; //If the battery supports the workstation version of the SBDS standard, this field contains a string that identifies the battery chemistry. If this field is defined, it overrides the value of the Device Chemistry field.
        public byte DesignCapacityMultiplier; /*If the battery supports the workstation version of the SBDS standard, this field contains a multiplier for the Design Capacity field.Note that past versions of the specification supported a value of 0 when no multiplier was needed.
                                                  Existing Systems may contain either a 0 or a 1 for a multiplier of 1 */
        public UInt32 OEMSpecific; //BIOS Vendor/OEM-specific data
        /// <summary>
        /// The 400-byte tail gives the copied buffer room so a record longer than the declared
        /// fields still fits in the struct; it is never read.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
        private byte[] padding;
      }
      #endregion

      #region Public Methods
      #region IBiosTables
      public override string ToString()
      {
        try
        {
          // Strings are collected once and then looked up by index for every string field below.
          string[] smbiosStrings = BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

          string str = "";
          str += string.Format("  {0,-30}: {1}\n", "Type", _tableData.Header.Type);
          str += string.Format("  {0,-30}: {1}\n", "Length", _tableData.Header.Length);
          str += string.Format("  {0,-30}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle);
          str += string.Format("  {0,-30}: {1}\n", "Location", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.Location));
          str += string.Format("  {0,-30}: {1}\n", "Manufacturer", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.Manufacturer));
          str += string.Format("  {0,-30}: {1}\n", "Manufacture Date", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.ManufactureDate));
          str += string.Format("  {0,-30}: {1}\n", "Serial Number", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.SerialNumber));
          str += string.Format("  {0,-30}: {1}\n", "Device Name", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.DeviceName));
          str += string.Format("  {0,-30}: {1}\n", "Device Chemistry", BiosTables.GetEnumDesc(BiosTables.SMBIOS_PORTABLE_BATTERY_DEVICE_CHEMISTRY, _tableData.DeviceChemistry));
          // A value of zero is printed as unknown instead of with a unit.
          str += string.Format("  {0,-30}: {1}\n", "Design Capacity", _tableData.DesignCapacity + (_tableData.DesignCapacity != 0x00 ? " mWatt-hours" : " (Unknown)"));
          str += string.Format("  {0,-30}: {1}\n", "Design Voltage", _tableData.DesignVoltage + (_tableData.DesignVoltage != 0x00 ? " mVolts" : " (Unknown)"));
          str += string.Format("  {0,-30}: {1}\n", "SBDS Version Number", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.SBDSVersionNumber));
          // 255 means the error is unknown; 0 to 100 are percentages and are printed bare.
          str += string.Format("  {0,-30}: {1}\n", "Maximum Error in Battery Data", _tableData.MaximumErrorInBatteryData + (_tableData.MaximumErrorInBatteryData == 255 ? " (Unknown)" : ""));
          str += string.Format("  {0,-30}: {1}\n", "SBDS Serial Number", _tableData.SBDSSerialNumber);
          str += string.Format("  {0,-30}: {1}\n", "SBDS Manufacture Date", SBDSManufactureDateToString(_tableData.SBDSManufactureDate));
          str += string.Format("  {0,-30}: {1}\n", "SBDS Device Chemistry", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.SBDSDeviceChemistry));
          // Printed raw; both 0 and 1 mean a multiplier of 1, so the capacity above is never
          // scaled here.
          str += string.Format("  {0,-30}: {1}\n", "Design Capacity Multiplier", _tableData.DesignCapacityMultiplier);
          str += string.Format("  {0,-30}: 0x{1:X8}\n", "OEM-specific", _tableData.OEMSpecific);

          return str;
        }
        catch (Exception e)
        {
          // Any failure while formatting is wrapped in the library exception with the original
          // exception text appended.
          StatusCode statusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
          statusCode.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      #endregion
      #endregion

      #region Public Static Methods
      /// <summary>
      /// Splits the packed date into bits 15-9 (years after 1980), bits 8-5 (month) and bits 4-0
      /// (day). For example 0x4A6F is 37, 3 and 15, printed as "0x4A6F (3/15/2017)".
      /// </summary>
      public static string SBDSManufactureDateToString(UInt16 value)
      {
        //The date the pack was manufactured in the following format: ((year-1980) * 512) + (month * 32) + day
        System.UInt64 year = (1980 + Utility.GetBitField(value, 9, 7, 16));
        System.UInt64 month = (Utility.GetBitField(value, 5, 4, 16));
        System.UInt64 day = (Utility.GetBitField(value, 0, 5, 16));
        return (string.Format("0x{0:X4} ({1}/{2}/{3})", value, month, day, year));
      }
      #endregion
    }
    #endregion
  }
}
