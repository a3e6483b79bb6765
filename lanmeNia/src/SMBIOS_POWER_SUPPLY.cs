/*
 * Decodes an SMBIOS type 39 structure that describes a power supply. Either address-taking
 * constructor passes its address and size to the matching Copy, which marshals the raw bytes into
 * the packed TableData and wraps any failure in a lanmeNiaException. ToString first reads the
 * structure's text strings, then resolves the string-number fields against them and maps the
 * sentinel values 8000h and FFFFh to text. It then appends a per-bit breakdown of the
 * characteristics word, built by PowerSupplyCharacteristicsToString.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Linq;

namespace lanmeNia
{
  public static partial class BiosTables
  {
    #region SMBIOS_POWER_SUPPLY Class
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public class SMBIOS_POWER_SUPPLY : BiosTables.IBiosTable
    {
      #region Structures
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct TableData
      {
        public SMBIOS_TABLE_HEADER Header;
        public byte PowerUnitGroup; //If multiple Power Supplies are to be cooperatively controlled and monitored, a byte with a non-zero value can be used to associate them with a single logical Power Supply
        /// <summary>
        /// This field and the six byte fields after it are string numbers; ToString resolves each
        /// one through GetSmbiosTableTextString.
        /// </summary>
        public byte Location; //Identifies the location of the power supply in the same format as other SMBIOS structures
        public byte DeviceName; //A string that identifies the power supply name such as ‘503’ or ‘PS0’
        public byte Manufacturer; //The name of the power supply manufacturer
        public byte SerialNumber; //Power supply serial number
        public byte AssetTagNumber; //The asset tag for the power supply
        public byte ModelPartNumber; //The manufacturer’s model number for the power supply
        public byte RevisionLevel; //The power supply hardware version number
        /// <summary>
        /// ToString prints 8000h as Unknown and any other value with a milliWatts suffix; for
        /// example, 01F4h prints as "500 milliWatts".
        /// </summary>
        public UInt16 MaxPowerCapacity; //The maximum power supply capacity in milli - Watts, or 8000h if unknown.
        /// <summary>
        /// Holds packed bit fields that PowerSupplyCharacteristicsToString splits into bits 15-14,
        /// 13-10, 9-7 and 6-3, plus the single bits 2, 1 and 0.
        /// </summary>
        public UInt16 PowerSupplyCharacteristics; /*General characteristics of the power supply.
                                                      Bit Offset Bit Length                                                                             Description   */
        public UInt16 InputVoltageProbeHandle; //Refers to the input voltage Probe associated with the power supply, or FFFFh if not present.
        public UInt16 CoolingDeviceHandle; //Refers to the Cooling Device associated with the power supply, or FFFFh if not present
        public UInt16 InputCurrentProbeHandle; //Refers to the input current Probe associated with the power supply, or FFFFh if not present
        /// <summary>
        /// Never read here; its SizeConst makes the marshalled TableData 400 bytes larger than the
        /// fields above.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
        private byte[] padding;
      }
      #endregion

      #region Fields
      public TableData _tableData;
      #endregion

      #region Public Methods
      #region IBiosTables
      public SMBIOS_POWER_SUPPLY() { }
      /// <summary>
      /// Returns a fixed value, not one taken from Header.Type of the loaded data.
      /// </summary>
      public byte getTableType() => 39;
      public SMBIOS_POWER_SUPPLY(UInt64 physicalAddress, UInt32 size)
      {
        Copy(physicalAddress, size);
      }
      public SMBIOS_POWER_SUPPLY(IntPtr virtualAddress, UInt32 size)
      {
        Copy(virtualAddress, size);
      }
      public void Copy(System.UInt64 physicalAddress, System.UInt32 size)
      {
        try
        {
          // The struct field's GetType() supplies the target type even before any load, and the
          // cast unboxes Utility.Copy's result; a failure in either step lands in the catch below.
          _tableData = (BiosTables.SMBIOS_POWER_SUPPLY.TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
        }
        catch (System.Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
          // Appends the original exception text to the status message, so the caller sees both the
          // failure category and its cause.
          statusCode.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      public void Copy(System.IntPtr virtualAddress, uint size)
      {
        try
        {
          _tableData = (BiosTables.SMBIOS_POWER_SUPPLY.TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
        }
        catch (System.Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
          statusCode.message += string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      public override string ToString()
      {
        try
        {
          // Must run before the lines below, since the string-number fields are looked up in the
          // array it returns.
          string[] smbiosStrings = BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

          string str = "";
          str += string.Format("  {0,-30}: {1}\n", "Type", _tableData.Header.Type);
          str += string.Format("  {0,-30}: {1}\n", "Length", _tableData.Header.Length);
          str += string.Format("  {0,-30}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle);
          str += string.Format("  {0,-30}: 0x{1:X2}\n", "Power Unit Group", _tableData.PowerUnitGroup);
          str += string.Format("  {0,-30}: {1}\n", "Location", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.Location));
          str += string.Format("  {0,-30}: {1}\n", "Device Name", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.DeviceName));
          str += string.Format("  {0,-30}: {1}\n", "Manufacturer", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.Manufacturer));
          str += string.Format("  {0,-30}: {1}\n", "Serial Number", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.SerialNumber));
          str += string.Format("  {0,-30}: {1}\n", "Asset Tag Number", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.AssetTagNumber));
          str += string.Format("  {0,-30}: {1}\n", "Model Part Number", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.ModelPartNumber));
          str += string.Format("  {0,-30}: {1}\n", "Revision Level", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.RevisionLevel));
          str += string.Format("  {0,-30}: {1}\n", "Max Power Capacity", _tableData.MaxPowerCapacity == 0x8000 ? "Unknown" : _tableData.MaxPowerCapacity + " milliWatts");
          // No newline follows {2} because every line that PowerSupplyCharacteristicsToString
          // returns already ends in one.
          str += string.Format("  {0,-30}: 0x{1:X4}\n{2}", "Power Supply Characteristics", _tableData.PowerSupplyCharacteristics,
                                PowerSupplyCharacteristicsToString(_tableData.PowerSupplyCharacteristics));
          // Each of the three handles prints the same fixed text for FFFFh; any other value prints
          // as four hex digits, for example 0x002A.
          str += string.Format("  {0,-30}: {1}\n", "Input Voltage Probe Handle", _tableData.InputVoltageProbeHandle == 0xFFFF ? "No probe is provided." : string.Format("0x{0:X4}", _tableData.InputVoltageProbeHandle));
          str += string.Format("  {0,-30}: {1}\n", "Cooling Device Handle", _tableData.CoolingDeviceHandle == 0xFFFF ? "No probe is provided." : string.Format("0x{0:X4}", _tableData.CoolingDeviceHandle));
          str += string.Format("  {0,-30}: {1}\n", "Input Current Probe Handle", _tableData.InputCurrentProbeHandle == 0xFFFF ? "No probe is provided." : string.Format("0x{0:X4}", _tableData.InputCurrentProbeHandle));

          return str;
        }
        catch (Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
          // Replaces the message instead of appending to it, unlike the Copy methods.
          statusCode.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      #endregion
      #endregion
      #region Public Static Methods
      /// <summary>
      /// Reads only its argument, not _tableData, and emits one line per field from the high bits
      /// down. Each field is at most 4 bits wide, so X1 always prints a single hex digit. For
      /// example, 0x11A2 gives bits 15-14 = 0, 13-10 = 4, 9-7 = 3, 6-3 = 4, bit 2 = 0, bit 1 = 1
      /// and bit 0 = 0. It therefore reports present as True, and unplugged and hot replaceable as
      /// False.
      /// </summary>
      public string PowerSupplyCharacteristicsToString(UInt16 value)
      {
        string str = "";
        UInt16 fieldValue;

        fieldValue = (UInt16)Utility.GetBitField(value, 14, 2, 16);
        // Bits 15-14 are expected to be zero; any other value is still printed, with an error note
        // rather than an exception.
        str += string.Format("   {0,-10}: 0x{1:X1} - {2}\n", "Bits 15-14", fieldValue, fieldValue == 0x00 ? "Reserved" : "Reserved (ERROR: value not set to 0)");

        fieldValue = (UInt16)Utility.GetBitField(value, 10, 4, 16);
        // The 4-bit value is passed to GetEnumDesc as its lookup key; the status and input voltage
        // range switching lines follow the same pattern.
        str += string.Format("   {0,-10}: 0x{1:X1} - {2}\n", "Bits 13-10", fieldValue, "DMTF Power Supply Type: " + GetEnumDesc(SMBIOS_POWER_SUPPLY_DMTF_TYPE, fieldValue));

        fieldValue = (UInt16)Utility.GetBitField(value, 7, 3, 16);
        str += string.Format("   {0,-10}: 0x{1:X1} - {2}\n", "Bits 9-7", fieldValue, "Status: " + GetEnumDesc(SMBIOS_POWER_SUPPLY_STATUS, fieldValue));

        fieldValue = (UInt16)Utility.GetBitField(value, 3, 4, 16);
        str += string.Format("   {0,-10}: 0x{1:X1} - {2}\n", "Bits 6-3", fieldValue, "DMTF Input Voltage Range Switching: " + GetEnumDesc(SMBIOS_POWER_SUPPLY_DMTF_IVRS, fieldValue));

        fieldValue = (UInt16)Utility.GetBitField(value, 2, 1, 16);
        // Each single-bit flag prints as True or False from comparing the bit to 1.
        str += string.Format("   {0,-10}: 0x{1:X1} - {2}\n", "Bit 2", fieldValue, "Power Supply is unplugged from the wall: " + (fieldValue == 0x01));

        fieldValue = (UInt16)Utility.GetBitField(value, 1, 1, 16);
        str += string.Format("   {0,-10}: 0x{1:X1} - {2}\n", "Bit 1", fieldValue, "Power Supply is present: " + (fieldValue == 0x01));

        fieldValue = (UInt16)Utility.GetBitField(value, 0, 1, 16);
        str += string.Format("   {0,-10}: 0x{1:X1} - {2}\n", "Bit 0", fieldValue, "Power Supply is hot replaceable: " + (fieldValue == 0x01));
        return str;
      }
      #endregion
    }
    #endregion
  }
}
