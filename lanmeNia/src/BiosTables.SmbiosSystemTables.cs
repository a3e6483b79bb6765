/*
 * Reads four SMBIOS structures (system information, base board, system enclosure and processor)
 * from memory into packed TableData structs, and renders each one as an aligned text report. It
 * also declares a packed layout for BIOS information. Each class is built from a physical or
 * virtual address and a size, and Copy hands these to Utility.Copy, which fills the public
 * _tableData field. ToString first gets the structure's text strings using the header's Length. It
 * then turns one-byte string numbers into text through GetSmbiosTableTextString, turns enumerated
 * bytes into descriptions through GetEnumDesc, and breaks bit fields into labelled lines. A
 * failure while loading is rethrown as a lanmeNiaException carrying
 * LOAD_SMBIOS_TABLE_CONTENT_FAILED, and a failure while formatting carries CONVERT_TO_FAILED.
 * ToString relies on Copy having run first, because a default-constructed object still has null
 * array fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace lanmeNia
{
    public static partial class BiosTables
    {
        public partial class SMBIOS_BIOS_INFORMATION : IBiosTable
        {
            /// <summary>
            /// Pack=1 places each field directly after the one before with no alignment gaps, so
            /// the ushort and UInt64 fields sit at the exact byte offsets of the raw table.
            /// </summary>
            [StructLayout(LayoutKind.Sequential,Pack=1)]
            public struct TableData
            {
                public SMBIOS_TABLE_HEADER Header;
                public byte Vendor;
                public byte BIOSVersion;
                public ushort BIOSStartingAddressSegment;
                public byte BIOSReleaseDate;
                public byte BIOSROMSize;

                /// <summary>
                /// Eight bytes of characteristic bits, read as a single little-endian integer on
                /// the x86 and x64 platforms this marshalling targets.
                /// </summary>
                public UInt64 BIOSCharacteristics;
                /// <summary>
                /// ByValArray with SizeConst 2 marshals exactly two inline bytes, so the release
                /// fields that follow stay at fixed offsets.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                public byte[] BIOSCharacteristicsExtensionBytes;
                public byte SystemBIOSMajorRelease;
                public byte SystemBIOSMinorRelease;
                public byte EmbeddedControllerFirmwareMajorRelease;
                public byte EmbeddedControllerFirmwareMinorRelease;

                /// <summary>
                /// This private tail is never read; it only extends the marshalled struct by 400
                /// bytes past the last named field.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
                private byte[] padding;
            }

            private enum Characteristics
            {
                unknown = 2,
                BIOS_characteristics_not_supported = 3,
                ISA_supported = 4,
                MCA_supported = 5,
                EISA_supported = 6,
                PCI_supported = 7,
                PC_card_supported = 8,
                PnP_supported = 9,
                APM_supported = 10,
                BIOS_upgradeable = 11,
                BIOS_shadowing_allowed = 12,
                VL_VESA_supported = 13,
                ESCD_supported = 14,
                boot_from_CD_supported = 15,
                selectable_boot_supported = 16,
                BIOS_ROM_socketed = 17,
                boot_from_PC_card_supported = 18,
                EDD_spec_supported = 19,
                int13h_floppy_for_NEC_9800_supported = 20,
                int13h_floppy_for_Toshiba_supported = 21,
                int13h_5_25_in_360_kb_floppy_supported = 22,
                int13h_5_25_in_1_2_mb_floppy_supported = 23,
                int13h_3_5_in_720_kb_floppy_supported = 24,
                int13h_3_5_in_2_88_mb_floppy_supported = 25,
                int5h_print_screen_services_supported = 26,
                int9h_8042_keyboard_services_supported = 27,
                int14h_serial_services_supported = 28,
                int17h_printer_services_supported = 29,
                int10h_CGA_and_mono_video_supported = 30,
                NEC_PC_98 = 31,
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class SMBIOS_SYSTEM_INFORMATION : IBiosTable
        {
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct TableData
            {
                public SMBIOS_TABLE_HEADER Header;
                /// <summary>
                /// These byte fields are string numbers, not characters, and ToString resolves each
                /// through GetSmbiosTableTextString against the structure's text strings.
                /// </summary>
                public byte Manufacturer;
                public byte ProductName;
                public byte Version;
                public byte SerialNumber;
                /// <summary>
                /// Exactly 16 inline bytes, which is the array length that the Guid(byte[])
                /// constructor in UUIDToString requires.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray,SizeConst=16)]
                public byte[] UUID;
                /// <summary>
                /// A coded value, shown through GetEnumDesc with SMBIOS_WAKE_UP_TYPE rather than as
                /// a string number.
                /// </summary>
                public byte WakeupType;
                public byte SKUNumber;
                public byte Family;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
                private byte[] padding;
            }
            #region BIOS Methods

            /// <summary>
            /// Overwritten as a whole by each successful Copy; until then it holds default values,
            /// with UUID and padding null.
            /// </summary>
            public TableData _tableData;

            /// <summary>
            /// Leaves _tableData at its default, so a Copy call must follow before ToString can
            /// produce a full report.
            /// </summary>
            public SMBIOS_SYSTEM_INFORMATION()
            {
                return;
            }

            /// <summary>
            /// Returns the SMBIOS structure type number for system information, the value expected
            /// in Header.Type.
            /// </summary>
            public byte getTableType()
            {
                return 1;
            }

            /// <summary>
            /// Any load failure in Copy surfaces here as a lanmeNiaException, so no
            /// half-filled object is returned to the caller.
            /// </summary>
            public SMBIOS_SYSTEM_INFORMATION(ulong physicalAddress, uint size)
            {
                Copy(physicalAddress,size);
            }

            /// <summary>
            /// Any load failure is raised from Copy as a lanmeNiaException before the constructor
            /// returns.
            /// </summary>
            public SMBIOS_SYSTEM_INFORMATION(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            public void Copy(ulong physicalAddress,uint size)
            {
                try
                {
                    // _tableData.GetType() yields typeof(TableData) even on the default struct,
                    // which tells Utility.Copy what layout to build. If the copy or the cast
                    // throws, the assignment never happens and _tableData keeps its previous
                    // contents.
                    _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    // Appends the detail text to the status code's existing message, so the result
                    // reads as the code's own text followed by this structure name and the
                    // exception's text.
                    status.message += String.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    // Passes the detail text to the exception constructor as a second argument
                    // instead of appending it to status.message, as the physical-address overload
                    // does.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED,
                        String.Format("Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name));
                }
            }
            public override string ToString()
            {
                try
                {
                    // Passes the header's Length as the length argument, not the marshalled size
                    // of TableData, which is far larger because of the padding array.
                    string[] strings = BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

                    // The format {0,-15} left-aligns each label in a 15-character column, wide
                    // enough for the longest label here, "Serial Number".
                    return String.Format("  {0,-15}: {1}\n", "Type", _tableData.Header.Type) +
                           String.Format("  {0,-15}: {1}\n", "Length", _tableData.Header.Length) +
                           String.Format("  {0,-15}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle) +
                           String.Format("  {0,-15}: {1}\n", "Manufacturer", GetSmbiosTableTextString(strings, _tableData.Manufacturer)) +
                           String.Format("  {0,-15}: {1}\n", "Product Name", GetSmbiosTableTextString(strings, _tableData.ProductName)) +
                           String.Format("  {0,-15}: {1}\n", "Version", GetSmbiosTableTextString(strings, _tableData.Version)) +
                           String.Format("  {0,-15}: {1}\n", "Serial Number", GetSmbiosTableTextString(strings, _tableData.SerialNumber)) +
                           String.Format("  {0,-15}: {1}\n", "UUID", UUIDToString(_tableData.UUID)) +
                           String.Format("  {0,-15}: {1}\n", "Wake-up Type", GetEnumDesc(SMBIOS_WAKE_UP_TYPE, _tableData.WakeupType)) +
                           String.Format("  {0,-15}: {1}\n", "SKU Number", GetSmbiosTableTextString(strings, _tableData.SKUNumber)) +
                           String.Format("  {0,-15}: {1}\n", "Family", GetSmbiosTableTextString(strings, _tableData.Family));
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    // Replaces the status message instead of appending to it as Copy does, so only
                    // this formatting failure text is reported.
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Guid(byte[]) throws unless the array has exactly 16 bytes. It reads the first three
            /// groups little-endian, so the bytes 00 01 02 ... 0F print as
            /// 03020100-0504-0706-0809-0a0b0c0d0e0f.
            /// </summary>
            public static string UUIDToString(byte[] value)
            {
                var guid = new Guid(value);
                return guid.ToString();
            }
            #endregion
        };

        /// <summary>
        /// Same load-and-format pattern as system information, for the base board structure,
        /// including its variable list of contained object handles.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class SMBIOS_BASE_BOARD_INFORMATION : IBiosTable
        {
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct TableData
            {
                public SMBIOS_TABLE_HEADER Header;
                public byte Manufacturer;
                public byte Product;
                public byte Version;
                public byte SerialNumber;
                public byte AssetTag;
                public byte FeatureFlags;
                public byte LocationInChassis;
                /// <summary>
                /// Two-byte handle of the enclosure structure, printed as four hex digits.
                /// </summary>
                public ushort ChassisHandle;
                public byte BoardType;
                /// <summary>
                /// Tells ContainedObjectHandlesToString how many two-byte entries at the start of
                /// ContainedObjectHandles to print.
                /// </summary>
                public byte NumberOfContainedObjectHandles;
                /// <summary>
                /// Sized to 255 two-byte handles because NumberOfContainedObjectHandles is a byte,
                /// so any count it holds stays inside this array.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255 * 2)]
                public byte[] ContainedObjectHandles;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
                private byte[] padding;
            }
            #region BIOS Methods

            public TableData _tableData;

            public SMBIOS_BASE_BOARD_INFORMATION()
            {
                return;
            }

            /// <summary>
            /// SMBIOS structure type number for base board information.
            /// </summary>
            public byte getTableType()
            {
                return 2;
            }

            public SMBIOS_BASE_BOARD_INFORMATION(ulong physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            public SMBIOS_BASE_BOARD_INFORMATION(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            public void Copy(ulong physicalAddress, uint size)
            {
                try
                {
                    // On failure the assignment is skipped, so _tableData keeps its previous value
                    // and the exception below carries the cause.
                    _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public override string ToString()
            {
                try
                {
                    // The header Length is the formatted-area size and is used here to find the
                    // strings area, not the size of this large struct.
                    string[] strings = BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);


                    // Labels are padded to 35 characters because the longest one, "Number of
                    // Contained Object Handles", is 34 characters long.
                    return String.Format("  {0,-35}: {1}\n", "Type", _tableData.Header.Type) +
                           String.Format("  {0,-35}: {1}\n", "Length", _tableData.Header.Length) +
                           String.Format("  {0,-35}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle) +
                           String.Format("  {0,-35}: {1}\n", "Manufacturer", GetSmbiosTableTextString(strings, _tableData.Manufacturer)) +
                           String.Format("  {0,-35}: {1}\n", "Product", GetSmbiosTableTextString(strings, _tableData.Product)) +
                           String.Format("  {0,-35}: {1}\n", "Version", GetSmbiosTableTextString(strings, _tableData.Version)) +
                           String.Format("  {0,-35}: {1}\n", "Serial Number", GetSmbiosTableTextString(strings, _tableData.SerialNumber)) +
                           String.Format("  {0,-35}: {1}\n", "Asset Tag", GetSmbiosTableTextString(strings, _tableData.AssetTag)) +
                           String.Format("  {0,-35}: 0x{1:X2}\n{2}", "Feature Flags", _tableData.FeatureFlags, FeatureFlagsToString(_tableData.FeatureFlags))+
                           String.Format("  {0,-35}: {1}\n", "Location in Chassis", GetSmbiosTableTextString(strings, _tableData.LocationInChassis)) +
                           String.Format("  {0,-35}: 0x{1:X4}\n", "Chassis handle", _tableData.ChassisHandle) +
                           String.Format("  {0,-35}: {1}\n", "Board Type", GetEnumDesc(SMBIOS_BOARD_TYPE, _tableData.BoardType)) +
                           String.Format("  {0,-35}: {1}\n", "Number of Contained Object Handles", _tableData.NumberOfContainedObjectHandles) +
                           String.Format("  {0,-35}: {1}\n", "Contained Object Handles", ContainedObjectHandlesToString(_tableData.ContainedObjectHandles, _tableData.NumberOfContainedObjectHandles));
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public static string FeatureFlagsToString(byte value)
            {
                StringBuilder sb = new StringBuilder();
                // Six entries: indexes 0 to 4 describe single bits, and index 5 describes the
                // reserved group of bits 5 to 7.
                string[] feature_bit_meanings = new string[]
                    {   "Board is a hosting board, e.g. a motherboard",
                        "Board requires at least one daughter board or auxiliary card to function properly",
                        "Board is removable; it is designed to be taken in and out of the chassis without impairing the function of the chassis",
                        "Board is replaceable; it is possible to replace (either as field repair or upgrade) the board with a physcically different one.  The board is inherently removable",
                        "Board is swappable; it is possible to replace the board with a physically different but equivalent one while power is applied to the board.  The board is inherently replaceable and removable",
                        "Reserved for future definition by this specification, set to 000b."
                    };

                // Only bits 0 to 4 get a true or false line each; the three high bits are printed
                // together as one hex value.
                const uint NumberOfFlags = 5;
                // Declared outside the loop so that it still holds 5 afterwards and picks the
                // reserved description for the last line.
                uint i = 0;
                for (; i < NumberOfFlags; ++i)
                {
                    // Each call requests one bit at offset i of an 8-bit value. For example, 0x09
                    // prints True for bits 0 and 3 and False for the others.
                    sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bit " + i, Utility.GetBitField(value, i, 1, 8) == 1, feature_bit_meanings[i]);
                }
                // The three bits from offset 5 print as one hex digit; 0xE0 gives 0x7.
                sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bits 5-7", String.Format("0x{0:X1}", Utility.GetBitField(value, 5, 3, 8)), feature_bit_meanings[i]);
                return sb.ToString();
            }
            /// <summary>
            /// Prints the first count two-byte little-endian handles in values as a comma-separated
            /// hex list. A null array throws even when count is 0; a count of 0 gives "None".
            /// </summary>
            public static string ContainedObjectHandlesToString(byte[] values, byte count)
            {
                if (values == null) throw new ArgumentNullException("values");
                StringBuilder sb = new StringBuilder();
                if (count == 0)
                    return "None";
                // Combines a little-endian pair, so the bytes 0x34 0x12 become 0x1234. Later
                // handles are printed with a leading comma.
                sb.AppendFormat("0x{0:X4}", values[0] | (values[1] << 8));
                for (int i = 1; i < count; ++i)
                {
                    // Entry i sits at bytes 2i and 2i+1. The highest count, 255, reaches index
                    // 509, which still fits within the 510-byte array.
                    sb.AppendFormat(", 0x{0:X4}", values[2 * i] | (values[2 * i + 1] << 8));
                }
                return sb.ToString();
            }
            #endregion
        };

        /// <summary>
        /// Same load-and-format pattern, for the system enclosure structure, whose contained
        /// elements are fixed-length records.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class SMBIOS_SYSTEM_ENCLOSURE : IBiosTable
        {
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct TableData
            {
                public SMBIOS_TABLE_HEADER Header;
                public byte Manufacturer;
                /// <summary>
                /// The enclosure's own type byte, separate from Header.Type. TypeToString splits it
                /// into a 7-bit type code and a lock bit.
                /// </summary>
                public byte Type;
                public byte Version;
                public byte SerialNumber;
                public byte AssetTagNumber;
                public byte BootupState;
                public byte PowerSupplyState;
                public byte ThermalState;
                public byte SecurityStatus;
                /// <summary>
                /// Four bytes printed as eight hex digits.
                /// </summary>
                public uint OEMDefined;
                /// <summary>
                /// Zero means unspecified; other values are printed with a U suffix.
                /// </summary>
                public byte Height;
                public byte NumberOfPowerCords;
                public byte ContainedElementCount;
                public byte ContainedElementRecordLength;
                /// <summary>
                /// Sized 255 × 255 = 65025 bytes, the largest product of ContainedElementCount and
                /// ContainedElementRecordLength, so every in-range record index fits.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255 * 255)]
                public byte[] ContainedElements;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
                private byte[] padding;
            }

            #region BIOS Methods

            public TableData _tableData;

            /// <summary>
            /// Leaves ContainedElements null, which ContainedElementsToString rejects with
            /// ArgumentNullException.
            /// </summary>
            public SMBIOS_SYSTEM_ENCLOSURE()
            {
                return;
            }

            public byte getTableType()
            {
                // SMBIOS structure type number for system enclosure.
                return 3;
            }

            public SMBIOS_SYSTEM_ENCLOSURE(ulong physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            public SMBIOS_SYSTEM_ENCLOSURE(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            public void Copy(ulong physicalAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public override string ToString()
            {
                try
                {
                    string[] strings = BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

                    // Two lines carry the label "Type": the first shows Header.Type, and the
                    // second shows the enclosure type byte with its bit breakdown.
                    return String.Format("  {0,-35}: {1}\n", "Type", _tableData.Header.Type) +
                           String.Format("  {0,-35}: {1}\n", "Length", _tableData.Header.Length) +
                           String.Format("  {0,-35}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle) +
                           String.Format("  {0,-35}: {1}\n", "Manufacturer", GetSmbiosTableTextString(strings, _tableData.Manufacturer)) +
                           String.Format("  {0,-35}: 0x{1:X2}\n{2}", "Type", _tableData.Type, TypeToString(_tableData.Type))+
                           String.Format("  {0,-35}: {1}\n", "Version", GetSmbiosTableTextString(strings, _tableData.Version)) +
                           String.Format("  {0,-35}: {1}\n", "Serial Number", GetSmbiosTableTextString(strings, _tableData.SerialNumber)) +
                           String.Format("  {0,-35}: {1}\n", "Asset Tag Number", GetSmbiosTableTextString(strings, _tableData.AssetTagNumber)) +
                           String.Format("  {0,-35}: {1}\n", "Boot-up State", GetEnumDesc(SMBIOS_SYSTEM_ENCLOSURE_STATE, _tableData.BootupState))+
                           String.Format("  {0,-35}: {1}\n", "Power Supply State", GetEnumDesc(SMBIOS_SYSTEM_ENCLOSURE_STATE, _tableData.PowerSupplyState)) +
                           String.Format("  {0,-35}: {1}\n", "Thermal State", GetEnumDesc(SMBIOS_SYSTEM_ENCLOSURE_STATE, _tableData.ThermalState)) +
                           String.Format("  {0,-35}: {1}\n", "Secuirty Status", GetEnumDesc(SMBIOS_SYSTEM_ENCLOSURE_SECURITY_STATUS, _tableData.SecurityStatus)) +
                           String.Format("  {0,-35}: 0x{1:X8}\n", "OEM-defined", _tableData.OEMDefined) +
                           String.Format("  {0,-35}: {1}\n", "Height", _tableData.Height.ToString() + (_tableData.Height == 0 ? " (Unspecified)" : " U")) +
                           String.Format("  {0,-35}: {1}\n", "Number of Power Cords", _tableData.NumberOfPowerCords) +
                           String.Format("  {0,-35}: {1}\n", "Contained Element Count", _tableData.ContainedElementCount) +
                           String.Format("  {0,-35}: {1}\n", "Contained Element Record Length", _tableData.ContainedElementRecordLength) +
                           String.Format("  {0,-35}: {1}\n", "Contained Elements", ContainedElementsToString(_tableData.ContainedElements, _tableData.ContainedElementCount, _tableData.ContainedElementRecordLength));
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }
            /// <summary>
            /// Returns two newline-ended lines: the low seven bits through
            /// SMBIOS_SYSTEM_ENCLOSURE_TYPE, and bit 7 as the chassis-lock flag. For example, 0x83
            /// gives type code 3 with the lock present.
            /// </summary>
            public static string TypeToString(byte value)
            {
                string ret = "";
                byte enclosure_type = (byte)Utility.GetBitField(value, 0, 7, 8);
                byte has_chassis_lock = (byte)Utility.GetBitField(value, 7, 1, 8);
                ret += String.Format("   {0,-8}: {1}\n", "Bits 6-0", GetEnumDesc(SMBIOS_SYSTEM_ENCLOSURE_TYPE, enclosure_type));
                ret += String.Format("   {0,-8}: {1} {2}\n", "Bit 7", has_chassis_lock, has_chassis_lock == 1 ? "(Chassis lock present)" : "(Chassis lock is not present/unknown if the enclosure has a lock)");
                return ret;
            }

            public static string ContainedElementsToString(byte[] values, byte ContainedElementCount, byte ContainedElementRecordLength)
            {
                if (values == null) throw new ArgumentNullException("values");
                StringBuilder sb = new StringBuilder();
                // Byte times byte is computed as int, so the largest product, 65025, cannot
                // overflow.
                int total_length = ContainedElementCount * ContainedElementRecordLength;

                // A zero count or a zero record length both give "None" before the record length
                // is checked.
                if (total_length == 0) return "None";
                const int EXPECTED_ELEMENT_RECORD_LENGTH = 3;
                // Any other record length is reported in the returned text instead of being
                // thrown, so the rest of ToString still prints.
                if (ContainedElementRecordLength != EXPECTED_ELEMENT_RECORD_LENGTH){
                    return String.Format("ERROR: Contained Element Record Length, {0}, not equal to expected length, {1}, defined in 2.4 specification", ContainedElementRecordLength, EXPECTED_ELEMENT_RECORD_LENGTH);
                }
                // Steps three bytes per record. For a count of 2, total_length is 6, the records
                // start at indexes 0 and 3, and they are numbered 1 and 2.
                for (int i = 0; i < total_length; i += 3)
                {
                    byte bits = values[i];

                    sb.AppendFormat("\n   Record {0}:\n", i / 3 + 1);
                    sb.AppendFormat("     {0,-30}: 0x{1:X2}\n", "Contained Element Type", values[i]);
                    // Bit 7 chooses how the low seven bits are read: as an SMBIOS structure type
                    // when set, or as a base board type when clear.
                    sb.AppendFormat("      {0,-10}: {1}\n", "Bit 7", Utility.GetBitField(bits, 7, 1, 8) == 1 ? "SMBIOS Structure Type Enumeration" : "SMBIOS Base Board Type Enumeration");
                    sb.AppendFormat("      {0,-10}: {1}\n", "Bits 6-0", Utility.GetBitField(bits, 0, 7, 8));

                    const byte reservedFDefinition = 255;
                    // A minimum of 255 is printed with a reserved note, and every lower value is
                    // printed plainly.
                    sb.AppendFormat("     {0,-30}: {1}\n", "Contained Element Minimum", values[i + 1] < reservedFDefinition ? values[i + 1].ToString() : values[i + 1].ToString() + " is reserved for future definition in 2.4 specification");

                    // For the maximum the reserved value is 0, not 255, so only a zero gets the
                    // note.
                    sb.AppendFormat("     {0,-30}: {1}\n", "Contained Element Maximum", values[i + 2] > 0 ? values[i + 2].ToString() : values[i + 2].ToString() + " is reserved for future definition in 2.4 specification");
                }

                return sb.ToString();
            }
            #endregion
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial class SMBIOS_PROCESSOR_INFORMATION : IBiosTable
        {

            #region BIOS Methods

            public TableData _tableData;

            
            public SMBIOS_PROCESSOR_INFORMATION()
            {
                return;
            }

            public byte getTableType()
            {
                // SMBIOS structure type number for processor information.
                return 4;
            }

            public SMBIOS_PROCESSOR_INFORMATION(ulong physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            public SMBIOS_PROCESSOR_INFORMATION(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            public void Copy(ulong physicalAddress, uint size)
            {
                try
                {
                    // On failure _tableData is left unchanged because the exception skips the
                    // assignment.
                    _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                    status.message += String.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public override string ToString()
            {
                try
                {
                    string[] strings = BiosTables.GetSmbiosTableTextStrings(this, _tableData.Header.Length);

                    return String.Format("  {0,-35}: {1}\n", "Type", _tableData.Header.Type) +
                           String.Format("  {0,-35}: {1}\n", "Length", _tableData.Header.Length) +
                           String.Format("  {0,-35}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle) +
                           String.Format("  {0,-35}: {1}\n", "Socket Designation", GetSmbiosTableTextString(strings, _tableData.SocketDesignation)) +
                           String.Format("  {0,-35}: {1}\n", "Processor Type", GetEnumDesc(SMBIOS_PROCESSOR_TYPE, _tableData.ProcessorType)) +
                           String.Format("  {0,-35}: {1}\n", "Processor Family", GetEnumDesc(SMBIOS_PROCESSOR_FAMILY, _tableData.ProcessorFamily)) +
                           String.Format("  {0,-35}: {1}\n", "Processor Manufacturer", GetSmbiosTableTextString(strings, _tableData.ProcessorManufacturer)) +
                           String.Format("  {0,-35}: {1}\n", "Processor ID", _tableData.ProcessorID) +
                           String.Format("  {0,-35}: {1}\n", "Processor Version", GetSmbiosTableTextString(strings, _tableData.ProcessorVersion)) +
                           String.Format("  {0,-35}: {1}\n", "Voltage", VoltageToString(_tableData.Voltage)) +
                           String.Format("  {0,-35}: {1}\n", "External Clock", _tableData.ExternalClock.ToString() + (_tableData.ExternalClock != 0 ? " MHz" : " (Unknown)")) +
                           String.Format("  {0,-35}: {1}\n", "Max Speed", _tableData.MaxSpeed.ToString() + (_tableData.MaxSpeed != 0 ? " MHz" : " (Unknown)")) +
                           String.Format("  {0,-35}: {1}\n", "Current Speed", _tableData.CurrentSpeed.ToString() + (_tableData.CurrentSpeed != 0 ? " MHz" : " (Unknown)")) +
                           String.Format("  {0,-35}: 0x{1:X2}\n{2}", "Status", _tableData.Status, StatusToString(_tableData.Status)) +
                           String.Format("  {0,-35}: {1}\n", "Processor Upgrade", GetEnumDesc(SMBIOS_PROCESSOR_UPGRADE, _tableData.ProcessorUpgrade)) +
                           String.Format("  {0,-35}: {1}\n", "L1 Cache Handle", _tableData.L1CacheHandle == 0xFFFF ? "Unknown" : String.Format("0x{0:X4}", _tableData.L1CacheHandle)) +
                           String.Format("  {0,-35}: {1}\n", "L2 Cache Handle", _tableData.L2CacheHandle == 0xFFFF ? "Unknown" : String.Format("0x{0:X4}", _tableData.L2CacheHandle)) +
                           String.Format("  {0,-35}: {1}\n", "L3 Cache Handle", _tableData.L3CacheHandle == 0xFFFF ? "Unknown" : String.Format("0x{0:X4}", _tableData.L3CacheHandle)) +
                           String.Format("  {0,-35}: {1}\n", "Serial Number", GetSmbiosTableTextString(strings, _tableData.SerialNumber)) +
                           String.Format("  {0,-35}: {1}\n", "Asset Tag", GetSmbiosTableTextString(strings, _tableData.AssetTag)) +
                           String.Format("  {0,-35}: {1}\n", "Part Number", GetSmbiosTableTextString(strings, _tableData.PartNumber)) +
                           String.Format("  {0,-35}: {1}\n", "Core Count", _tableData.CoreCount == 0 ? "Unknown" : _tableData.CoreCount.ToString()) +
                           String.Format("  {0,-35}: {1}\n", "Core Enabled", _tableData.CoreEnabled == 0 ? "Unknown" : _tableData.CoreEnabled.ToString()) +
                           String.Format("  {0,-35}: {1}\n", "Thread Count", _tableData.ThreadCount == 0 ? "Unknown" : _tableData.ThreadCount.ToString()) +
                           String.Format("  {0,-35}: 0x{1:X4}\n{2}", "Processor Characteristics", _tableData.ProcessorCharacteristics, ProcessorCharacteristicsToString(_tableData.ProcessorCharacteristics)) +
                           String.Format("  {0,-35}: {1}\n", "Processor Family 2", GetEnumDesc(SMBIOS_PROCESSOR_FAMILY, _tableData.ProcessorFamily2));
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = String.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Maps the raw ProcessorType byte to a RoleEnum member name, and returns "Unknown" for
            /// any value RoleEnum does not define.
            /// </summary>
            public string Role
            {
                get
                {
                    byte type = _tableData.ProcessorType;
                    // Enum.IsDefined receives the boxed byte, which it accepts only when
                    // RoleEnum's underlying type is byte; with any other underlying type it throws
                    // instead of returning false.
                    if (!Enum.IsDefined(typeof(RoleEnum), type))
                    {
                        return "Unknown";
                    }
                    else
                    {
                        RoleEnum role = (RoleEnum)type;
                        return role.ToString();
                    }
                }
            }
            #endregion
        };
    }
}
