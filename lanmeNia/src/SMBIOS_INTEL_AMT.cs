using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Linq;

namespace lanmeNia
{
  public static partial class BiosTables
  {
    #region SMBIOS_INTEL_AMT Class
    /// <summary>
    /// Pack = 1 keeps the vendor record layout byte for byte.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public class SMBIOS_INTEL_AMT : BiosTables.IBiosTable
    {
      #region Structures
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct TableData
      {
        public SMBIOS_TABLE_HEADER Header;
        /// <summary>
        /// Read as a little-endian UInt32, so the four signature characters appear reversed when
        /// shown as one hex number.
        /// </summary>
        public UInt32 AMTSignature; //AMT Signature, ‘$AMT’
        public byte AmtSupported; //Indicates if this chipset supports AMT where a value of non-zero means supported. 0(zero) means not supported.
        public byte AmtEnabled; //This is an input to SetupAMT.efi, with non-zero meaning “Enabled” and zero meaning “Disabled.” This is documented with in the Mobile CRID (DocID# 416431). 
        public byte IDEREnabled; //Read-only field to indicate if IDER is enabled, AMT is supported on this SKU and IDER optionROM is enabled.This field should be considered invalid if AMTSupported is 0.Non-zero means “Yes.” Zero means “No.”
        public byte SOLEnabled; //Read-only field to indicate if SOL is enabled, AMT is supported on this SKU and SOL optionROM is enabled.This field should be considered invalid if AMTSupported is 0.Non-zero means “Yes.” Zero means “No.”
        public byte NetworkEnabled; //This is an input to SetupAMT.efi, with non-zero meaning “Enabled” and zero meaning “Disabled.”This is documented with in the Mobile CRID (DocID# 416431).
        /// <summary>
        /// Expected to be 0xA5, the same value as TableExpectedData._extendedData; printed raw in
        /// hex.
        /// </summary>
        public byte ExtendedData; //Constant set to 165 = 10 1001 2. This allows AMT to read beyond the ASF_INFO table.
        /// <summary>
        /// Each bit is a separate capability; OEMCapabilities1ToString decodes bits 0 to 7.
        /// </summary>
        public byte OEMCapabilities1; //This byte is used to indicate which fngerprint reader device is supported on SKU.
        public byte OEMCapabilities2; //indicates which TLS chipset platform supports
        public byte OEMCapabilities3; //Indicates which Wi-Fi chipset platform supports.
        public byte OEMCapabilities4; //This reserved byte is given values in future products to differentiate BIOS, chipset and NIC capabilities.Values are to be added as changes are made.
        public byte KVMEnabled; //KVM setting for feature on/off (1=on; 0=off)
        public byte Reserved; //This is a reserved byte. It is not intended to be used in this production.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
        private byte[] padding;
      }
      #endregion
      /// <summary>
      /// Reference values to compare a parsed record against.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      public static class TableExpectedData
      {
        public static readonly byte _type = 0x82;
        public static readonly byte _length = 0x14;
        /// <summary>
        /// 0x544D4124 is the number the signature bytes give when read little-endian; ToString
        /// compares against the same literal.
        /// </summary>
        public static readonly UInt32 _amtSygnature = 0x544D4124; //UInt32 value of ‘AMT$’ or AMT_STRUCTURE_STRING_HEX in HEX
        public static readonly byte _amtSupport = 0x01;
        public static readonly byte _amtEnabled = 0x01;
        public static readonly byte _extendedData = 0xA5;
        public static readonly byte _OEMCapabilities1_bit0 = 0x01;
        public static readonly byte _OEMCapabilities1_bit1 = 0x01;
      }

      #region Fields
      public TableData _tableData;
      #endregion

      #region Public Methods
      #region IBiosTables
      public SMBIOS_INTEL_AMT() { }
      /// <summary>
      /// 0x82 matches TableExpectedData._type.
      /// </summary>
      public byte getTableType() => 0x82;
      public SMBIOS_INTEL_AMT(UInt64 physicalAddress, UInt32 size)
      {
        Copy(physicalAddress, size);
      }
      public SMBIOS_INTEL_AMT(IntPtr virtualAddress, UInt32 size)
      {
        Copy(virtualAddress, size);
      }
      public void Copy(System.UInt64 physicalAddress, System.UInt32 size)
      {
        try
        {
          _tableData = (BiosTables.SMBIOS_INTEL_AMT.TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
        }
        catch (System.Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
          statusCode.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      public void Copy(System.IntPtr virtualAddress, uint size)
      {
        try
        {
          _tableData = (BiosTables.SMBIOS_INTEL_AMT.TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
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
          //NOTE: Notice that smbiosStrings is NOT populated; Meaning that full INTEL AMT structure provided by UEFI is NOT yet read out!
          BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

          return ("" +
            string.Format("  {0,-20}: {1}\n", "Type", _tableData.Header.Type) +
            string.Format("  {0,-20}: {1}\n", "Length", _tableData.Header.Length) +
            string.Format("  {0,-20}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle) +
            string.Format("  {0,-20}: {1}\n", "AMT Signature", BiosTables.ConvertSignatureToString(_tableData.AMTSignature) + string.Format(" (0x{0:X8})", _tableData.AMTSignature) + (_tableData.AMTSignature != 0x544D4124 ? " (NOTE: Value must set to '$AMT': 0x544D4124)" : "")) +
            string.Format("  {0,-20}: {1}\n", "AMT Supported", BoolToString(_tableData.AmtSupported)) +
            string.Format("  {0,-20}: {1}\n", "AMT Enabled", BoolToString(_tableData.AmtEnabled)) +
            string.Format("  {0,-20}: {1}\n", "IDER Enabled", BoolToString(_tableData.IDEREnabled)) +
            string.Format("  {0,-20}: {1}\n", "SOL Enabled", BoolToString(_tableData.SOLEnabled)) +
            string.Format("  {0,-20}: {1}\n", "Network Enabled", BoolToString(_tableData.NetworkEnabled)) +
            string.Format("  {0,-20}: 0x{1:X2}\n", "Extended Data", _tableData.ExtendedData) +
            string.Format("  {0,-20}: 0x{1:X2}\n{2}", "OEM Capabilities 1", _tableData.OEMCapabilities1, OEMCapabilities1ToString(_tableData.OEMCapabilities1)) +
            string.Format("  {0,-20}: {1}\n", "OEM Capabilities 2", BiosTables.GetEnumDesc(BiosTables.SMBIOS_INTEL_AMT_TERMINAL_TYPE, _tableData.OEMCapabilities2)) +
            string.Format("  {0,-20}: {1}\n", "OEM Capabilities 3", string.Format("0x{0:X2}", _tableData.OEMCapabilities3) + (_tableData.OEMCapabilities3 != 0x00 ? " (NOTE: Reserved value must set to 00h)" : "")) +
            string.Format("  {0,-20}: {1}\n", "OEM Capabilities 4", string.Format("0x{0:X2}", _tableData.OEMCapabilities4) + (_tableData.OEMCapabilities4 != 0x00 ? " (NOTE: Reserved value must set to 00h)" : "")) +
            string.Format("  {0,-20}: {1}\n", "KVM Enabled", BoolToString(_tableData.KVMEnabled)) +
            string.Format("  {0,-20}: 0x{1:X2}\n", "Reserved", _tableData.Reserved)
            );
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
      /// <summary>
      /// Only 1 and 0 map to Yes and No; any other byte gives N/A, although the field comments
      /// treat every non-zero as yes.
      /// </summary>
      public static string BoolToString(byte value)
      {
        switch (value)
        {
          case 0x01:
            return ("Yes");
          case 0x00:
            return ("No");
          default:
            return ("N/A");
        }
      }

      /// <summary>
      /// Prints one line per bit, bit 0 first, each with its description at the same index.
      /// </summary>
      public static string OEMCapabilities1ToString(UInt64 value)
      {
        System.Text.StringBuilder str = new System.Text.StringBuilder();

        string[] capabilityDescriptions = new string[]{ "IDER Redirection supported", "Serial over LAN supported", "BIOS reflash supported",
                                                    "BIOS boot input setup screen supported", "BIOS pause before booting operating system is supported",
                                                    "BIOS does not support boot from Floopy device", "BIOS does not support boot from CD device",
                                                    "KVM supported"};

        // Exactly eight bits, matching the eight descriptions; indexing past 7 would throw.
        for (uint i = 0; i < 8; i++)
        {
          str.AppendFormat("   {0,-6}: {1,-6} - {2}\n", "Bit " + i, Utility.GetBitField(value, i, 1, 8) == 0x01, capabilityDescriptions[i]);
        }
        return str.ToString();
      }

      #endregion
    }
    #endregion
  }
}
