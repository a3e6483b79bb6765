using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace lanmeNia
{
    /// <summary>
    /// This class is used to store the BIOS tables' entries and provide methods for getting the BIOS tables' information.
    /// </summary>
    public static partial class BiosTables
    {
        public partial class ASF_RMCP : IBiosTable
        {
            /// <summary>
            /// Pack = 1 lays the fields out byte after byte with no padding, so each field lands on
            /// the offset the firmware record uses; with default packing the uint RMCPIANA after a
            /// single byte would be shifted to an aligned offset.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]   // Ensure all struct field in packing and alignment of 8 bit
            public struct TableData
            {
                public ASF_INFORMATION_RECORD_HEADER Header;       // This is a complex structure. Copy.ASF_INFORMATION_RECORD_HEADER to get correct value.
                /// <summary>
                /// The 7 capability bytes are read by position elsewhere: bytes 4 and 5 hold the
                /// special command bits and byte 6 holds the system capability bits.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
                public byte[] RemoteControlCapabilities;           // Remote Control Capabilities (unsigned bit field)
                public byte RMCPCompletionCode;                    // RMCP Boot Completion Code
                public uint RMCPIANA;                              // RMCP IANA
                public byte RMCPSpecialCommand;                    // RMCP Special Command
                public ushort RMCPSpecialCommandParameter;         // RMCP Special Command Parameter (IPMI 1.5)
                public ushort RMCPBootOptions;                     // RMCP Boot Options (IPMI 1.5)
                public ushort RMCPOEMParameters;                   // RMCP OEM Parameters (IPMI 1.5)
            }

            #region Bit Field Tables

            #region Boot Capabilities

            /// <summary>
            /// Each entry gives the low and high bit of a range, as the labels show. The reserved
            /// ranges fill the gaps, so together the entries cover bits 0 to 31 without overlap.
            /// </summary>
            public static readonly Utility.BIT_DESC[] _bootCapabiliteisBitMap =
                               {new Utility.BIT_DESC(0, 0, "", "Bit 0", "Supports Firmware Verbosity/Screen Blank"),
                                new Utility.BIT_DESC(1, 1, "", "Bit 1", "Supports Power Button Lock"),
                                new Utility.BIT_DESC(2, 2, "", "Bit 2", "Supports Reset Button Lock"),
                                new Utility.BIT_DESC(3, 4, "", "Bits 4-3", "Reserved"),
                                new Utility.BIT_DESC(5, 5, "", "Bit 5", "Supports Lock Keyboard"),
                                new Utility.BIT_DESC(6, 6, "", "Bit 6", "Supports Sleep Button Lock"),
                                new Utility.BIT_DESC(7, 7, "", "Bit 7", "Reserved"),
                                new Utility.BIT_DESC(8, 10, "", "Bits 10-8", "Reserved"),
                                new Utility.BIT_DESC(11, 11, "", "Bit 11", "Supports User Password Bypass"),
                                new Utility.BIT_DESC(12, 12, "", "Bit 12", "Supports Forced Progress Events"),
                                new Utility.BIT_DESC(13, 13, "", "Bit 13", "Supports Firmware Verbosity/Verbose"),
                                new Utility.BIT_DESC(14, 14, "", "Bit 14", "Supports Firmware Verbosity/Quiet"),
                                new Utility.BIT_DESC(15, 15, "", "Bit 15", "Supports Configuration Data Reset"),
                                new Utility.BIT_DESC(16, 23, "", "Bits 23-16", "Reserved"),
                                new Utility.BIT_DESC(24, 31, "", "Bits 31-24", "Reserved")};

            #endregion

            #region Special Commands

            /// <summary>
            /// RMCP Special Commands bit map.
            /// </summary>
            public static readonly ENUM_VALUE_DESC[] _specialCommandsBitMap =
                {new ENUM_VALUE_DESC(12, "Supports Force CD/DVD Boot command"),
                 new ENUM_VALUE_DESC(11, "Supports Force Diagnostic Boot command"),
                 new ENUM_VALUE_DESC(10, "Supports Force Hard-drive Safe-mode Boot command"),
                 new ENUM_VALUE_DESC(9, "Supports Force Hard-drive Boot command"),
                 new ENUM_VALUE_DESC(8, "Supports Force PXE Boot command")};

            /// <summary>
            /// Convert RMCP Special Commands(bits 12-8) to a text.
            /// </summary>
            /// <param name="showReserve">If show reserve bits</param>
            /// <returns>Text string of special commands</returns>
            public string RMCPSpeicalCommandsToString(bool showReserve)
            {
                StringBuilder sb = new StringBuilder();      // the string buffer to store the special commands
                // Bytes 4 and 5 are joined low byte first into one 16-bit value, so the command
                // bits 8 to 12 come from byte 5. For example, byte 4 = 0x00 and byte 5 = 0x1F give
                // 0x1F00, which sets bits 8 through 12.
                UInt16 value = (UInt16)Utility.ConvertBytesToUInt(_tableData.RemoteControlCapabilities, 4, 2);  //  Remote Control Capabilities is stored in little-endean

                if (showReserve)
                {
                    // Bits 13 to 15 are read as one 3-bit field and shown as a single hex value
                    // rather than as separate flags.
                    sb.Append(String.Format("     {0, -38}: {1,-8}- {2}\n", "Bit 15-13", String.Format("0x{0:X2}", Utility.GetBitField(value, 13, 3, 16)), "Reserved, must set to zero"));
                } // if (showReserve)

                // The array order sets the print order, highest bit first; each entry's Value is
                // the bit number within the 16-bit value.
                for (int i = 0; i < _specialCommandsBitMap.Length; i++)
                {
                    sb.AppendFormat("     {0,-48}- {1}\n", _specialCommandsBitMap[i].Description, Utility.GetBitField(value, _specialCommandsBitMap[i].Value, 1, 16) == 1 ? "Supported" : "Not Supported");
                } // for (int i = 0; i < _specialCommandsBitMap.Length; i++)

                if (showReserve)
                {
                    // Bits 0 to 7 of the combined value are exactly capability byte 4.
                    sb.AppendFormat("     {0,-38}: {1,-8}- {2}\n", "Bit 7-0", String.Format("0x{0:X2}", Utility.GetBitField(value, 0, 8, 16)), "Reserved, must set to zero");
                } // if (showReserve)

                return sb.ToString();
            }


            #endregion

            #region System Capabilities

            /// <summary>
            /// RMCP System Capabilities bit map.
            /// </summary>
            public static readonly ENUM_VALUE_DESC[] _systemCapabilitiesBitMap =
                {new ENUM_VALUE_DESC(7, "Supports Reset on either the compatibility or secure port"),
                 new ENUM_VALUE_DESC(6, "Supports Power-Up on either the compatibility or secure port"),
                 new ENUM_VALUE_DESC(5, "Supports Power-Down on either the compatibility or secure port"),
                 new ENUM_VALUE_DESC(4, "Supports Power Cycle Reset on either the compatibility or secure port"),
                 new ENUM_VALUE_DESC(3, "Supports Reset only on the secure port"),
                 new ENUM_VALUE_DESC(2, "Supports Power-Up only on the secure port"),
                 new ENUM_VALUE_DESC(1, "Supports Power-Down only on the secure port"),
                 new ENUM_VALUE_DESC(0, "Supports Power Cycle Reset only on the secure port")};

            /// <summary>
            /// Convert RMCP System Capabilities to a text.
            /// </summary>
            /// <returns>The text string of RMCP system capabilities</returns>
            public string RMCPSystemCapabilitiesToString(bool showReserve)
            {
                // Only byte 6 is read here, so the bit numbers 0 to 7 in the system capabilities
                // map index into this single byte.
                byte Value = _tableData.RemoteControlCapabilities[6]; // Get the 7th byte of the array (Remote Control Capabilities, system capabilities field)
                StringBuilder sb = new StringBuilder();               // The string buffer to store system capabilities
                for (int i = 0; i < _systemCapabilitiesBitMap.Length; i++)
                {
                    // The bitmap is ordered from bit 7 down to bit 0, so the lines print from the
                    // highest bit to the lowest.
                    sb.AppendFormat("     {0,-70} - {1}\n", _systemCapabilitiesBitMap[i].Description, Utility.GetBitField(Value, _systemCapabilitiesBitMap[i].Value, 1, 16) == 1 ? "Supported" : "Not Supported");
                } // for (int i = 0; i < _systemCapabilitiesBitMap.Length; i++)

                return sb.ToString();
            }

            #endregion

            #region Completion code

            /// <summary>
            /// Convert BootCompletionCode to a text string
            /// </summary>
            /// <param name="value">The BootCompletionCode value</param>
            /// <returns>text string of BootCompletionCode</returns>
            public static string RMCPCompletionCodeToString(byte value)
            {
                // Only 0x00, 0x01 and 0x80 have text; every other byte, including the other values
                // from 0x02 to 0xFF, falls to the default note.
                switch (value)
                {
                    case 0x00:
                        return "Successful. Boot options were present and successfully processed by the firmware.";
                    case 0x01:
                        return "No options to process.  No boot options were available for the firmware to process for the most recent boot of the system.";
                    case 0x80:
                        return "Options mismatch.  Multiple ASF alerting devices are present, and more than one set of unique boot options was presented to the firmware.";
                    default:
                        return "NOTE: Value not defined in specification";
                }
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Pack = 1 keeps the header, the two single bytes and the 255-byte array contiguous,
        /// matching the record layout byte for byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]   // Ensure all struct field in packing and alignment of 8 bit
        public class ASF_ADDR : IBiosTable
        {
            [StructLayout(LayoutKind.Sequential, Pack = 1)]   // Ensure all struct field in packing and alignment of 8 bit
            public struct TableData
            {
                public ASF_INFORMATION_RECORD_HEADER Header;       // This is a complex structure. Copy.ASF_INFORMATION_RECORD_HEADER to get correct value.
                public byte SEEPROMAddress;                        // SEEPROM Address
                public byte NumberOfDevices;                       // Number of Fixed SMBus Devices
                /// <summary>
                /// The array always has 255 slots, because NumberOfDevices is a byte and can never
                /// exceed 255; only the first NumberOfDevices entries are printed.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
                public byte[] FixedSMBusAddresses;                 // Fixed SMBus Addresses
            }

            public TableData _tableData;

            public ASF_ADDR() { }

            /// <summary>
            /// Type 4 identifies this record kind to callers that pick a table by its type.
            /// </summary>
            public byte getTableType() { return 4; }

            /// <summary>
            /// The Constructor that convert ASF_ADDR from the physical memory to structure
            /// </summary>
            /// <param name="physicalAddress">The physical address of ASF_ADDR</param>
            /// <param name="size">The size to copy from the physical address</param>
            public ASF_ADDR(UInt64 physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            /// <summary>
            /// The Constructor that convert ASF_ADDR from the virtual memory to structure
            /// </summary>
            /// <param name="virtualAddress">The virtual address of ASF_ADDR</param>
            /// <param name="size">The size to copy from the virtual address</param>
            public ASF_ADDR(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Load ASF_ADDR from the physical memory by Utility.copy method
            /// </summary>
            /// <param name="physicalAddress">The address of ASF_ADDR structure in the physical memory</param>
            /// <param name="size">The length of the ASF_ADDR structure</param>
            public void Copy(UInt64 physicalAddress, uint size)
            {
                try
                {
                    // The size argument is passed straight to Utility.Copy; the result replaces
                    // all of _tableData, so any earlier contents are lost.
                    _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    // The detail is appended to the status code's own message, and the inner
                    // exception text is added at the end.
                    status.message += String.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // CopyASF_ADDR(UInt64 physicalAddress, uint size)

            /// <summary>
            /// Load ASF_ADDR from the virtual memory by Utility.copy method
            /// </summary>
            /// <param name="virtualAddress">The address of ASF_ADDR structure in the physical memory</param>
            /// <param name="size">The length of the ASF_ADDR structure</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // CopyASF_ADDR(IntPtr virtualAddress, uint size)

            /// <summary>
            /// Convert ASF_ADDR information to string
            /// </summary>
            /// <returns>text of ASF_ADDR information</returns>
            public override string ToString()
            {
                try
                {
                    string text = "";
                    text += String.Format("  {0,-35}: 0x{1:X2}\n", "Type", _tableData.Header.Type);
                    // A nonzero reserved byte is still shown, with a note after it, rather than
                    // treated as an error.
                    text += String.Format("  {0,-35}: 0x{1:X2} {2}\n", "Reserved", _tableData.Header.Reserved, _tableData.Header.Reserved != 0 ? "(NOTE: Value must set to zero)" : "");
                    text += String.Format("  {0,-35}: {1}\n", "Length", _tableData.Header.Length);
                    text += String.Format("  {0,-35}: 0x{1:X2}\n{2}", "SEEPROM Address", _tableData.SEEPROMAddress, SEEPROMAddressToString(_tableData.SEEPROMAddress));
                    text += String.Format("  {0,-35}: {1}\n", "Number of Devices", _tableData.NumberOfDevices);
                    // The device count from the record decides how many of the 255 array slots are
                    // printed.
                    text += String.Format("  {0,-35}: \n{1}", "Fixed SMBus Addresses", FixedSMBusAddressesToString(_tableData.FixedSMBusAddresses, _tableData.NumberOfDevices));

                    return text;
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    // Unlike the load path, this replaces the status message instead of appending
                    // to it.
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // public override string ToString()

            #region Bit Field Tables

            #region SEEPROM Address

            /// <summary>
            /// Convert SEEPROM Address to a text.
            /// </summary>
            /// <returns>The text string of SEEPROM Address</returns>
            public static string SEEPROMAddressToString(byte value)
            {
                string text = "";

                // Bits 7 to 1 hold the 7-bit address, shifted down by one. For example, 0xA1 gives
                // address 0x50 with bit 0 = 1, which means removable.
                byte SMBusAddress = (byte)Utility.GetBitField(value, 1, 7, 8);
                byte RemoveableDevice = (byte)Utility.GetBitField(value, 0, 1, 8);

                // Zero means no fixed-address SEEPROM is present, so the two bit-field lines are
                // replaced by one note.
                if (value != 0)
                {
                    text += String.Format("   {0,-10}: {1,-6} - {2}\n", "Bits 7-1", String.Format("0x{0:X2}", SMBusAddress), "SMBus Address");
                    text += String.Format("   {0,-10}: {1,-6} - {2}\n", "Bit 0", RemoveableDevice == 1 ? "Yes" : "No", "SEEPROM resides on a removable device");
                }
                else
                {
                    text += String.Format("   No fixed-address SEEPROM device is supported.\n");
                } // if (Value != 0)

                return text;
            }

            #endregion

            #region Fixed SMBus Addresses

            /// <summary>
            /// Convert the fixed SMBus addres array to text.
            /// </summary>
            /// <param name="values">The fixed SMBus addresses array</param>
            /// <param name="numberOfDevices">Number of devices</param>
            /// <returns>The text string of all fixed SMBus address</returns>
            /// <exception cref="ArgumentNullException">Thrown when <paramref name="values"/> is null.</exception>
            public static string FixedSMBusAddressesToString(byte[] values, byte numberOfDevices)
            {
                // Precondition: values must hold at least numberOfDevices entries, or the loop
                // below throws IndexOutOfRangeException; the marshalled 255-byte array always
                // meets this.
                if (values == null) throw new ArgumentNullException("values");
                StringBuilder sb = new StringBuilder();

                // When the count is zero, no header is printed and the method returns an empty
                // string.
                if (numberOfDevices != 0)
                {
                    sb.AppendFormat("   {0,-25}{1,-15}\n", "SMBus Address (Bits 7-1)", "Device (Bit 0)");
                    sb.AppendFormat("   {0,-25}{1,-15}\n", "------------------------", "-----------------");
                } // if (NumberOfDevices != 0)

                for (int i = 0; i < numberOfDevices; i++)
                {
                    // Each entry is split the same way as the SEEPROM address. For example, 0x89
                    // prints address 0x44 with device bit 1.
                    sb.AppendFormat("   {0,-25}{1,-15}\n", String.Format("0x{0:X2}", Utility.GetBitField(values[i], 1, 7, 8)), Utility.GetBitField(values[i], 0, 1, 8) == 1 ? "1 (Non-legacy)" : "0 (ASF-compliant)");
                } // for (int i = 0; i < numberOfDevices; i++)

                return sb.ToString();
            }

            #endregion
            #endregion
        }

        /// <summary>
        /// Structure to represent a enumerated value and description
        /// </summary>
        public struct ENUM_VALUE_DESC
        {
            /// <summary>
            /// The enumed number. Usually it is the bit number in the bit filed
            /// </summary>
            public uint Value;

            /// <summary>
            /// The description of the enumed item
            /// </summary>
            public string Description;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="value">The enumed number. Usually it is the bit number in the bit filed</param>
            /// <param name="description">The description of the bit</param>
            public ENUM_VALUE_DESC(uint value, string description)
            {
                Value = value;
                Description = description;
            }
        }

        /// <summary>
        /// Pack = 1 is needed because the entry point mixes bytes, ushorts and uints at odd
        /// offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]   // Ensure all struct field in packing and alignment of 8 bit
        public class SMBIOS_ENTRY_POINT
        {
            public EntryData _entry;

            /// <summary>
            /// The structure defines the structure table standard entry point 
            /// </summary>
            public struct EntryData
            {
                /// <summary>
                /// The anchor is read as a plain uint, so its four bytes are combined in
                /// little-endian order and are never compared here.
                /// </summary>
                public uint AnchorString;                           // Start of structure table entry point identifier, "_SM_" (unsigned int) 
                public byte EntryPointStructureChecksum;            // Entry Point Structure Checksum (unsigned int)
                public byte EntryPointLength;                       // Entry Point Length(unsigned int)
                public byte SMBIOSMajorVersion;                     // SMBIOSMajorVersion (unsigned int)
                public byte SMBIOSMinorVersion;                     // SMBIOSMinorVersion  (unsigned int) 
                public ushort MaximumStructureSize;                 // Maximum Structure Size
                public byte EntryPointRevision;                     // Entry Point Revision
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
                public byte[] FormattedArea;                        // Formatted Area (unsigned int)
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
                public byte[] IntermediateAnchorString;             // Start of Intermediate Anchor String "_DMI_"(unsigned int)
                public byte IntermediateChecksum;                   // Intermediate Checksum (unsigned int)
                public ushort StructureTableLength;                 // Structure Table Length (unsigned int)
                public uint StructureTableAddress;                  // Structure Table Address (unsigned int)
                public ushort NumberOfSMBIOSStructures;             // Number of SMBIOS Structures (unsigned int)
                public byte SMBIOSBCDRevision;                      // SMBIOS BCD Revision (unsigned int)
            }

            public SMBIOS_ENTRY_POINT() { }

            /// <summary>
            /// The Constructor that convert SMBIOS_ENTRY_POINT from the physical memory to structure
            /// </summary>
            /// <param name="physicalAddress">The physical address of SMBIOS_ENTRY_POINT</param>
            /// <param name="size">The size to copy from the physical address</param>
            public SMBIOS_ENTRY_POINT(uint physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            /// <summary>
            /// The Constructor that convert SMBIOS_ENTRY_POINT from the virtual memory to structure
            /// </summary>
            /// <param name="virtualAddress">The virtual address of SMBIOS_ENTRY_POINT</param>
            /// <param name="size">The size to copy from the virtual address</param>
            public SMBIOS_ENTRY_POINT(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Load SMBIOS Entry Point table from the physical memory by the Utility.copy method
            /// </summary>
            /// <param name="physicalAddress">The address of SMBIOS Entry Point structure in the physical memory</param>
            /// <param name="size">The size of table</param>
            public void Copy(uint physicalAddress, uint size)
            {
                try
                {
                    // The 32-bit address is widened so it can use the same 64-bit physical copy
                    // path as the other tables.
                    _entry = (EntryData)Utility.Copy(physicalAddress, _entry.GetType(), size);
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED,
                        String.Format("Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name));
                }
            } // Copy(uint physicalAddress, uint size)

            /// <summary>
            /// Load SMBIOS Entry Point table from the virtual memory by the Utility.copy method
            /// </summary>
            /// <param name="virtualAddress">The address of SMBIOS Entry Point structure in the physical memory</param>
            /// <param name="size">The size of table</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    _entry = (EntryData)Utility.Copy(virtualAddress, _entry.GetType(), size);
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED,
                        String.Format("Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name));
                }
            } // Copy(IntPtr virtualAddress, uint size)

            /// <summary>
            /// Convert SMBIOS EntryPoint information to string
            /// </summary>
            /// <returns>text of SMBIOS EntryPoint information </returns>
            public override string ToString()
            {
                try
                {
                    string text = "";
                    text += String.Format("  {0,-35}: 0x{1:X2}\n", "Entry Point Structure Checksum", _entry.EntryPointStructureChecksum);
                    text += String.Format("  {0,-35}: {1}\n", "Entry Point Length", _entry.EntryPointLength);
                    text += String.Format("  {0,-35}: {1}\n", "SMBIOS Major Version", _entry.SMBIOSMajorVersion);
                    text += String.Format("  {0,-35}: {1}\n", "SMBIOS Minor Version", _entry.SMBIOSMinorVersion);
                    text += String.Format("  {0,-35}: {1}\n", "Maximum Structure Size", _entry.MaximumStructureSize);
                    text += String.Format("  {0,-35}: 0x{1:X2}\n", "Entry Point Revision", _entry.EntryPointRevision);
                    // The 5 bytes are combined into one number and printed as 10 hex digits, two
                    // per byte.
                    text += String.Format("  {0,-35}: 0x{1:X10}\n", "Formatted Area", Utility.ConvertBytesToUInt(_entry.FormattedArea, 0, 5));
                    // This is printed as a number, not as text, in the same 10-digit form as the
                    // formatted area.
                    text += String.Format("  {0,-35}: 0x{1:X10}\n", "Intermediate Anchor String", Utility.ConvertBytesToUInt(_entry.IntermediateAnchorString, 0, 5));
                    text += String.Format("  {0,-35}: 0x{1:X2}\n", "Intermediate Checksum", _entry.IntermediateChecksum);
                    text += String.Format("  {0,-35}: {1}\n", "Structure Table Length", _entry.StructureTableLength);
                    text += String.Format("  {0,-35}: 0x{1:X8}\n", "Structure Table Address", _entry.StructureTableAddress);
                    text += String.Format("  {0,-35}: {1}\n", "Number of SMBIOS Structures", _entry.NumberOfSMBIOSStructures);
                    text += String.Format("  {0,-35}: 0x{1:X2}\n", "SMBIOS BCD Revision", _entry.SMBIOSBCDRevision);
                    return text;
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // public override string ToString()
        }

        /// <summary>
        /// Pack = 1 keeps the 4-byte header (type, length, handle) in the order it has in memory,
        /// so it can be embedded at the start of each record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]   // Ensure all struct field in packing and alignment of 8 bit
        public struct SMBIOS_TABLE_HEADER
        {
            public byte Type;                                  // Type of SMBIOS Table (unsigned int)
            public byte Length;                                // Length of this SMBIOS structure (unsigned int) 
            public ushort Handle;                              // 16 bit handle, assigned by SMBIOS.

            /// <summary>
            /// The Constructor that convert SMBIOS_TABLE_HEADER from the physical memory to structure
            /// </summary>
            /// <param name="physicalAddress">The physical address of SMBIOS_TABLE_HEADER</param>
            /// <param name="size">The size to copy from the physical address</param>
            public SMBIOS_TABLE_HEADER(UInt64 physicalAddress, uint size)
            {
                // A struct constructor must assign every field before it calls an instance method;
                // assigning this does that, so Copy can be called.
                this = new SMBIOS_TABLE_HEADER();
                Copy(physicalAddress, size);
            }

            /// <summary>
            /// The Constructor that convert SMBIOS_TABLE_HEADER from the virtual memory to structure
            /// </summary>
            /// <param name="virtualAddress">The virtual address of SMBIOS_TABLE_HEADER</param>
            /// <param name="size">The size to copy from the virtual address</param>
            public SMBIOS_TABLE_HEADER(IntPtr virtualAddress, uint size)
            {
                this = new SMBIOS_TABLE_HEADER();
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Load SMBIOS Table header from the physical memory by the Utility.copy method
            /// </summary>
            /// <param name="physicalAddress">The address of SMBIOS Table Header structure in the physical memory</param>
            /// <param name="size">The size of table</param>
            public void Copy(UInt64 physicalAddress, uint size)
            {
                try
                {
                    // Assigning to this overwrites all three fields with the copied bytes.
                    this = (SMBIOS_TABLE_HEADER)Utility.Copy(physicalAddress, this.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // Copy(UInt64 physicalAddress, uint size)

            /// <summary>
            /// Load SMBIOS Table header from the virtual memory by the Utility.copy method
            /// </summary>
            /// <param name="virtualAddress">The address of SMBIOS Table Header structure in the physical memory</param>
            /// <param name="size">The size of table</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    this = (SMBIOS_TABLE_HEADER)Utility.Copy(virtualAddress, this.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // Copy(IntPtr virtualAddress, uint size)

            /// <summary>
            /// Convert SMBIOS header information to string
            /// </summary>
            /// <returns>text of SMBIOS header information</returns>
            public override string ToString()
            {
                try
                {
                    return String.Format("Type {0}, Length {1}, Handle 0x{2:X4}", this.Type, this.Length, this.Handle);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // public override string ToString()
        }

        /// <summary>
        /// This structure defines the BIOS Information (Type 0) of SMBIOS
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]   // Ensure all struct field in packing and alignment of 8 bit
        public partial class SMBIOS_BIOS_INFORMATION : IBiosTable
        {

            public TableData _tableData;

            public SMBIOS_BIOS_INFORMATION() { }

            /// <summary>
            /// Type 0 matches the record type this class decodes.
            /// </summary>
            public byte getTableType() { return 0; }

            /// <summary>
            /// The Constructor that convert SMBIOS_BIOS_INFORMATION from the physical memory to structure
            /// </summary>
            /// <param name="physicalAddress">The physical address of SMBIOS_BIOS_INFORMATION</param>
            /// <param name="size">The size to copy from the physical address</param>
            public SMBIOS_BIOS_INFORMATION(UInt64 physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            /// <summary>
            /// The Constructor that convert SMBIOS_BIOS_INFORMATION from the virtual memory to structure
            /// </summary>
            /// <param name="virtualAddress">The virtual address of SMBIOS_BIOS_INFORMATION</param>
            /// <param name="size">The size to copy from the virtual address</param>
            public SMBIOS_BIOS_INFORMATION(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Load SMBIOS BIOS Information from the physical memory by Utility.copy method
            /// </summary>
            /// <param name="physicalAddress">The address of SMBIOS BIOS Information structure in the physical memory</param>
            /// <param name="size">The length of the SMBIOS BIOS Information structure</param>
            public void Copy(UInt64 physicalAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // CopySMBIOS_BIOS_INFORMATION(UInt64 physicalAddress, uint size)

            /// <summary>
            /// Load SMBIOS BIOS Information from the virtual memory by Utility.copy method
            /// </summary>
            /// <param name="virtualAddress">The address of SMBIOS BIOS Information structure in the physical memory</param>
            /// <param name="size">The length of the SMBIOS BIOS Information structure</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // CopySMBIOS_BIOS_INFORMATION(IntPtr virtualAddress, uint size)

            /// <summary>
            /// Convert SMBIOS BIOS Inforation to string
            /// </summary>
            /// <returns>Text of the SMBIOS BIOS Inforation</returns>
            public override string ToString()
            {
                try
                {
                    // The string area begins Header.Length bytes into the record, so a wrong
                    // length would give the wrong strings.
                    string[] rows = GetSmbiosTableTextStrings(this, _tableData.Header.Length);

                    string text = "";
                    text += String.Format("  {0,-35}: {1}\n", "Type", _tableData.Header.Type);
                    text += String.Format("  {0,-35}: {1}\n", "Length", _tableData.Header.Length);
                    text += String.Format("  {0,-35}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle);
                    text += String.Format("  {0,-35}: {1}\n", "Vendor", GetSmbiosTableTextString(rows, _tableData.Vendor));
                    text += String.Format("  {0,-35}: {1}\n", "BIOS Version", GetSmbiosTableTextString(rows, _tableData.BIOSVersion));
                    text += String.Format("  {0,-35}: 0x{1:X4}\n", "BIOS Starting Address Segment", _tableData.BIOSStartingAddressSegment);
                    text += String.Format("  {0,-35}: {1}\n", "BIOS Release Date", GetSmbiosTableTextString(rows, _tableData.BIOSReleaseDate));
                    // The stored byte counts 64 KB blocks minus one. For example, 0x0F gives 64 *
                    // 16 = 1024 KB. The arithmetic is done in int, so 0xFF gives 16384 without
                    // overflow.
                    text += String.Format("  {0,-35}: {1} KB\n", "BIOS ROM Size", 64 * (_tableData.BIOSROMSize + 1));
                    text += String.Format("  {0,-35}: 0x{1:X16}\n{2}", "BIOS Characteristics", _tableData.BIOSCharacteristics, BIOSCharacteristicsToString(_tableData.BIOSCharacteristics, false));
                    // The high byte is printed first so the two bytes read as one 16-bit hex
                    // value. For example, [0] = 0x03 and [1] = 0x05 print as 0x0503.
                    text += String.Format("  {0,-35}: 0x{1:X2}{2:X2}\n{3}", "BIOS Characteristics Extension Bytes", _tableData.BIOSCharacteristicsExtensionBytes[1], _tableData.BIOSCharacteristicsExtensionBytes[0],
                                                                           BIOSCharacteristicsExtensionBytesToString(_tableData.BIOSCharacteristicsExtensionBytes));

                    return text;
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
                    throw new lanmeNiaException(status);
                } // try...catch
            } // public override string ToString()


            #region Bit Field Tables

            #region BIOS Characteristics

            /// <summary>
            /// Convert BIOS Characteristics to text string
            /// </summary>
            /// <param name="value">The 64bit number of BIOS Characteristics (bit field)</param>
            /// <param name="convertLowerHalfOnly">Only lower half bytes needs to convert. Can ignore SMBIOS version.</param>
            /// <returns>Text string of BIOS Characteristics</returns>
            public static string BIOSCharacteristicsToString(UInt64 value, bool convertLowerHalfOnly)
            {
                StringBuilder sb = new StringBuilder();

                // The list is indexed by bit number for bits 0 to 31; entries 32 and 33 describe
                // the two upper 16-bit halves. It must keep exactly 34 entries in this order.
                string[] descriptions =
                    {"Reserved", "Reserved", "Unknown", "BIOS Characteristics Not Supported", "ISA is supported",
                     "MCA is supported", "EISA is supported", "PCI is supported", "PC Card (PCMCIA) is supported",
                     "Plug and Play is supported", "APM is supported", "BIOS is Upgradeable (Flash)", "BIOS shadowing is allowed", 
                     "VL-VESA is supported", "ESCD support is available", "Boot from CD is supported", "Selectable Boot is supported", 
                     "BIOS ROM is socketed", "Boot From PC Card (PCMCIA) is supported", "EDD (Enhanced Disk Drive) Specification is supported", 
                     "Int 13h - Japanese Floppy for NEC 9800 1.2mb (3.5”, 1k Bytes/Sector, 360 RPM) is supported",
                     "Int 13h - Japanese Floppy for Toshiba 1.2mb (3.5”, 360 RPM) is supported", 
                     "Int 13h - 5.25” / 360 KB Floppy Services are supported",
                     "Int 13h - 5.25” /1.2MB Floppy Services are supported", 
                     "Int 13h - 3.5” / 720 KB Floppy Services are supported",
                     "Int 13h - 3.5” / 2.88 MB Floppy Services are supported", 
                     "Int 5h, Print Screen Service is supported",
                     "Int 9h, 8042 Keyboard services are supported", 
                     "Int 14h, Serial Services are supported", 
                     "Int 17h, Printer Services are supported", 
                     "Int 10h, CGA/Mono Video Services are supported", 
                     "NEC PC-98", 
                     "Reserved for BIOS Vendor", 
                     "Reserved for System Vendor"};

                // The loop stops at 32 because only the low bits have one description per bit.
                for (uint i = 00; i < 32; i++)   // Only convert the lower 32 bits of the bit field
                {
                    // The flag prints as True or False, not as 1 or 0.
                    sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bit " + i.ToString(), Utility.GetBitField(value, i, 1, 64) == 1, descriptions[i]);
                }

                // The upper half is shown as two 16-bit values rather than as bit by bit.
                if (!convertLowerHalfOnly)   // Convert the upper 32 bits of the 64bits bit field
                {
                    sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bits 32-47", String.Format("0x{0:X4}", Utility.GetBitField(value, 32, 16, 64)), descriptions[32]);
                    sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bits 48-63", String.Format("0x{0:X4}", Utility.GetBitField(value, 48, 16, 64)), descriptions[33]);
                } // if(!convertLowerHalfOnly)

                return sb.ToString();
            }
            #endregion

            #region BIOS Characteristics Extension Bytes

            /// <summary>
            /// Convert BIOS Characteristics Extension Bytes to text
            /// </summary>
            /// <param name="value">The byte array of BIOS Characteristics Extension Bytes (bit field)</param>
            /// <returns>Text string of BIOS Characteristics Extension Bytes</returns>
            /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
            public static string BIOSCharacteristicsExtensionBytesToString(byte[] value)
            {
                if (value == null) throw new ArgumentNullException("value");
                StringBuilder sb = new StringBuilder();
                string[] descriptions1 =
                    {"ACPI supported", "USB Legacy is supported", "AGP is supported", "I2O boot is supported",
                     "LS-120 boot is supported", "ATAPI ZIP Drive boot is supported", "1394 boot is supported", 
                     "Smart Battery supported"};

                string[] descriptions2 =
                    {"BIOS Boot Specification supported", 
                     "Function key-initiated Network Service boot supported", 
                     "Enable Targeted Content Distribution", 
                     "Reserved for future assignment via this specification"};

                // value[0] holds bits 0 to 7 of the extension; it must have at least two elements,
                // or the later index of 1 throws.
                sb.AppendFormat("   BIOS Characteristics Extension Byte 1: 0x{0:X2}\n", value[0]);   // lower half byte
                for (uint i = 0; i < 8; i++)
                {
                    sb.AppendFormat("    {0,-10}: {1,-5} - {2}\n", "Bit" + i.ToString(), Utility.GetBitField(value[0], i, 1, 8) == 1, descriptions1[i]);
                }

                sb.AppendFormat("   BIOS Characteristics Extension Byte 2: 0x{0:X2}\n", value[1]);   // higher half byte
                // Only bits 0 to 2 of the second byte have their own description; descriptions2[3]
                // covers the rest.
                for (uint i = 0; i < 3; i++)
                {
                    sb.AppendFormat("    {0,-10}: {1,-5} - {2}\n", "Bit " + i.ToString(), Utility.GetBitField(value[1], i, 1, 8) == 1, descriptions2[i]);
                }

                // Bits 3 to 7 are read as one 5-bit field. For example, a second byte of 0x28
                // gives 0x05.
                sb.AppendFormat("    {0,-10}: {1,-5} - {2}\n", "Bits 3-7", String.Format("0x{0:X2}", Utility.GetBitField(value[1], 3, 5, 8)), descriptions2[3]);

                return sb.ToString();
            }

            #endregion

            #region Get BIOS Characteristic bits

            /// <summary>
            /// Check if BIOS characteristic not supported
            /// </summary>
            public bool BIOS_characteristics_not_supported { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 3, 1, 64) == 1; } }

            /// <summary>
            /// Check if ISA is supported
            /// </summary>
            public bool ISA { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 4, 1, 64) == 1; } }

            /// <summary>
            /// Check if MCA is supported
            /// </summary>
            public bool MCA { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 5, 1, 64) == 1; } }

            /// <summary>
            /// Check if EISA is supported
            /// </summary>
            public bool EISA { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 6, 1, 64) == 1; } }

            /// <summary>
            /// Check if PCI is supported
            /// </summary>
            public bool PCI { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 7, 1, 64) == 1; } }

            /// <summary>
            /// Check if PC card(PCMCIA) is supported
            /// </summary>
            public bool PCMCIA { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 8, 1, 64) == 1; } }

            /// <summary>
            /// Check if Plug and play is supported
            /// </summary>
            public bool PnP { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 9, 1, 64) == 1; } }

            /// <summary>
            /// Check if APM is supported
            /// </summary>
            public bool APM { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 10, 1, 64) == 1; } }

            /// <summary>
            /// Check if BIOS is upgradeable (Flash) 
            /// </summary>
            public bool BIOS_upgradeable { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 11, 1, 64) == 1; } }

            /// <summary>
            /// Check if BIOS shadowing is allowed
            /// </summary>
            public bool BIOS_shadowing_allowed { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 12, 1, 64) == 1; } }

            /// <summary>
            /// Check if VL-VESA is supported
            /// </summary>
            public bool VL_VESA { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 13, 1, 64) == 1; } }

            /// <summary>
            /// Check if ESCD support is available
            /// </summary>
            public bool ESCD { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 14, 1, 64) == 1; } }

            /// <summary>
            /// Check if boot from CD is supported
            /// </summary>
            public bool CD_Boot { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 15, 1, 64) == 1; } }

            /// <summary>
            /// Check if selectable boot is supported 
            /// </summary>
            public bool Selectable_boot { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 16, 1, 64) == 1; } }

            /// <summary>
            /// Check if BIOS ROM is socketed
            /// </summary>
            public bool BIOS_ROM_socketed { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 17, 1, 64) == 1; } }

            /// <summary>
            /// Check if boot from PC card (PCMCIA) is supported
            /// </summary>
            public bool Boot_from_PC_card { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 18, 1, 64) == 1; } }

            /// <summary>
            /// Check if EDD spec is supported 
            /// </summary>
            public bool EDD_spec { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 19, 1, 64) == 1; } }

            /// <summary>
            /// Check if NEC (pc 9800) spec is supported
            /// </summary>
            public bool NEC_PC_98 { get { return Utility.GetBitField(_tableData.BIOSCharacteristics, 31, 1, 64) == 1; } }

            #endregion

            #endregion

        } // SMBIOS_BIOS_INFORMATION
    }
}
