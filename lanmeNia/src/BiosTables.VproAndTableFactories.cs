/*
 * Copies a fixed-layout type 0x83 SMBIOS structure out of memory, renders it as a text report, and
 * builds SMBIOS table objects by structure type. SMBIOS_INTEL_VPRO fills its TableData struct from
 * a physical address or an IntPtr. Its ToString prints each field as hex, followed by a detail
 * block from a protected virtual hook: the base hooks return generic labels and empty details, and
 * SMBIOS_INTEL_VPRO_CPT overrides them to split each field into labelled bit rows.
 * SMBIOSTableFactory switches on SMBIOS_TABLE_TYPE, measures the structure with GetSmbiosTableSize
 * and then constructs the matching class at the same address, sending type 0x83 through a virtual
 * createVpro. CPTSMBIOSTableFactory is a separate lazily created singleton that overrides only
 * createVpro, so type 0x83 becomes SMBIOS_INTEL_VPRO_CPT. Failures in copying, converting or
 * creating are rethrown as lanmeNiaException carrying a status code and the inner exception text.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;


namespace lanmeNia
{
    public static partial class BiosTables
    {
        public partial class SMBIOS_INTEL_VPRO : IBiosTable
        {
            /// <summary>
            /// Fills _tableData from a physical address. Calling GetType on the struct works even
            /// before any copy because the field is a value type. Any failure is rethrown as a
            /// lanmeNiaException with LOAD_SMBIOS_TABLE_CONTENT_FAILED and the inner
            /// exception text appended.
            /// </summary>
            public void Copy(UInt64 physicalAddress, UInt32 size)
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
                }   
            }
            /// <summary>
            /// Same as the physical-address overload except that the source is an IntPtr and the
            /// appended text names a virtual address. The assignment runs only after Utility.Copy
            /// returns, so a failed copy leaves _tableData as it was before the call.
            /// </summary>
            public void Copy(IntPtr virtualAddress, UInt32 size)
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
                }
            }
            /// <summary>
            /// Builds a fixed-width report: each row left-aligns its label in 30 characters, prints
            /// the raw value as zero-padded hex, then appends the hook's detail text. Three-word
            /// arrays are printed highest word first, so MECapabilities {0x1, 0x2, 0x3} shows as
            /// 0x000000030000000200000001. On a struct that no Copy has filled, the arrays are null
            /// and indexing them throws. Any such exception is replaced by CONVERT_TO_FAILED, whose
            /// message is overwritten here rather than appended to as in Copy.
            /// </summary>
            public override string ToString()
            {
                try
                {
                    // The last two rows compare against expected values and add a note only when
                    // they differ: StructureIdentifier against
                    // VPRO_SPECIFIC_TABLE_STRUCTURE_IDENTIFIER, and Reserved1 against 0.
                    return  "" +
                        String.Format("  {0,-30}: {1}\n", "Type", _tableData.Header.Type) +
                        String.Format("  {0,-30}: {1}\n", "Length", _tableData.Header.Length) +
                        String.Format("  {0,-30}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle) +
                        String.Format("  {0,-30}: 0x{1:X8}\n{2}", getCPUCapabilitiesStr(), _tableData.CPUCapabilities, CPUCapabilitiesToString(_tableData.CPUCapabilities)) +
                        String.Format("  {0,-30}: 0x{1:X16}\n{2}", "Intel(R) MEBX Version", _tableData.MEBXVersion, MebxVersionToString(_tableData.MEBXVersion)) +
                        String.Format("  {0,-30}: 0x{1:X16}\n{2}", "PCH Capability", _tableData.PCHCapabilities, PCHCapabilitiesToString(_tableData.PCHCapabilities)) +
                        String.Format("  {0,-30}: 0x{1:X8}{2:X8}{3:X8}\n{4}", "Intel(R) ME Platform Capabilities", _tableData.MECapabilities[2], _tableData.MECapabilities[1], _tableData.MECapabilities[0], MECapabilitiesToString(_tableData.MECapabilities))+
                        String.Format("  {0,-30}: 0x{1:X8}\n{2}", getTPMString(), _tableData.MeConfigurationState, TPMCapabilitiesToString(_tableData.MeConfigurationState)) +
                        String.Format("  {0,-30}: 0x{1:X8}{2:X8}{3:X8}\n{4}", "Network Device - LAN", _tableData.NetworkDevice[2], _tableData.NetworkDevice[1], _tableData.NetworkDevice[0], NetworkDeviceToString(_tableData.NetworkDevice)) +
                        String.Format("  {0,-30}: 0x{1:X8}\n{2}", "BIOS Security Capabilities", _tableData.BIOSSecurityCapabilities, BIOSSecuriyCapabilitiesToString(_tableData.BIOSSecurityCapabilities)) +
                        String.Format("  {0,-30}: 0x{1:X8} {2}\n", "Structure Identifier", _tableData.StructureIdentifier, (_tableData.StructureIdentifier != VPRO_SPECIFIC_TABLE_STRUCTURE_IDENTIFIER ? " (NOTE: Value must set to 0x6F725076 if Intel(R) vPro(TM) specific SMBIOS Type 131 structure)" : "")) +
                        String.Format("  {0,-30}: 0x{1:X8} {2}\n", "Reserved", _tableData.Reserved1, (_tableData.Reserved1 != 0 ? "(NOTE: Value must set to 0)" : ""));
                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                    status.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString()  , GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Label hooks supply the row text for CPUCapabilities and MeConfigurationState, so a
            /// subclass can rename those rows without touching the layout in ToString.
            /// </summary>
            protected virtual string getCPUCapabilitiesStr()
            {
                return "CPU Capabilities";
            }
            protected virtual string getTPMString()
            {
                return "TPM Capabilities";
            }
            /// <summary>
            /// Detail hooks are appended directly after each value row's newline. An empty string
            /// therefore prints the raw hex alone, and any override should end every row with "\n"
            /// so the next row starts on its own line.
            /// </summary>
            protected virtual string CPUCapabilitiesToString(uint value)
            {
                return "";
            }
            protected virtual string MECapabilitiesToString(uint[]  values)
            {
                return "";
            }
            protected virtual string TPMCapabilitiesToString(uint value)
            {
                return "";
            }
            protected virtual string NetworkDeviceToString(uint[] values)
            {
                return "";
            }
            protected virtual string BIOSSecuriyCapabilitiesToString(uint value)
            {
                return "";
            }
            protected virtual string PCHCapabilitiesToString(ulong value)
            {
                return "";
            }
            protected virtual string MebxVersionToString(ulong value)
            {
                return "";
            }

            /// <summary>
            /// Pack = 1 rules out inserted padding, so the marshaled layout follows the byte
            /// offsets in the field comments. The fixed fields end at 0x3F, and the trailing array
            /// adds 400 bytes, giving 64 + 400 = 464 bytes in all.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct TableData
            {
                public SMBIOS_TABLE_HEADER Header;                              // [0x00-0x03]
                public uint CPUCapabilities;                                    // [0x04-0x07]
                public UInt64 MEBXVersion;                                      // [0x08-0x0F]
                public UInt64 PCHCapabilities;                                  // [0x10-0x17]
                /// <summary>
                /// ByValArray with SizeConst = 3 makes the marshaler carry exactly three uints (12
                /// bytes) inline. In a default struct, the managed array stays null until a Copy
                /// fills it.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public uint[] MECapabilities;                                   // [0x18-0x23]
                public uint MeConfigurationState;                               // [0x24-0x27]
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public uint[] NetworkDevice;                                    // [0x28-0x33]
                public uint BIOSSecurityCapabilities;                           // [0x34-0x37]
                public UInt32 StructureIdentifier;                              // [0x38-0x3B]
                public UInt32 Reserved1;                                        // [0x3C-0x3F]
                /// <summary>
                /// Private and not read by any code here. It only extends the struct so that it
                /// covers the bytes after offset 0x3F.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
                private byte[] padding;                                         // Table unused reserved area at the end of the table is filled with 0
            }
        }
        /// <summary>
        /// Decoder variant that keeps the base copy logic and report layout and replaces the detail
        /// hooks with bit-level breakdowns.
        /// </summary>
        public class SMBIOS_INTEL_VPRO_CPT : SMBIOS_INTEL_VPRO
        {
            /// <summary>
            /// Leaves _tableData at its default, with null arrays, so ToString on an instance
            /// created this way fails with CONVERT_TO_FAILED.
            /// </summary>
            public SMBIOS_INTEL_VPRO_CPT()
            {

            }

            /// <summary>
            /// Copies at construction time. A lanmeNiaException from Copy leaves the constructor,
            /// so no partly filled object reaches the caller.
            /// </summary>
            public SMBIOS_INTEL_VPRO_CPT(UInt64 physicalAddress, UInt32 size)
            {
                base.Copy(physicalAddress, size);
            }

            public SMBIOS_INTEL_VPRO_CPT(IntPtr virtualAddress, UInt32 size)
            {
                base.Copy(virtualAddress, size);
            }

            /// <summary>
            /// Renames the MeConfigurationState row to "Reserved". Because TPMCapabilitiesToString
            /// below also returns "", that row shows only its raw hex.
            /// </summary>
            protected override string getTPMString()
            {
                return "Reserved";
            }

            /// <summary>
            /// Prints bits 0-7 one row each as Disabled or Enabled, then bits 8-31 as a single hex
            /// field.
            /// </summary>
            protected override string CPUCapabilitiesToString(uint value)
            {
                StringBuilder stringBuilder = new StringBuilder();

                // Indexed by a one-bit field, so a result of 0 gives "Disabled" and 1 gives
                // "Enabled".
                string[] enableStatus = { "Disabled",
                                          "Enabled"};
                // Nine entries: one for each of bits 0-7, plus a ninth used only for the row
                // covering the high bits.
                string[] cpuCapabilities = { "VMX enabled state",                                     // Bit 0
                                             "SMX enabled state",                                     // Bit 1
                                             "TXT capability",                                        // Bit 2
                                             "TXT enabled state",                                     // Bit 3
                                             "VMX capability",                                        // Bit 4
                                             "VMX enabled state",                                     // Bit 5
                                             "Reserved",                                              // Bit 6  
                                             "Reserved",                                              // Bit 7  
                                             "Reserved"                                               // Bits 8-32                 
                };

                uint bit = 0;
                // After the loop, bit equals 8, which is why the final row's cpuCapabilities[bit]
                // picks the ninth "Reserved" entry.
                for (bit = 0; bit < 8; ++bit)
                {
                   // As the labels beside the calls throughout this class show, the second and
                   // third GetBitField arguments are the lowest bit and the width of the field;
                   // the last argument is the width of the source value.
                   stringBuilder.AppendFormat("   {0,-10}: {1,-10} - {2}\n", ("Bit " + bit), enableStatus[Utility.GetBitField(value, bit, 1, 32)], cpuCapabilities[bit]);
                }
                // Example: value 0x00000109 gives Enabled for bits 0 and 3 and Disabled for the
                // rest. The reserved field is then 0x000001, so its row shows 0x000001 with the
                // must-be-zero note.
                uint reserved = Convert.ToUInt32(Utility.GetBitField(value, 8, 24, 32));
                stringBuilder.AppendFormat("   {0,-10}: {1,-10} - {2}\n", "Bits 31-8", String.Format("0x{0:X6}", reserved), cpuCapabilities[bit] + (reserved != 0 ? " (NOTE: Value must set to 0)" : ""));

                return stringBuilder.ToString();
            }

            /// <summary>
            /// values[0] holds capability flags in bits 0-15 and reserved bits in 16-31. values[1]
            /// and values[2] each hold two 16-bit firmware version parts. Fewer than three elements
            /// throws IndexOutOfRangeException, which ToString turns into CONVERT_TO_FAILED.
            /// </summary>
            protected override string MECapabilitiesToString(uint[] values)
            {
                // The ArgumentNullException is also caught by ToString and rethrown as
                // CONVERT_TO_FAILED.
                if (values is null)
                {
                    throw new ArgumentNullException(nameof(values));
                }

                StringBuilder stringBuilder = new StringBuilder();

                string[] enableStatus = { "Disabled",
                                          "Enabled"};
                string[] meCapabilities = { "Intel(R) Management Engine",                                // Bit 0
                                            "Rsvd",                                                             // Bit 1
                                            "Rsvd",                                                             // Bit 2
                                            "Intel(R) AMT",                                                     // Bit 3
                                            "Intel(R) Standard Manageability",                                  // Bit 4
                                            "Rsvd",                                                             // Bit 5
                                            "Rsvd",                                                             // Bit 6
                                            "Rsvd",                                                             // Bit 7
                                            "Rsvd",                                                             // Bit 8
                                            "Rsvd",                                                             // Bit 9
                                            "Rsvd",                                                             // Bit 10
                                            "Rsvd",                                                             // Bit 11
                                            "Rsvd",                                                             // Bit 12
                                            "Intel(R) AT Technology supported",                                 // Bit 13
                                            "KVM supported",                                                    // Bit 14
                                            "Local Wakeup Timer supported",                                     // Bit 15
                                            "Reserved"                                                          // Bit 16-32
                };
                string[] meVersion = { "Intel(R) Management Engine FW Minor Version",
                                       "Intel(R) Management Engine FW Major Version",
                                       "Intel(R) Management Engine FW Build Number",
                                       "Intel(R) Management Engine FW Hotfix Number"};

                stringBuilder.AppendFormat("   Intel(R) Management Engine Capabilities\n");
                uint bit = 0;
                for (bit = 0; bit < 16; ++bit)
                {
                    // Rows whose name is exactly "Rsvd" get an empty status column and their bit
                    // is never read. Entry 16 is spelled "Reserved", so it is used only by the
                    // summary row that follows.
                    stringBuilder.AppendFormat("   {0,-10}: {1,-10} - {2}\n", ("Bit " + bit), (meCapabilities[bit] == "Rsvd" ? "" : enableStatus[Utility.GetBitField(values[0], bit, 1, 32)]), meCapabilities[bit]);
                }
                // Upper 16 bits of values[0]. A nonzero value adds the must-be-zero note.
                uint reserved = Convert.ToUInt32(Utility.GetBitField(values[0], 16, 16, 32));
                stringBuilder.Append(String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 31-16", String.Format("0x{0:X5}", reserved), meCapabilities[bit] + ((reserved != 0) ? " (NOTE: Value must set to 0)" : "")));

                stringBuilder.AppendFormat("   Intel(R) Management Engine FW Version\n");
                // Example: values[1] = 0x000B0002 prints minor 2 and major 11, both in decimal.
                stringBuilder.AppendFormat("    {0,-10}: {1,-10} - {2}\n", "Bits 47-32", Utility.GetBitField(values[1], 0, 16, 32), meVersion[0]);
                stringBuilder.AppendFormat("    {0,-10}: {1,-10} - {2}\n", "Bits 63-48", Utility.GetBitField(values[1], 16, 16,32), meVersion[1]);
                stringBuilder.AppendFormat("    {0,-10}: {1,-10} - {2}\n", "Bits 79-64", Utility.GetBitField(values[2], 0, 16, 32), meVersion[2]);
                stringBuilder.AppendFormat("    {0,-10}: {1,-10} - {2}\n", "Bits 95-80", Utility.GetBitField(values[2], 16, 16, 32), meVersion[3]); 

                return stringBuilder.ToString();
            }

            protected override string TPMCapabilitiesToString(uint value)
            {
                return "";
            }

            /// <summary>
            /// The three words form a 96-bit value describing two devices: wired in bits 0-47 and
            /// wireless in bits 48-95. Each device has a 3-bit function, a 5-bit device number, an
            /// 8-bit bus, a 16-bit DID and 16 reserved bits. The row labels count bits across all
            /// 96, not within each word.
            /// </summary>
            protected override string NetworkDeviceToString(uint[] values)
            {
                if (values == null)
                {
                    throw new ArgumentNullException(nameof(values));
                }

                string returnString = "";

                string[] enableStatus = { "Disabled",
                                          "Enabled"};

                string[] networkDevice = { "PCI Device Function Number",            // Bit 2:0 
                                           "PCI Device Device Number",              // Bit 7:3 
                                           "PCI Device Bus Number",                 // Bit 15:8
                                           "Device Identification Number (DID)",    // Bit 31:16
                                           "Reserved",                              // Bit 47:32
                };

                returnString += String.Format("   Wired NIC\n");
                // Example: values[0] = 0x15A30019 gives function 1 (0x19 & 7), device 3 (0x19 >>
                // 3), bus 0 and DID 0x15A3.
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 2-0", Utility.GetBitField(values[0], 0, 3, 32), networkDevice[0]);
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 7-3", Utility.GetBitField(values[0], 3, 5, 32), networkDevice[1]);
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 15-8", Utility.GetBitField(values[0], 8, 8, 32), networkDevice[2]);
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 31-16", String.Format("0x{0:X4}", Utility.GetBitField(values[0], 16, 16, 32)), networkDevice[3]);
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 47-32", Utility.GetBitField(values[1], 0, 16, 32), networkDevice[4]);

                returnString += String.Format("   Wireless NIC\n");
                // Wireless fields straddle the word boundary: bits 50-48 are bits 16-18 of
                // values[1], and DID bits 79-64 are the low half of values[2].
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 50-48", Utility.GetBitField(values[1], 16, 3, 32), networkDevice[0]);
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 55-51", Utility.GetBitField(values[1], 19, 5, 32), networkDevice[1]);
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 63-56", Utility.GetBitField(values[1], 24, 8, 32), networkDevice[2]);
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 79-64", String.Format("0x{0:X4}", Utility.GetBitField(values[2], 0, 16, 32)), networkDevice[3]);
                // Only this final reserved half gets the must-be-zero note. The wired reserved
                // half above prints in decimal with no note.
                ushort reserved = Convert.ToUInt16(Utility.GetBitField((values[2]), 16, 16, 32));
                returnString += String.Format("    {0,-10}: {1,-10} - {2}\n", "Bits 95-80", reserved, networkDevice[4] + (reserved != 0 ? " (NOTE: Value must set to 0)" : ""));
                return returnString;

            }

            /// <summary>
            /// Same shape as CPUCapabilitiesToString: eight one-bit rows, then bits 8-31 as hex.
            /// The loop ends with bit = 8, so the last row picks the "Reserved" entry.
            /// </summary>
            protected override string BIOSSecuriyCapabilitiesToString(uint value)
            {
                StringBuilder stringBuilder = new StringBuilder();

                string[] enableStatus = { "Disabled",
                                          "Enabled"};

                // Entries 0 and 3 carry the must-be-zero rule in their label text, yet their
                // status is still read from the bit like every other row.
                string[] biosSecurityCapabilities = { "Rsvd (must set to 0)",                                                           // Bit 0
                                                      "BIOS supports VT-d in BIOS setup screen (can be editable)",                      // Bit 1
                                                      "BIOS supports TXT in BIOS setup screen (can be editable)",                       // Bit 2
                                                      "Rsvd (must set to 0)",                                                           // Bit 3
                                                      "BIOS supports Intel(R) Management Engine in BIOS setup screen (can be editable)",// Bit 4
                                                      "BIOS supports VT-x in BIOS setup screen (can be editable)",                      // Bit 5
                                                      "Intel(R) AT supports PBA for recovery",                                        // Bit 6
                                                      "Intel(R) AT supports WWAN",                                                    // Bit 7
                                                      "Reserved"                                                                        // Bits 8-32                 
                };

                uint bit = 0;
                for (bit = 0; bit < 8; ++bit)
                {
                    stringBuilder.AppendFormat("   {0,-10}: {1,-10} - {2}\n", ("Bit " + bit), enableStatus[Utility.GetBitField(value, bit, 1, 32)], biosSecurityCapabilities[bit]);
                }
                uint reserved = Convert.ToUInt32(Utility.GetBitField(value, 8, 24, 32));
                stringBuilder.Append(String.Format("   {0,-10}: {1,-10} - {2}\n", "Bits 31-8", String.Format("0x{0:X7}", reserved), biosSecurityCapabilities[bit] + ((reserved != 0) ? " (NOTE: Value must set to 0)" : "")));

                return stringBuilder.ToString();
            }

            /// <summary>
            /// Splits the 64-bit value into four 16-bit parts printed in decimal, lowest first.
            /// Example: 0x000400010000000B gives major 11, minor 0, hotfix 1 and build 4.
            /// </summary>
            protected override string MebxVersionToString(ulong value)
            {
                string returnString = "";

                string[] mebxVersion = { "Intel(R) MEBX Version Major", "Intel(R) MEBX Version Minor", "Intel(R) MEBX Version Hotfix", "Intel(R) MEBX Version Build"};

                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 15-0", Utility.GetBitField(value, 0, 16, 64), mebxVersion[0]);
                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 31-16", Utility.GetBitField(value, 16, 16, 64), mebxVersion[1]);
                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 47-32", Utility.GetBitField(value, 32, 16, 64), mebxVersion[2]);
                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 63-48", Utility.GetBitField(value, 48, 16, 64), mebxVersion[3]);
                return returnString;
            }
            /// <summary>
            /// Decodes the low 32 bits into function, device, bus and DID, and shows the upper 32
            /// as hex, noting them when nonzero. Example: 0x00000000123400FA gives function 2,
            /// device 31, bus 0, DID 0x1234 and reserved 0x00000000 with no note.
            /// </summary>
            protected override string PCHCapabilitiesToString(ulong value)
            {
                string returnString = "";

                string[] enableStatus = { "Disabled",
                                          "Enabled"};

                string[] pchCapabilities = { "PCI Device Function Number",  // Bit 2:0
                                             "PCI Device Device Number",    // Bit 7:3
                                             "PCI Device Bus Number",       // Bit 15:8
                                             "Device Identification Number (DID)",   // Bit 31:16
                                             "Reserved",                    // Bits 32-64
                };

                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 2-0", Utility.GetBitField(value, 0, 3, 64), pchCapabilities[0]);
                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 7-3", Utility.GetBitField(value, 3, 5, 64), pchCapabilities[1]);
                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 15-8", Utility.GetBitField(value, 8, 8, 64), pchCapabilities[2]);
                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 31-16", String.Format("0x{0:X4}", Utility.GetBitField(value, 16, 16, 64)), pchCapabilities[3]);
                uint reserved = Convert.ToUInt32(Utility.GetBitField(value, 32, 32, 64));
                returnString += String.Format("   {0,-11}: {1,-10} - {2}\n", "Bits 63-32", String.Format("0x{0:X8}", reserved), pchCapabilities[4] + (reserved != 0 ? " (NOTE: Value must set to 0)" : ""));

                return returnString;
            }
        }
        /// <summary>
        /// Byte-backed, so a raw record-type byte can be cast straight to this enum.
        /// </summary>
        public enum ASF_RECORD_TYPE : byte
        {
            ASF_INFO = 0,
            ASF_ALRT = 1,
            ASF_RCTL = 2,
            ASF_RMCP = 3,
            ASF_ADDR = 4,
        }

        /// <summary>
        /// Contract shared by the table classes: both Copy overloads fill the object from memory,
        /// and getTableType reports the structure type as a byte.
        /// </summary>
        public interface IBiosTable
        {
            void                Copy(UInt64 physicalAddress, UInt32 size);
            void                Copy(IntPtr virtualAddress, UInt32 size);
            byte               getTableType();
        }
        /// <summary>
        /// Byte values are SMBIOS structure type numbers. 0x81-0x83 fall in the 128-255 range that
        /// SMBIOS sets aside for OEM-specific structures. Each member has a case in both create
        /// overloads.
        /// </summary>
        public enum SMBIOS_TABLE_TYPE : byte
        {
            BIOS_INFORMATION                = 0x00,     // Type 0
            SYSTEM_INFORMATION              = 0x01,     // Type 1
            BASE_BOARD_INFORMATION          = 0x02,     // Type 2
            SYSTEM_ENCLOSURE                = 0x03,     // Type 3
            PROCESSOR_INFORMATION           = 0x04,     // Type 4
            MEMORY_DEVICE                   = 0x11,     // Type 17
            MEMORY_ERROR_INFORMATION        = 0x12,     // Type 18
            MEMORY_ARRAY_MAPPED_ADDRESS     = 0x13,      // Type 19
            PORTABLE_BATTERY                = 0x16,      // Type 22
            COOLING_DEVICE                  = 0x1B,      // Type 27
            SYSTEM_POWER_SUPPLY             = 0x27,      // Type 39       

            INTEL_ASF           = 0x81,     // Type 0x81
            INTEL_AMT           = 0x82,     // Type 0x82
            INTEL_VPRO          = 0x83,     // Type 0x83        
        };

        /// <summary>
        /// boundaryLength is not a copy length. Each implementation passes it, with the address, to
        /// GetSmbiosTableSize to obtain the size actually copied.
        /// </summary>
        public interface ISMBiosTableFactory
        {
            IBiosTable create(SMBIOS_TABLE_TYPE type, UInt64 physicalAddress, UInt32 boundaryLength);
            IBiosTable create(SMBIOS_TABLE_TYPE type, IntPtr virtualAddress, UInt32 boundaryLength);

        }

        public class SMBIOSTableFactory : ISMBiosTableFactory
        {
            private static SMBIOSTableFactory _singleton;

            /// <summary>
            /// Double-checked locking: the outer null test skips the lock once the instance exists,
            /// and the inner test stops two threads that both saw null from each constructing one.
            /// The static _lock is initialized before this getter first runs.
            /// </summary>
            public static SMBIOSTableFactory Factory
            {
                get
                {
                    if (_singleton == null)
                    {
                        lock (_lock)
                        {
                            if (_singleton == null)
                            {
                                _singleton = new SMBIOSTableFactory();
                            }
                        }
                    }
                    return _singleton;
                }
            }
            /// <summary>
            /// Protected, so instances come only from Factory or from subclasses such as
            /// CPTSMBIOSTableFactory.
            /// </summary>
            protected SMBIOSTableFactory()
            {
            }
            /// <summary>
            /// Any type without a case, and any failure while sizing or copying, ends up rethrown
            /// as a lanmeNiaException. The inner exception text is appended to the
            /// status message.
            /// </summary>
            public IBiosTable create(SMBIOS_TABLE_TYPE type, UInt64 physicalAddress, UInt32 boundaryLength)
            {
                try
                {
                    // Every case measures the structure with GetSmbiosTableSize at the same
                    // address first, and then passes that size to the constructor, which copies
                    // immediately.
                    switch (type)
                    {
                        case SMBIOS_TABLE_TYPE.BIOS_INFORMATION:
                            {
                                return new SMBIOS_BIOS_INFORMATION(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION:
                            {
                                return new SMBIOS_SYSTEM_INFORMATION(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION:
                            {
                                return new SMBIOS_BASE_BOARD_INFORMATION(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.SYSTEM_ENCLOSURE:
                            {
                                return new SMBIOS_SYSTEM_ENCLOSURE(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION:
                            {
                                return new SMBIOS_PROCESSOR_INFORMATION(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.MEMORY_DEVICE:
                            {
                                return new SMBIOS_MEMORY_DEVICE(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.MEMORY_ERROR_INFORMATION:
                            {
                                return new SMBIOS_MEMORY_ERROR_INFORMATION(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.MEMORY_ARRAY_MAPPED_ADDRESS:
                            {
                                return new SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.PORTABLE_BATTERY:
                            {
                                return new SMBIOS_PORTABLE_BATTERY(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.COOLING_DEVICE:
                            {
                                return new SMBIOS_COOLING_DEVICE(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.SYSTEM_POWER_SUPPLY:
                            {
                                return new SMBIOS_POWER_SUPPLY(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.INTEL_ASF:
                            {
                                return new SMBIOS_INTEL_ASF(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.INTEL_AMT:
                            {
                                return new SMBIOS_INTEL_AMT(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
                            }
                        // Type 0x83 goes through the virtual createVpro, so a subclass can change
                        // the decoder class without repeating this switch.
                        case SMBIOS_TABLE_TYPE.INTEL_VPRO:
                            {
                                return createVpro(physicalAddress, boundaryLength);
                            }
                    }

                    // Thrown inside the try, so an unsupported type is wrapped like any other
                    // failure and callers only ever see lanmeNiaException.
                    throw (new Exception("SMBIOS Structure Table not supported."));

                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.ASF_INFO_RECORD_NOT_FOUND;

                    // Appends the full e.ToString(), including the inner stack trace, and formats
                    // type by its enum name.
                    status.message += String.Format(" Failure to get {0} record is due to the following:\n" + e.ToString(), type);
                    throw new lanmeNiaException(status);
                }
            }
            /// <summary>
            /// Mirror of the physical-address overload for an IntPtr. Both the sizing and the copy
            /// use the same pointer.
            /// </summary>
            public IBiosTable create(SMBIOS_TABLE_TYPE type, IntPtr virtualAddress, UInt32 boundaryLength)
            {
                try
                {
                    switch (type)
                    {
                        case SMBIOS_TABLE_TYPE.BIOS_INFORMATION:
                            {
                                return new SMBIOS_BIOS_INFORMATION(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION:
                            {
                                return new SMBIOS_SYSTEM_INFORMATION(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION:
                            {
                                return new SMBIOS_BASE_BOARD_INFORMATION(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.SYSTEM_ENCLOSURE:
                            {
                                return new SMBIOS_SYSTEM_ENCLOSURE(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION:
                            {
                                return new SMBIOS_PROCESSOR_INFORMATION(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.MEMORY_DEVICE:
                            {
                                return new SMBIOS_MEMORY_DEVICE(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.MEMORY_ERROR_INFORMATION:
                            {
                                return new SMBIOS_MEMORY_ERROR_INFORMATION(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.MEMORY_ARRAY_MAPPED_ADDRESS:
                            {
                                return new SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.PORTABLE_BATTERY:
                            {
                                return new SMBIOS_PORTABLE_BATTERY(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.COOLING_DEVICE:
                            {
                                return new SMBIOS_COOLING_DEVICE(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.SYSTEM_POWER_SUPPLY:
                            {
                                return new SMBIOS_POWER_SUPPLY(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.INTEL_ASF:
                            {
                                return new SMBIOS_INTEL_ASF(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.INTEL_AMT:
                            {
                                return new SMBIOS_INTEL_AMT(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
                            }
                        case SMBIOS_TABLE_TYPE.INTEL_VPRO:
                            {
                                return createVpro(virtualAddress, boundaryLength);
                            }
                    }

                    throw (new Exception("SMBIOS Structure Table not supported."));

                }
                catch (Exception e)
                {
                    StatusCode status = lanmeNiaStatusCodes.SMBIOS_TABLE_NOT_FOUND;

                    // Appends only e.Message, not the stack trace, and shows both the name and the
                    // number: INTEL_VPRO prints as "INTEL_VPRO (Type 131)".
                    status.message += String.Format(" Unable to get SMBIOS Structure Table {0} (Type {1}) due to the following:\n" + e.Message, type, (int)(byte)type);
                    throw new lanmeNiaException(status);
                }
            }
            /// <summary>
            /// Default type 0x83 creation uses the base decoder, whose hooks print raw hex only.
            /// </summary>
            protected virtual IBiosTable createVpro(UInt64 physicalAddress, UInt32 boundaryLength)     
            {
                return new SMBIOS_INTEL_VPRO(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
            }
            protected virtual IBiosTable createVpro(IntPtr virtualAddress, UInt32 boundaryLength)
            {
                return new SMBIOS_INTEL_VPRO(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
            }

            /// <summary>
            /// Lock object for Factory only. CPTSMBIOSTableFactory declares its own.
            /// </summary>
            private static object _lock = new object();
        }
        /// <summary>
        /// Differs from its base only in createVpro. All other types still go through the base
        /// switch.
        /// </summary>
        public class CPTSMBIOSTableFactory : SMBIOSTableFactory
        {
            /// <summary>
            /// Separate from the base class's private _singleton, so SMBIOSTableFactory.Factory and
            /// CPTSMBIOSTableFactory.Factory return two different objects.
            /// </summary>
            private static CPTSMBIOSTableFactory _singleton;

            /// <summary>
            /// The new modifier hides the base Factory rather than overriding it. Which instance a
            /// caller gets depends on the class name written before .Factory.
            /// </summary>
            public static new CPTSMBIOSTableFactory Factory
            {
                get
                {
                    if (_singleton == null)
                    {
                        lock (_lock)
                        {
                            if (_singleton == null)
                            {
                                _singleton = new CPTSMBIOSTableFactory();
                            }
                        }
                    }
                    return _singleton;
                }
            }

            /// <summary>
            /// Private, so Factory is the only way to create an instance.
            /// </summary>
            private CPTSMBIOSTableFactory()
            {
            }

            /// <summary>
            /// Swaps in SMBIOS_INTEL_VPRO_CPT, so ToString on type 0x83 tables adds bit-level
            /// detail rows.
            /// </summary>
            protected override IBiosTable createVpro(UInt64 physicalAddress, UInt32 boundaryLength)
            {
                return new SMBIOS_INTEL_VPRO_CPT(physicalAddress, BiosTables.GetSmbiosTableSize(physicalAddress, boundaryLength));
            }
            protected override IBiosTable createVpro(IntPtr virtualAddress, UInt32 boundaryLength)
            {
                return new SMBIOS_INTEL_VPRO_CPT(virtualAddress, BiosTables.GetSmbiosTableSize(virtualAddress, boundaryLength));
            }
            /// <summary>
            /// Shared by this class's Factory getter only. It is initialized before that getter
            /// first runs.
            /// </summary>
            private static object _lock = new object();
        }
    }
}
