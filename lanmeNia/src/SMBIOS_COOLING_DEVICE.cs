using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Linq;

namespace lanmeNia
{
  public static partial class BiosTables
  {
    #region SMBIOS_COOLING_DEVICE Class
    /// <summary>
    /// Pack = 1 on the class matches the nested struct, so nothing is padded between fields.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public class SMBIOS_COOLING_DEVICE : BiosTables.IBiosTable
    {
      #region Structures
      /// <summary>
      /// Field order and sizes must follow the firmware record byte for byte; the UInt32 after two
      /// bytes would be misaligned without Pack = 1.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct TableData
      {
        public SMBIOS_TABLE_HEADER Header;
        public UInt16 TemperatureProbeHandle; //This is a handle which refers to the Temperature Probe that monitors the air flow by the Cooling Device
        /// <summary>
        /// Bits 4-0 hold the device type and bits 7-5 the status; DeviceTypeAndStatusToString
        /// splits them.
        /// </summary>
        public byte DeviceTypeAndStatus; //This field identifies the general type of Cooling Device, such as Fan, Centrifugal Blower, etc.
        public byte CoolingUintGroup; //If multiple Cooling Units are to be cooperatively controlled and monitored, a non-zero byte can be used to associate them with a single logical Cooling Unit
        public UInt32 OEMDefined; //This field contains OEM-specific data.
        public UInt16 NominalSpeed; //Nominal speed of a Cooling Device, in revolutions-per-minute (rpm), or 8000h if unknown or non-rotating.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
        private byte[] padding;
      }
      #endregion

      #region Fields
      public TableData _tableData;
      #endregion

      #region Public Methods
      #region IBiosTables
      public SMBIOS_COOLING_DEVICE() { }
      /// <summary>
      /// Type 27 is the record type this class parses; it is used to find matching records.
      /// </summary>
      public byte getTableType() => 27;
      public SMBIOS_COOLING_DEVICE(UInt64 physicalAddress, UInt32 size)
      {
        Copy(physicalAddress, size);
      }
      public SMBIOS_COOLING_DEVICE(IntPtr virtualAddress, UInt32 size)
      {
        Copy(virtualAddress, size);
      }
      public void Copy(System.UInt64 physicalAddress, System.UInt32 size)
      {
        try
        {
          // The whole struct, padding included, is filled from memory; size limits how many bytes
          // are read.
          _tableData = (BiosTables.SMBIOS_COOLING_DEVICE.TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
        }
        catch (System.Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
          // The message is appended to the status code's existing text.
          statusCode.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      public void Copy(System.IntPtr virtualAddress, uint size)
      {
        try
        {
          _tableData = (BiosTables.SMBIOS_COOLING_DEVICE.TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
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
          //NOTE: Notice that smbiosStrings is NOT populated; Meaning that full cooling device structure provided by UEFI is NOT yet read out!
          BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

          string str = "";
          str += string.Format("  {0,-30}: {1}\n", "Type", _tableData.Header.Type);
          str += string.Format("  {0,-30}: {1}\n", "Length", _tableData.Header.Length);
          str += string.Format("  {0,-30}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle);
          str += string.Format("  {0,-30}: {1}\n", "Temperature Probe Handle", _tableData.TemperatureProbeHandle == 0xFFFF ? "No probe is provided." : string.Format("0x{0:X4}", _tableData.TemperatureProbeHandle));
          str += string.Format("  {0,-30}: {1}\n", "Device Type and Status", DeviceTypeAndStatusToString(_tableData.DeviceTypeAndStatus));
          str += string.Format("  {0,-30}: 0x{1:X2}\n", "Cooling Unit Group", _tableData.CoolingUintGroup);
          str += string.Format("  {0,-30}: 0x{1:X8}\n", "OEM-defined", _tableData.OEMDefined);
          // Nominal Speed is only printed when the header says the record is longer than 12 bytes,
          // which shorter records stop short of; below that its bytes belong to whatever follows.
          if (_tableData.Header.Length > 12)
          {
            // 0x8000 marks an unknown or non-rotating device.
            str += string.Format("  {0,-30}: {1}\n", "Nominal Speed", _tableData.NominalSpeed == 0x8000 ? "Unknown" : _tableData.NominalSpeed + " rpm");
          }
          return str;
        }
        catch (Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
          statusCode.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      #endregion
      #endregion
      #region Public Static Methods
      public static string DeviceTypeAndStatusToString(byte value)
      {
        // Example: 0x63 gives type 3 (bits 4-0) and status 3 (bits 7-5).
        string deviceType = BiosTables.GetEnumDesc(BiosTables.SMBIOS_COOLING_DEVICE_TYPE, (UInt32)Utility.GetBitField(value, 0, 5, 8));
        string status = BiosTables.GetEnumDesc(BiosTables.SMBIOS_COOLING_DEVICE_STATUS, (UInt32)Utility.GetBitField(value, 5, 3, 8));
        return deviceType + " (" + status + ")";
      }
      #endregion

    }
    #endregion
  }
}
