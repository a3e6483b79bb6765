/*
 * Decodes an SMBIOS structure of type 0x81 that has four single-byte fields after the common
 * header. Either address-taking constructor passes its address and size to the matching Copy,
 * which marshals the raw bytes into the packed TableData and wraps any failure in a
 * lanmeNiaException. ToString reads the structure's text strings from just past Header.Length and
 * resolves the Description and SystemID string numbers against them. It also flags a
 * StructureVersion other than 1 and an Attributes value other than 0 or 1.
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
    #region SMBIOS_INTEL_ASF Class
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public class SMBIOS_INTEL_ASF : BiosTables.IBiosTable
    {
      #region Structures
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct TableData
      {
        public SMBIOS_TABLE_HEADER Header;
        /// <summary>
        /// Holds a string number, not text; ToString resolves it with GetSmbiosTableTextString
        /// against the strings read after the formatted area.
        /// </summary>
        public byte Description; //This field identifies the structure property
        public byte StructureVersion; //This field identifies the version of this structure; currently this field is always set to 1.
        public byte SystemID; //This field identifies the system ID string; the last number in the ID string is overwritten with a correct sub-ID based on the CPU
        public byte Attributes; // identifies whether ASF is supported (i.e., discovered within the firmware volume and hook into the boot process). A value of 1 means that ASF is enabled
        /// <summary>
        /// Never read here; its SizeConst makes the marshalled TableData 400 bytes larger than the
        /// fields above.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
        private byte[] padding;
      }
      #endregion
      /// <summary>
      /// Holds reference values for a well-formed structure. _length 0x8 equals the 4-byte SMBIOS
      /// header plus the four single-byte fields, and _attribute equals the text AttributesToString
      /// returns for an Attributes value of 1.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      public static class TableExpectedData
      {
        public static readonly byte _length = 0x8;
        public static readonly string _description = "Intel_ASF"; //Description field should always set to string "Intel_ASF"
        public static readonly byte _struct_version = 0x1;//Structure Version field should always set to 1
        public static readonly string _systemID = "Intel_ASF_001"; //string of ASF system ID for system
        public static readonly string _attribute = "Enable ASF";
      }
      #region Fields
      public TableData _tableData;
      #endregion

      #region Public Methods
      #region IBiosTables
      public SMBIOS_INTEL_ASF() { }
      /// <summary>
      /// Returns a fixed number; it does not read Header.Type from the loaded data.
      /// </summary>
      public byte getTableType() => 0x81;
      public SMBIOS_INTEL_ASF(UInt64 physicalAddress, UInt32 size)
      {
        Copy(physicalAddress, size);
      }
      public SMBIOS_INTEL_ASF(IntPtr virtualAddress, UInt32 size)
      {
        Copy(virtualAddress, size);
      }
      public void Copy(System.UInt64 physicalAddress, System.UInt32 size)
      {
        try
        {
          // _tableData.GetType() works before anything is loaded because TableData is a struct,
          // and the cast unboxes the object Utility.Copy returns; an exception from either step is
          // wrapped below.
          _tableData = (BiosTables.SMBIOS_INTEL_ASF.TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
        }
        catch (System.Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
          // Appends the source exception's text to the status code's message, so the thrown
          // lanmeNiaException carries both the generic failure and its cause.
          statusCode.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      public void Copy(System.IntPtr virtualAddress, uint size)
      {
        try
        {
          _tableData = (BiosTables.SMBIOS_INTEL_ASF.TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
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
          // Must run before the formatted lines, since Description and SystemID are looked up by
          // number in the array it returns.
          string[] smbiosStrings = BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

          return ("" +
            string.Format("  {0,-20}: {1}\n", "Type", _tableData.Header.Type) +
            string.Format("  {0,-20}: {1}\n", "Length", _tableData.Header.Length) +
            string.Format("  {0,-20}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle) +
            string.Format("  {0,-20}: {1}\n", "Description", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.Description)) +
            string.Format("  {0,-20}: {1}\n", "Structure Version", string.Format("0x{0:X2}", _tableData.StructureVersion) + (_tableData.StructureVersion != 0x01 ? " (ERROR: Value must be equal to 01h) " : "")) +
            string.Format("  {0,-20}: {1}\n", "System ID", BiosTables.GetSmbiosTableTextString(smbiosStrings, _tableData.SystemID)) +
            string.Format("  {0,-20}: {1}\n", "Attributes", AttributesToString()));
        }
        catch (Exception e)
        {
          StatusCode statusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
          statusCode.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
          throw new lanmeNiaException(statusCode);
        }
      }
      public string AttributesToString()
      {
        if (_tableData.Attributes == 0) return ("Disable ASF");
        if (_tableData.Attributes == 1) return ("Enable ASF");
        // Any value besides 0 and 1 gives a message rather than an exception; for example, 2
        // yields a text starting "ERROR: Value is 2".
        return (string.Format("ERROR: Value is {0}; only valid values are 0 (i.e., ASF disabled) and 1 (i.e., ASF enabled).", _tableData.Attributes));
      }
      #endregion
      #endregion
    }
    #endregion
  }
}
