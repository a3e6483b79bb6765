using System;
using System.Runtime.InteropServices;
using System.Text;

namespace lanmeNia
{
    public static partial class BiosTables
    {
        /// <summary>
        /// Structure defines an individual ASF sensor alert value
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ASF_ALERTDATA
        {
            public byte DeviceAddress;
            public byte Command;
            public byte DataMask;
            public byte CompareValue;
            public byte EventSensorType;
            public byte EventType;
            public byte EventOffset;
            public byte EventSourceType;
            public byte EventSeverity;
            public byte SensorNumber;
            public byte Entity;
            public byte EntityInstance;

            /// <summary>
            /// Display ASF_ALERTDATA data structure
            /// </summary>
            /// <example>
            /// The display of ASF_ALERTDATA will follow the format below:
            /// <code>
            /// Device Address               : 0x10 
            /// Bits 7-1  : 0x08    - SMBus Address 
            /// Bit  0  : Yes - Requires Exact   Match 
            /// Command                      : 0x01 
            /// Data Mask                    : 0x00 
            /// Compare Value                : 0x09 
            /// Event Sensor Type            : 0x08 
            /// Event Type                   : 0x6F 
            /// Event Offset                 : 0x00 
            /// Event Source Type            : 0x00 
            /// Event Severity               : 0x03 
            /// Sensor Number                : 0x00 
            /// Entity                       : 0x01 
            /// Entity Instance              : 0x01
            /// </code>
            /// </example>
            /// <returns>string that accounts for the data on the ASF_ALERTDATA structure</returns>
            public override string ToString()
            {
                try
                {
                    string output = "" +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n{2}", "Device Address", DeviceAddress, DeviceAddressToString(DeviceAddress)) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Command", Command) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Data Mask", DataMask) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Compare Value", CompareValue) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Event Sensor Type", EventSensorType) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Event Type", EventType) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Event Offset", EventOffset) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Event Source Type", EventSourceType) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Event Severity", EventSeverity) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Sensor Number", SensorNumber) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Entity", Entity) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Entity Instance", EntityInstance);

                    return output;
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    // The exception text is appended to the format string itself, so only the {0}
                    // placeholder is filled with the structure's type name.
                    status.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            public static string DeviceAddressToString(byte value)
            {
                string output = "";

                // Bits 7 to 1 are shifted down and shown as the SMBus address, and bit 0 is shown
                // on a separate line as its own flag.
                byte Bits7thru0 = (byte)Utility.GetBitField(value, 1, 7, 8);
                byte Bits0 = (byte)Utility.GetBitField(value, 0, 1, 8);

                output +=
                      "    " + string.Format("{0,-10}: {1,-6} - {2}\n", "Bits 7-1", string.Format("0x{0:X2}", Bits7thru0), "SMBus Address")
                    + "    " + string.Format("{0,-10}: {1,-6} - {2}\n", "Bit 0", Bits0 == 1 ? "Yes" : "No", "Requires Exact Match");

                return output;
            }
        }

        /// <summary>
        /// Structure defines an individual ASF system control value
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ASF_CONTROLDATA
        {
            public byte Function;
            public byte DeviceAddress;
            public byte Command;
            public byte DataValue;

            public enum ASF_CONTROLDATA_FUNC
            {
                RESET = 0,
                POWER_OFF = 1,
                POWER_ON = 2,
                POWER_CYCLE_RESET = 3
            }

            /// <summary>
            /// Display ASF_CONTROLDATA data structure
            /// </summary>
            /// <example>
            /// The display of ASF_CONTROLDATA will follow the format below:
            /// <code>
            /// Function                   : 0x02 (Power On)             
            /// Device Address             : 0x10
            /// Bits 7-1  : 0x08    - SMBus Address 
            /// Bit  0  : Yes - Includes a PEC 
            /// Command                      : 0x03             
            /// Data Value                   : 0x81
            /// </code>
            /// </example>
            /// <returns>string that accounts for the data on the ASF_CONTROLDATA structure</returns>
            public override string ToString()
            {
                try
                {
                    string output = "" +
                        "   " + string.Format("{0,-20}: 0x{1:X2} ({2})\n", "Function", Function, FunctionToString(Function)) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n{2}", "Device Address", DeviceAddress, DeviceAddressToString(DeviceAddress)) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Command", Command) +
                        "   " + string.Format("{0,-20}: 0x{1:X2}\n", "Data Value", DataValue);

                    return output;
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Converts the ASF_CONTROLDATA.Function field to a string
            /// </summary>
            /// <param name="value">the value of the ASF_CONTROLDATA.Function field</param>
            /// <returns>the string rendering of the function</returns>
            public static string FunctionToString(byte value)
            {
                // The four defined function codes are 0 to 3. Every other byte value is shown as
                // Reserved rather than raising an error.
                switch (value)
                {
                    case (byte)ASF_CONTROLDATA_FUNC.RESET:
                        return "Reset";
                    case (byte)ASF_CONTROLDATA_FUNC.POWER_OFF:
                        return "Power Off";
                    case (byte)ASF_CONTROLDATA_FUNC.POWER_ON:
                        return "Power On";
                    case (byte)ASF_CONTROLDATA_FUNC.POWER_CYCLE_RESET:
                        return "Power Cycle Reset";
                    default:
                        return "Reserved";
                }
            }

            /// <summary>
            /// Converts the ASF_CONTROLDATA.DeviceAddress to a string
            /// </summary>
            /// <param name="value">the value of the ASF_CONTROLDATA.DeviceAddress field</param>
            /// <returns>the string rendering of the field</returns>
            public static string DeviceAddressToString(byte value)
            {
                string output = "";

                // Same split as the alert record: bits 7 to 1 are the address and bit 0 is the
                // flag, labelled here as the PEC indicator.
                byte Bits7thru0 = (byte)Utility.GetBitField(value, 1, 7, 8);
                byte Bits0 = (byte)Utility.GetBitField(value, 0, 1, 8);

                output +=
                      "    " + string.Format("{0,-10}: {1,-6} - {2}\n", "Bits 7-1", string.Format("0x{0:X2}", Bits7thru0), "SMBus Address")
                    + "    " + string.Format("{0,-10}: {1,-6} - {2}\n", "Bit 0", Bits0 == 1 ? "Yes" : "No", "Includes a PEC");

                return output;
            }
        }

        /// <summary>
        /// Structure defines common table header for the ASF! table format
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ASF_DESCRIPTION_TABLE_HEADER
        {
            public UInt32 Signature;
            public UInt32 Length;
            public byte Revision;
            public byte Checksum;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public Byte[] OEMID;

            public UInt64 OEMTableID;
            public UInt32 OEMRevision;
            public UInt32 CreatorID;
            public UInt32 CreatorRevision;

            public ASF_DESCRIPTION_TABLE_HEADER(UInt32 physicalAddress, UInt32 size)
            {
                // A struct constructor must assign every field before it can call an instance
                // method, so the default value is assigned first and Copy then overwrites it.
                this = new ASF_DESCRIPTION_TABLE_HEADER();
                Copy(physicalAddress, size);
            }

            public ASF_DESCRIPTION_TABLE_HEADER(IntPtr virtualAddress, UInt32 size)
            {
                // Assigning the default value first satisfies the definite-assignment rule for
                // struct constructors before Copy is called on this.
                this = new ASF_DESCRIPTION_TABLE_HEADER();
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Copies the content from the physical address to a new ASF_DESCRIPTION_TABLE_HEADER structure
            /// </summary>
            /// <param name="physicalAddress">the physical address</param>
            public void Copy(UInt32 physicalAddress, UInt32 size)
            {
                try
                {
                    // Copy replaces every field of this header, including the array, with the
                    // marshalled bytes. With Pack = 1 the layout has no padding, so the structure
                    // covers 36 bytes: 4 + 4 + 1 + 1 + 6 + 8 + 4 + 4 + 4.
                    this = (ASF_DESCRIPTION_TABLE_HEADER)Utility.Copy(physicalAddress,
                        this.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    // The detail is appended to the message the status code already carries
                    // instead of replacing it, so the status text comes first.
                    status.message +=
                        string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Copies the content from the virtual address to a new ASF_DESCRIPTION_TABLE_HEADER structure
            /// </summary>
            /// <param name="virtualAddress">the virtual address</param>
            public void Copy(IntPtr virtualAddress, UInt32 size)
            {
                try
                {
                    this = (ASF_DESCRIPTION_TABLE_HEADER)Utility.Copy(virtualAddress,
                        this.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }
        }

        /// <summary>
        /// Structure defines the common information record header for record-oriented table formats
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ASF_INFORMATION_RECORD_HEADER
        {
            public byte Type;
            public byte Reserved;
            public UInt16 Length;

            /// <summary>
            /// Record header with Pack = 1, so it covers 4 bytes: a one-byte type, one reserved
            /// byte and a two-byte length.
            /// </summary>
            public ASF_INFORMATION_RECORD_HEADER(UInt32 physicalAddress, UInt32 size)
            {
                // The default value is assigned first so that every field is definitely assigned
                // before the instance method Copy runs.
                this = new ASF_INFORMATION_RECORD_HEADER();
                Copy(physicalAddress, size);
            }

            public ASF_INFORMATION_RECORD_HEADER(IntPtr virtualAddress, UInt32 size)
            {
                this = new ASF_INFORMATION_RECORD_HEADER();
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Copies the content from the physical address to a new ASF_INFORMATION_RECORD_HEADER structure
            /// </summary>
            /// <param name="physicalAddress">the physical address</param>
            public void Copy(UInt32 physicalAddress, uint size)
            {
                try
                {
                    this = (ASF_INFORMATION_RECORD_HEADER)Utility.Copy(physicalAddress,
                        this.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Copies the content from the virtual address to a new ASF_INFORMATION_RECORD_HEADER structure
            /// </summary>
            /// <param name="virtualAddress">the virtual address</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    this = (ASF_INFORMATION_RECORD_HEADER)Utility.Copy(virtualAddress,
                        this.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }
        }

        /// <summary>
        /// Structure defines the ASF Information Table format
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class ASF_INFO : IBiosTable
        {
            /// <summary>
            /// The field order and Pack = 1 must match the record byte for byte. The record is 16
            /// bytes: 4-byte header, 1, 1, 2, 4, 1 and 3 reserved bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct TableData
            {
                public ASF_INFORMATION_RECORD_HEADER Header;
                public byte MinWatchdogResetValue;
                public byte MinPollingInterval;
                public UInt16 SystemId;
                public UInt32 IANAManufacturerID;
                public byte FeatureFlags;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public byte[] Reserved;
            }

            public TableData _tableData;

            public ASF_INFO() { }

            public byte getTableType()
            {
                // Record type 0 identifies this information record. ASF_ALRT, ASF_RCTL and
                // ASF_RMCP return 1, 2 and 3.
                return 0;
            }

            public ASF_INFO(UInt64 physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            public ASF_INFO(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Copies the content from the physical address to a new ASF_INFO structure
            /// </summary>
            /// <param name="physicalAddress">the physical address</param>
            public void Copy(UInt64 physicalAddress, uint size)
            {
                try
                {
                    // Only _tableData is filled. The class itself holds no other state that Copy
                    // must keep in step.
                    this._tableData = (TableData)Utility.Copy(physicalAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Copies the content from the virtual address to a new ASF_INFO structure
            /// </summary>
            /// <param name="virtualAddress">the virtual address</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    this._tableData = (TableData)Utility.Copy(virtualAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Display ASF_INFO data structure
            /// </summary>
            /// <example>
            /// The display of ASF_INFO will follow the format below:
            /// <code>
            /// Type                        : 0x00
            /// Reserved                    : 0x00 
            /// Length                      : 32 
            /// Minimum Watchdog Reset      : 1 
            /// Min ASF Sensor Interpoll Wait Time : 100 millisecond(s) 
            /// System ID                   : 402 (0x192) 
            /// IANA Manufacturer ID        : 4542 (0x000011BE) 
            /// Feature Flags               : 0 
            /// Bits 7-1  : 0x00    - Reserved, must set to 0 
            /// Bit  0    : False   - Platform supports ASF SMBus protocols to add-in alert-sending devices 
            /// Reserved                    : 0x000000
            /// </code>
            /// </example>
            /// <returns>string that accounts for the data on ASF_INFO structure</returns>
            public override string ToString()
            {
                try
                {
                    string output = "";

                    // The three reserved bytes are joined into one value so they can be checked
                    // against zero and printed as six hex digits.
                    uint reserved = (uint)Utility.ConvertBytesToUInt(_tableData.Reserved, 0, 3);

                    output +=
                          "  " + string.Format("{0,-35}: 0x{1:X2}\n", "Type", _tableData.Header.Type)
                        + "  " + string.Format("{0,-35}: 0x{1:X2} {2}\n", "Reserved", _tableData.Header.Reserved, _tableData.Header.Reserved != 0 ? "(NOTE: Value must set to zero)" : "")
                        + "  " + string.Format("{0,-35}: {1}\n", "Length", _tableData.Header.Length)
                        + "  " + string.Format("{0,-35}: {1}\n", "Minimum Watchdog Reset", _tableData.MinWatchdogResetValue)
                        + "  " + string.Format("{0,-35}: {1} millisecond(s)\n", "Min ASF Sensor Interpoll Wait Time", _tableData.MinPollingInterval)
                        + "  " + string.Format("{0,-35}: {1} (0x{2:X4})\n", "System ID", _tableData.SystemId, _tableData.SystemId)
                        + "  " + string.Format("{0,-35}: {1} (0x{2:X8})\n", "IANA Manufacturer ID", Utility.NetworkToHostByteOrder(_tableData.IANAManufacturerID), Utility.NetworkToHostByteOrder(_tableData.IANAManufacturerID))
                        + "  " + string.Format("{0,-35}: {1}\n{2}", "Feature Flags", _tableData.FeatureFlags, FeatureFlagsToString(_tableData.FeatureFlags))
                        + "  " + string.Format("{0,-35}: 0x{1:X6} {2}\n", "Reserved", reserved, reserved != 0 ? "(NOTE: Value must set to zero)" : "");

                    return output;
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Converts the ASF_INFO.FeatureFlags to a string
            /// </summary>
            /// <param name="value">the value of the ASF_INFO.FeatureFlags field</param>
            /// <returns>the string rendering of the field</returns>
            public static string FeatureFlagsToString(byte value)
            {
                string output = "";

                // GetBitField takes the value, the start bit, the field width in bits and the
                // total width, so (1, 7, 8) selects bits 7 to 1 of the byte.
                byte Bits7thru0 = (byte)Utility.GetBitField(value, 1, 7, 8);
                byte Bits0 = (byte)Utility.GetBitField(value, 0, 1, 8);

                output +=
                      "   " + string.Format("{0,-10}: {1,-6} - {2}\n", "Bits 7-1", string.Format("0x{0:X2}", Bits7thru0), "Reserved, must set to 0")
                    + "   " + string.Format("{0,-10}: {1,-6} - {2}\n", "Bit 0", Bits0 == 1, "Platform supports ASF SMBus protocols to add-in alert-sending devices");

                return output;
            }
        }

        /// <summary>
        /// Structure defines the ASF Alert Data format
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class ASF_ALRT : IBiosTable
        {
            /// <summary>
            /// The record holds a 4-byte header, four count and mask bytes, and room for 255
            /// twelve-byte alert entries, so the marshalled size is 3068 bytes. Only the first
            /// NumberOfAlerts entries are printed.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct TableData
            {
                public ASF_INFORMATION_RECORD_HEADER Header;
                public byte AssertionEventMask;
                public byte DeassertionEventMask;
                public byte NumberOfAlerts;
                public byte ArrayElementLength;

                /// <summary>
                /// SizeConst 255 matches the largest value a byte count can hold, so any
                /// NumberOfAlerts stays within the array bounds.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
                public ASF_ALERTDATA[] ASFAlertData;
            }

            public TableData _tableData;

            public ASF_ALRT() { }

            public byte getTableType()
            {
                return 1;
            }

            public ASF_ALRT(UInt64 physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            public ASF_ALRT(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Copies the content from the physical address to a new ASF_ALRT structure
            /// </summary>
            /// <param name="physicalAddress">the physical address</param>
            public void Copy(UInt64 physicalAddress, uint size)
            {
                try
                {
                    this._tableData = (TableData)Utility.Copy(physicalAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Copies the content from the virtual address to a new ASF_ALRT structure
            /// </summary>
            /// <param name="virtualAddress">the virtual address</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    this._tableData = (TableData)Utility.Copy(virtualAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Display ASF_ALRT data structure
            /// </summary>
            /// <example>
            /// The display of ASF_ALRT will follow the format below:
            /// <code>
            /// Type                        : 0x00 
            /// Reserved                    : 0x00 
            /// Length                      : 26 
            /// Assertion Event Bit Mask    : 0x00 
            /// Bit 0     : True  - Legacy-device assertion event #1 to be transmitted 
            /// Bit 1     : True  - Legacy-device assertion event #2 to be transmitted 
            /// Bit 2     : True  - Legacy-device assertion event #3 to be transmitted 
            /// Bit 3     : True  - Legacy-device assertion event #4 to be transmitted 
            /// Bit 4     : True  - Legacy-device assertion event #5 to be transmitted 
            /// Bit 5     : True  - Legacy-device assertion event #6 to be transmitted 
            /// Bit 6     : True  - Legacy-device assertion event #7 to be transmitted 
            /// Bit 7     : True  - Legacy-device assertion event #8 to be transmitted 
            /// De-assertion Event Bit Mask : 0x00 
            /// Bit 0     : True  - Legacy-device de-assertion event #1 to be transmitted 
            /// Bit 1     : True  - Legacy-device de-assertion event #2 to be transmitted 
            /// Bit 2     : True  - Legacy-device de-assertion event #3 to be transmitted 
            /// Bit 3     : True  - Legacy-device de-assertion event #4 to be transmitted 
            /// Bit 4     : True  - Legacy-device de-assertion event #5 to be transmitted 
            /// Bit 5     : True  - Legacy-device de-assertion event #6 to be transmitted 
            /// Bit 6     : True  - Legacy-device de-assertion event #7 to be transmitted 
            /// Bit 7     : True  - Legacy-device de-assertion event #8 to be transmitted 
            /// Number of Alerts            : 1 
            /// Array Element Length        : 12 
            /// Device Array                : 
            /// ------------ 
            /// Device #1: 
            /// ------------ 
            /// Device Address         : 0x10  
            /// Bits 7-1  : 0x08    - SMBus Address 
            /// Bit  0  : Yes - Requires Exact   Match 
            /// Command                      : 0x01  
            /// Data Mask                    : 0x00  
            /// Compare Value                : 0x09  
            /// Event Sensor Type            : 0x08  
            /// Event Type                   : 0x6F  
            /// Event Offset                 : 0x00  
            /// Event Source Type            : 0x00  
            /// Event Severity               : 0x03  
            /// Sensor Number                : 0x00  
            /// Entity                       : 0x01  
            /// Entity Instance              : 0x01 
            /// </code>
            /// </example>
            /// <returns>string that accounts for the data on ASF_ALRT structure</returns>
            public override string ToString()
            {
                try
                {
                    string output = "" +
                          "  " + string.Format("{0,-35}: 0x{1:X2}\n", "Type", _tableData.Header.Type)
                        + "  " + string.Format("{0,-35}: 0x{1:X2} {2}\n", "Reserved", _tableData.Header.Reserved, _tableData.Header.Reserved != 0 ? "(NOTE: Value must set to zero)" : "" )
                        + "  " + string.Format("{0,-35}: {1}\n", "Length", _tableData.Header.Length)
                        + "  " + string.Format("{0,-35}: 0x{1:X2}\n{2}", "Assertion Event Bit Mask", _tableData.AssertionEventMask, AssertionEventMaskToString(_tableData.AssertionEventMask))
                        + "  " + string.Format("{0,-35}: 0x{1:X2}\n{2}", "De-assertion Event Bit Mask", _tableData.DeassertionEventMask, DeassertionEventMaskToString(_tableData.DeassertionEventMask))
                        + "  " + string.Format("{0,-35}: {1}\n", "Number of Alerts", _tableData.NumberOfAlerts + (_tableData.NumberOfAlerts >= 1 && _tableData.NumberOfAlerts <= 8 ? "" : " (NOTE: Value must be in the range 1 to 8)"))
                        + "  " + string.Format("{0,-35}: {1}\n", "Array Element Length", _tableData.ArrayElementLength + (_tableData.ArrayElementLength != 12 ? " (NOTE: Value must set to 12)" : ""))
                        + "  " + string.Format("{0,-35}: \n{1}", "Device Array", ASFAlertDataToString(_tableData.ASFAlertData, _tableData.NumberOfAlerts));

                    return output;
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Converts the ASF_ALRT.AssertionEventMask field to a string
            /// </summary>
            /// <param name="value">the value of ASF_ALRT.AssertionEventMask field</param>
            /// <returns>the string rendering of the field</returns>
            public static string AssertionEventMaskToString(byte value)
            {
                StringBuilder sb = new StringBuilder();

                byte BitnSet;

                // Each of the eight mask bits gets its own line. Event numbers start at 1, so bit
                // 0 is reported as event #1.
                for (uint n = 0; n < 8; n++)
                {
                    BitnSet = (byte)Utility.GetBitField(value, n, 1, 8);
                    sb.Append(string.Format("   {0,-10}: {1,-6} - {2}\n", "Bit " + n, BitnSet == 0, string.Format("Legacy-device assertion event #{0} to be transmitted", (n + 1))));
                }

                return sb.ToString();
            }

            /// <summary>
            /// Converts the ASF_ALRT.DeassertionEventMask field to a string
            /// </summary>
            /// <param name="value">the value of ASF_ALRT.DeassertionEventMask field</param>
            /// <returns>the string rendering of the field</returns>
            public static string DeassertionEventMaskToString(byte value)
            {
                StringBuilder sb = new StringBuilder();
                byte BitnSet;

                for (uint n = 0; n < 8; n++)
                {
                    BitnSet = (byte)Utility.GetBitField(value, n, 1, 8);
                    sb.Append(string.Format("   {0,-10}: {1,-6} - {2}\n", "Bit " + n, BitnSet == 0, string.Format("Legacy-device de-assertion event #{0} to be transmitted", (n + 1))));
                }

                return sb.ToString();
            }

            /// <summary>
            /// Converts the ASF_ALRT.ASFAlertData array to a string
            /// </summary>
            /// <param name="values">the ASF_ALRT.ASFAlertData array value</param>
            /// <param name="numberOfAlerts">the number alert settings available/returned</param>
            /// <returns>the string rendering of the array</returns>
            public static string ASFAlertDataToString(ASF_ALERTDATA[] values, int numberOfAlerts)
            {
                StringBuilder sb = new StringBuilder();

                // With a count of zero this returns an empty string. The loop is driven by the
                // count alone, so values must hold at least that many entries.
                for (var i = 0; i < numberOfAlerts; i++)
                {
                    sb.AppendFormat("   ------------\n");
                    sb.AppendFormat("   Device #{0}:\n", (i + 1));
                    sb.AppendFormat("   ------------\n");
                    // When values is null, the null-conditional yields null and
                    // StringBuilder.Append adds nothing, so only the separator lines appear.
                    sb.Append(values?[i]);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Structure defines The ASF Remote Control Data format
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class ASF_RCTL : IBiosTable
        {
            /// <summary>
            /// The record holds a 4-byte header, two count bytes, a two-byte reserved field and
            /// room for 255 four-byte control entries, so it is 1028 bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct TableData
            {
                public ASF_INFORMATION_RECORD_HEADER Header;
                public byte NumberOfControls;
                public byte ArrayElementLength;
                public UInt16 Reserved;

                /// <summary>
                /// SizeConst 255 matches the byte range of NumberOfControls, so the loop in
                /// ASFControlDataToString stays within the array.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
                public ASF_CONTROLDATA[] ASFControlData;
            }

            public TableData _tableData;

            public ASF_RCTL() { }

            public byte getTableType()
            {
                return 2;
            }

            public ASF_RCTL(UInt64 physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            public ASF_RCTL(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Copies the content from the physical address to a new ASF_RCTL structure
            /// </summary>
            /// <param name="physicalAddress">the physical address</param>
            public void Copy(UInt64 physicalAddress, uint size)
            {
                try
                {
                    this._tableData = (TableData)Utility.Copy(physicalAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Copies the content from the virtual address to a new ASF_RCTL structure
            /// </summary>
            /// <param name="virtualAddress">the virtual address</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    this._tableData = (TableData)Utility.Copy(virtualAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Display ASF_RCTL data structure
            /// </summary>
            /// <example>
            /// The display of ASF_RCTL will follow the format below:
            /// <code>
            /// Type                        : 0x02 
            /// Reserved                    : 0x00 
            /// Length                      : 12 
            /// Number of Controls          : 1 
            /// Array Element Length        : 4 
            /// Control Array               : 
            /// ------------ 
            /// Device #1: 
            /// ------------ 
            /// Function                   : 0x02 (Power On)             
            /// Device Address             : 0x10
            /// Bits 7-1  : 0x08    - SMBus Address 
            /// Bit  0  : Yes - Includes a PEC 
            /// Command                      : 0x03             
            /// Data Value                   : 0x81
            /// </code>
            /// </example>
            /// <returns>string that accounts for the data on the ASF_RCTL structure</returns>
            public override string ToString()
            {
                try
                {
                    string output = "" +
                          "  " + string.Format("{0,-35}: 0x{1:X2}\n", "Type", _tableData.Header.Type)
                        + "  " + string.Format("{0,-35}: 0x{1:X2} {2}\n", "Reserved", _tableData.Header.Reserved, _tableData.Header.Reserved != 0 ? "(NOTE: Value must set to zero)" : "")
                        + "  " + string.Format("{0,-35}: {1}\n", "Length", _tableData.Header.Length)
                        + "  " + string.Format("{0,-35}: {1}\n", "Number of Controls", _tableData.NumberOfControls)
                        + "  " + string.Format("{0,-35}: {1}\n", "Array Element Length", _tableData.ArrayElementLength + (_tableData.ArrayElementLength < 4 ? " (NOTE: Value must set to a minimum of 4)" : ""))
                        + "  " + string.Format("{0,-35}: \n{1}", "Control Array", ASFControlDataToString(_tableData.ASFControlData, _tableData.NumberOfControls));

                    return output;
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Converts the ASF_RCTL.ASFControlData array to a string
            /// </summary>
            /// <param name="values">the ASF_RCTL.ASFControlData array value</param>
            /// <param name="numberOfControls">the number control settings available/returned</param>
            /// <returns>the string rendering of the array</returns>
            public static string ASFControlDataToString(ASF_CONTROLDATA[] values, int numberOfControls)
            {
                StringBuilder sb = new StringBuilder();

                // An empty string is produced when the count is zero. A null array gives only the
                // separator lines, because Append ignores null.
                for (var i = 0; i < numberOfControls; i++)
                {
                    sb.AppendFormat("   ------------\n");
                    sb.AppendFormat("   Device #{0}:\n", (i + 1));
                    sb.AppendFormat("   ------------\n");
                    sb.Append(values?[i]);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Structure defines the ASF Remote Manageability Control Protocol Capabilities table
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial class ASF_RMCP : IBiosTable
        {
            /// <summary>
            /// Filled entirely by Copy, and every rendering method below reads only this field.
            /// </summary>
            public TableData _tableData;

            public ASF_RMCP() { }

            public byte getTableType()
            {
                return 3;
            }

            public ASF_RMCP(UInt64 physicalAddress, uint size)
            {
                Copy(physicalAddress, size);
            }

            public ASF_RMCP(IntPtr virtualAddress, uint size)
            {
                Copy(virtualAddress, size);
            }

            /// <summary>
            /// Copies the content from the physical address to a new ASF_RMCP structure
            /// </summary>
            /// <param name="physicalAddress">the physical address</param>
            public void Copy(UInt64 physicalAddress, uint size)
            {
                try
                {
                    this._tableData = (TableData)Utility.Copy(physicalAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Copies the content from the virtual address to a new ASF_RMCP structure
            /// </summary>
            /// <param name="virtualAddress">the virtual address</param>
            public void Copy(IntPtr virtualAddress, uint size)
            {
                try
                {
                    this._tableData = (TableData)Utility.Copy(virtualAddress,
                        this._tableData.GetType(),
                        size);
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.LOAD_ACPI_TABLE_CONTENT_FAILED;
                    status.message +=
                        string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" +
                        exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Display ASF_RMCP data structure
            /// </summary>
            /// <returns>string that accounts for the data on the ASF_RMCP structure</returns>
            public override string ToString()
            {
                try
                {
                    string output = "" +
                          "  " + string.Format("{0,-35}: 0x{1:X2}\n", "Type", _tableData.Header.Type)
                        + "  " + string.Format("{0,-35}: 0x{1:X2} {2}\n", "Reserved", _tableData.Header.Reserved, _tableData.Header.Reserved != 0 ? "(NOTE: Value must set to zero)" : "")
                        + "  " + string.Format("{0,-35}: {1}\n", "Length", _tableData.Header.Length)
                        + "  " + string.Format("{0,-35}: \n{1}", "Remote Control Capabilities", RemoteControlCapabilitiesToString())
                        + "  " + string.Format("{0,-35}: 0x{1:X2} ({2})\n", "RMCP Completion Code", _tableData.RMCPCompletionCode, RMCPCompletionCodeToString(_tableData.RMCPCompletionCode))
                        + "  " + string.Format("{0,-35}: {1} (0x{2:X8})\n", "RMCP IANA Enterprise ID", Utility.NetworkToHostByteOrder(_tableData.RMCPIANA), Utility.NetworkToHostByteOrder(_tableData.RMCPIANA))
                        + "  " + string.Format("{0,-35}: 0x{1:X2}\n", "RMCP Special Command", _tableData.RMCPSpecialCommand)
                        + "  " + string.Format("{0,-35}: 0x{1:X4}\n", "RMCP Special Command Parameter", _tableData.RMCPSpecialCommandParameter)
                        + "  " + string.Format("{0,-35}: 0x{1:X4}\n", "RMCP Boot Options", _tableData.RMCPBootOptions)
                        + "  " + string.Format("{0,-35}: 0x{1:X4}\n", "RMCP OEM Parameters", _tableData.RMCPOEMParameters);

                    return output;
                }
                catch (Exception exc)
                {
                    StatusCode status = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                    status.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + exc.ToString(), this.GetType().Name);
                    throw new lanmeNiaException(status);
                }
            }

            /// <summary>
            /// Converts the ASF_RMCP.RemoteControlCapabilities array to a string
            /// </summary>
            public string RemoteControlCapabilitiesToString()
            {
                string output = "";

                // Bytes 0 to 3 of the capabilities array form the boot options mask, bytes 4 to 5
                // the special commands mask and byte 6 the system mask.
                uint bootOptionsBitmask = (uint)Utility.ConvertBytesToUInt(_tableData.RemoteControlCapabilities, 0, 4);
                ushort specialCommandsBitmask = (ushort)Utility.ConvertBytesToUInt(_tableData.RemoteControlCapabilities, 4, 2);
                byte systemCmdBitMask = _tableData.RemoteControlCapabilities[6];

                // Each mask line is followed by its per-bit breakdown, and reserved fields are
                // always included in this view.
                output += string.Format("   RMCP Boot Options Capabilities Bit Mask : 0x{0:X8}\n{1}", bootOptionsBitmask, RMCPBootOptionsCapabilitiesToString(showReserve: true));
                output += string.Format("   RMCP Special Commands Bit Mask          : 0x{0:X4}\n{1}", specialCommandsBitmask, RMCPSpeicalCommandsToString(showReserve: true));
                output += string.Format("   RMCP System Capabilities Bit Mask       : 0x{0:X2}\n{1}", systemCmdBitMask, RMCPSystemCapabilitiesToString(showReserve: true));

                return output;
            }

            /// <summary>
            /// Converts the ASF_RMCP.RemoteControlCapabilities.RMCPCapabiltiesBootOptions field to a string
            /// </summary>
            public string RMCPBootOptionsCapabilitiesToString(bool showReserve)
            {
                StringBuilder sb = new StringBuilder();

                // The mask is read again from the capabilities bytes so this method can be called
                // on its own, outside RemoteControlCapabilitiesToString.
                uint bootOptionsBitmask = (uint)Utility.ConvertBytesToUInt(_tableData.RemoteControlCapabilities, 0, 4);

                // The bit map is walked from its last entry to its first, so the fields are listed
                // in reverse map order.
                for (int i = _bootCapabiliteisBitMap.Length - 1; i >= 0; i--)
                {
                    // Named capabilities print Supported only when their field reads exactly 1.
                    // Reserved entries are skipped unless showReserve is set, and then their raw
                    // field value is printed in hex.
                    if (_bootCapabiliteisBitMap[i].Desc != "Reserved")
                    {
                        sb.AppendFormat("     {0,-40} - {1,-20}\n", _bootCapabiliteisBitMap[i].Desc, Utility.GetBitField(bootOptionsBitmask, _bootCapabiliteisBitMap[i].StartBit, _bootCapabiliteisBitMap[i].Length, 32) == 1 ? "Supported" : "Not Supported");
                    }
                    else if (showReserve)
                    {
                        sb.Append(string.Format("     {0, -40} - {1,-4}: {2}\n", _bootCapabiliteisBitMap[i].Name, string.Format("0x{0:X}", Utility.GetBitField(bootOptionsBitmask, _bootCapabiliteisBitMap[i].StartBit, _bootCapabiliteisBitMap[i].Length, 32)), "Reserved, must set to zero"));
                    }
                }

                return sb.ToString();
            }
        }
    }
}
