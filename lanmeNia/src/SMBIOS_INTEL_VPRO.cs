/*
 * Gives SMBIOS_INTEL_VPRO its constructors and its fixed table type 0x83. Each address-taking
 * constructor loads _tableData at once by passing the address and size to Copy.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;

namespace lanmeNia
{
  public static partial class BiosTables
  {
    #region SMBIOS_INTEL_VPRO Class
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public partial class SMBIOS_INTEL_VPRO : BiosTables.IBiosTable
    {
      #region Fields
      public TableData _tableData;
      #endregion

      #region Public Methods
      #region IBiosTables
      /// <summary>
      /// Leaves _tableData at its default, all-zero value until Copy is called.
      /// </summary>
      public SMBIOS_INTEL_VPRO() { }
      public byte getTableType() => 0x83;
      public SMBIOS_INTEL_VPRO(UInt64 physicalAddress, UInt32 size)
      {
        Copy(physicalAddress, size);
      }
      public SMBIOS_INTEL_VPRO(IntPtr virtualAddress, UInt32 size)
      {
        Copy(virtualAddress, size);
      }
      #endregion
      #endregion
    }
    #endregion
  }
}
