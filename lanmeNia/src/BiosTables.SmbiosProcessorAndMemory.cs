using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace lanmeNia
{
public static partial class BiosTables
{
    public partial class SMBIOS_PROCESSOR_INFORMATION : IBiosTable
    {
        /// <summary>
        /// Values of the processor role byte; the shown code never uses this enum.
        /// </summary>
        private enum RoleEnum : byte
        {
            Other          = 0x01,
            Unknown        = 0x02,
            Central        = 0x03,
            Math           = 0x04,
            DSP            = 0x05,
            Video          = 0x06,
        };
        /// <summary>
        /// Pack = 1 makes the fields follow each other with no alignment gaps. The struct is filled
        /// by copying raw table bytes over it, so field order and widths must match the byte layout
        /// exactly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TableData
        {
            public SMBIOS_TABLE_HEADER             Header;                          //The formatted portion of the Processor Information structure is terminated with a double-nul (0,0).
            public byte                    SocketDesignation;               //Reference designation (text) for the socket that holds the processor (e.g. “J202”), as printed on the system board
            public byte                    ProcessorType;                   //Enumerated value (see table below)
            public byte                    ProcessorFamily;                 //This field identifies the specific processor family and is implemented in a processor manufacturer-specific manner. 
            public byte                    ProcessorManufacturer;           //Text String
            /// <summary>
            /// Eight raw bytes, read as one little-endian ulong.
            /// </summary>
            public ulong                   ProcessorID;                     //Raw processor identification data
            public byte                    ProcessorVersion;                //Text String: Human-readable version of the processor (e.g. “Pentium(r) processor with MMX Technology”)
            public byte                    Voltage;                         //The Voltage bit field identifies the current operating Voltage for the processor and VoltageDescriptionStr specify it in a human readable format
            public ushort                  ExternalClock;                   //The External Clock bit field identifies the operating clock frequency (in MHz) that the processor is operating at.
            public ushort                  MaxSpeed;                        //Maximum processor speed (in MHz) supported by the system CPU (BIOS)
            public ushort                  CurrentSpeed;                    //Processor speed (in MHz) at which the processor is currently running as determined at system boot
            public byte                    Status;                          //Bit 7 : Reserved, Must be set to zero.
                                                                            //Bit 6 : Socket Populated (1 / 0 = CPU Socket Populated / CPU Socket Unpopulated)
                                                                            //Bits 5:3 : Reserved, must be zero.
                                                                            //Bits 2:0 : CPU Status
            public byte                    ProcessorUpgrade;                //Enumerated value; Text String
            public ushort                  L1CacheHandle;                   //A handle that is used to reference the L1 Cache structure that corresponds to this Processor Data structure. In Multiprocessor System containing more
                                                                            //than one instance of a given processor, it is possible for each instance of the processor to reference a unique level 1
                                                                            //cache. 
            public ushort                  L2CacheHandle;                   //A handle that is used to reference the L2 Cache structure that corresponds to this Processor Data structure.
            public ushort                  L3CacheHandle;                   //A handle that is used to reference the L3 Cache structure that corresponds to this Processor Data structure.
            public byte                    SerialNumber;                    //String number of Serial Number for this processor as set by the manufacturer.
            public byte                    AssetTag;                        //String number of Asset Tag for this processor as set by the manufacturer.
            public byte                    PartNumber;                      //String number of Part Number for this processor as set by the manufacturer.
            public byte                    CoreCount;                       //Raw value of the number of cores in a processor package excluding logical threads.
            public byte                    CoreEnabled;                     //For a BIOS that supports a mechanism for disabling cores(for example, because of an operating system’s  ́per-processor’  ́  licensing  restrictions),  this  field  indicates how  many  of  the cores are  user-enabled; otherwise,  this  field  should  be  set to Core Count  
            public byte                    ThreadCount;                     //For a BIOS that supports a mechanism for disabling cores (for example, because of an operating systems  ́per-processor’  ́licensing restrictions), this field indicates how many of the threads are user-enabled.
            /// <summary>
            /// Bits 0-2 are decoded individually by ProcessorCharacteristicsToString. Bits 3-15 are
            /// shown as one 13-bit group.
            /// </summary>
            public ushort                  ProcessorCharacteristics;        //256 Capabilities Field Description:
                                                                            //0: Reserved, 1 = Unknown, 2 = 64-bit Capable, 3-15 = 0x000 0xFFF
            public ushort                  ProcessorFamily2;                //When Processor Family is set to 0xFE the processor family value is contained in this field.
            //For processor families that are not supported by earlier SMBIOS revision. If Processor Family is not set
            //to 0xFE, this field is not used. Also If Processor Family is set to 0xFE, this field always contains the
            //value that represents a processor family (S5-S8).

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
            byte[] padding;
        };
        /// <summary>
        /// Bit 7 selects how the other bits are read. When it is clear, bits 0-2 are capability
        /// flags. When it is set, bits 6:0 hold the voltage times ten. For example, 0x8C gives 0x0C
        /// = 12, so "1.2V". A legacy value of 0x03 gives "5V ,3.3V".
        /// </summary>
        public static string VoltageToString(byte value)
        {
            string voltage = "";
            string commaSeperator = "";

            // Each call reads a field of the given bit count starting at the given bit of an 8-bit
            // value. The widths (1, 3 or 7 bits) always fit in a byte, so the checked casts cannot
            // overflow.
            byte voltageCapability = checked((byte)Utility.GetBitField(value, 7, 1, 8));
            byte reservedBits1_3 = checked((byte)Utility.GetBitField(value, 4, 3, 8));  //Reserved for future assignment and must be set to zero.
            byte reservedBit2 = checked((byte)Utility.GetBitField(value, 3, 1, 8));  //Reserved for future assignment and must be set to zero.
            byte volt_2v9_indicator = checked((byte)Utility.GetBitField(value, 2, 1, 8));
            byte volt_3v_3_indicator = checked((byte)Utility.GetBitField(value, 1, 1, 8));
            byte volt_5v_0_indicator = checked((byte)Utility.GetBitField(value, 0, 1, 8));
            // Bits 6:0 overlap every flag above. They are only used when bit 7 is set, so the two
            // readings never mix.
            byte voltageTimes10 = checked((byte)Utility.GetBitField(value, 0, 7, 8));

            // Legacy mode: the output lists the capabilities set in bits 0-2, plus notes for any
            // reserved bits that are nonzero. If no bits are set, the result is an empty string.
            if (voltageCapability == 0)
            {
                // The separator is set only after a flag has been appended. This keeps the first
                // item in the list free of a leading " ,".
                bool commaIndicator1 = (volt_5v_0_indicator == 1);
                if (volt_5v_0_indicator == 1)
                {
                    // Bit 0 set to one indicates that this processor socket is capable of 5.0 volts.
                    voltage += "5V";
                }
                if (commaIndicator1)
                    commaSeperator = " ,";

                bool commaIndicator2 = (volt_3v_3_indicator == 1);
                if (volt_3v_3_indicator == 1)
                {
                    // Bit 1 set to one indicates that this processor socket is capable of 3.3 volts.
                    voltage += commaSeperator + "3.3V";
                }
                if (commaIndicator2)
                    commaSeperator = " ,";

                bool commaIndicator3 = (volt_2v9_indicator == 1);
                if (volt_2v9_indicator == 1)
                {
                    // Bit 2 set to one indicates that this processor socket is capable of 2.9 volts.
                    voltage += commaSeperator + "2.9V";
                }
                if (commaIndicator3)
                    commaSeperator = " ,";

                bool commaIndicator4 = (reservedBit2 != 0);
                if (reservedBit2 != 0)
                {
                    // NOTE: Bits[3] should always be set to zero and is not applicable for now.
                    voltage += commaSeperator + string.Format("(NOTE: Bit 3 of Voltage hex value 0x{0:X2} is reserved and must be zero.)", value);
                }
                if (commaIndicator4)
                    commaSeperator = " ,";

                // This check covers bits 6:4. It comes last, so no separator update is needed
                // after it.
                if (reservedBits1_3 != 0)
                {
                    //Reserved for future assignment and must be set to zero.
                    voltage += commaSeperator + string.Format("(NOTE: Bits[6:4] of Voltage hex value 0x{0:X2} is reserved and must be zero.)", value);
                }

            }
            else
            {
                // Integer tenths are divided as a double, so 12 becomes 1.2 and 30 becomes 3.
                voltage += string.Format("{0}V", (double)voltageTimes10 / 10);
            }
            return voltage;
        }
        /// <summary>
        /// Returns one line per bit group, each ending in "\n". Reserved bits are printed with
        /// their raw value rather than rejected.
        /// </summary>
        public static string StatusToString(byte value)
        {
            byte reservedBit7 = checked((byte)Utility.GetBitField(value, 7, 1, 8));         //Reserved, must be zero. 8.3.6.1-2
            byte socketPopulated = checked((byte)Utility.GetBitField(value, 6, 1, 8));      //CPU Socket Populated. Bit 6 = 1: CPU Socket Populated; Bit 6 = 0: CPU Socket Unpopulated.
            byte reservedBits3_5 = checked((byte)Utility.GetBitField(value, 3, 3, 8));      //Reserved, must be zero. 8.3.6.1-2
            // The 3-bit status is always in the range 0-7, so any lookup keyed by it has an entry
            // for every possible value.
            byte cpuStatus = checked((byte)Utility.GetBitField(value, 0, 3, 8));        //CPU Status
            string statusStr = "";

            var cpuStatusTable = new[] {
                new ENUM_VALUE_DESC(0x0, "Unknown"),
                new ENUM_VALUE_DESC(0x1, "CPU Enabled"),
                new ENUM_VALUE_DESC(0x2, "CPU Disabled by User via BIOS Setup"),
                new ENUM_VALUE_DESC(0x3, "CPU Disabled by BIOS (POST Error)"),
                new ENUM_VALUE_DESC(0x4, "CPU is idle, waiting to be enabled"),
                new ENUM_VALUE_DESC(0x5, "Reserved"),
                new ENUM_VALUE_DESC(0x6, "Reserved"),
                //An attempt has been made to enable the processor via the CPU control method in ACPI.
                // If the Processor Information–Status field is not updated, this is an indication that the attempt failed. 
                //For OSes that do not understand the ACPI CPU control method, all of the SMBIOS processor information must 
                //be static (that is, MaxSpeed must be the maximum attainable speed for this processor). Also for consistency, 
                //the following fields must be updated appropriately : 
                //If the processor is currently enabled, Status must indicate "CPU Enabled." 
                //If the processor is not currently enabled, Status must indicate either "CPU Disabled by User via 
                //BIOS Setup" or "CPU Disabled by BIOS (POST Error)." 
                new ENUM_VALUE_DESC(0x7, "Other")
            };
            statusStr += string.Format("   {0,-10}: {1,-2} - {2}\n", "Bit 7", reservedBit7, "Reserved, must be zero");
            if (socketPopulated == 0x1)
            {
                statusStr += string.Format("   {0,-10}: {1,-2} - {2}\n", "Bit 6", socketPopulated, "CPU Socket Populated");
            }
            else
            {
                statusStr += string.Format("   {0,-10}: {1,-2} - {2}\n", "Bit 6", socketPopulated, "CPU Socket Unpopulated");
            }
            statusStr += string.Format("   {0,-10}: {1,-2} - {2}\n", "Bits 5-3", reservedBits3_5, "Reserved, must be zero");
            // The description comes from SMBIOS_PROCESSOR_STATUS, not from the local table above.
            statusStr += string.Format("   {0,-10}: {1,-2} - {2}\n", "Bits 2-0", cpuStatus, "CPU Status: " + GetEnumDesc(SMBIOS_PROCESSOR_STATUS, cpuStatus));

            return statusStr;
        }
        /// <summary>
        /// Bits 1 and 2 are printed as True/False. Bit 0 is printed as its raw value, and bits 3-15
        /// as four hex digits.
        /// </summary>
        public static string ProcessorCharacteristicsToString(ushort value)
        {
            string characteristicsStr = "";

            characteristicsStr += string.Format("   {0,-10}: {1,-6} - {2}\n", "Bit 0", Utility.GetBitField(value, 0, 1, 16), "Reserved");
            characteristicsStr += string.Format("   {0,-10}: {1,-6} - {2}\n", "Bit 1", (Utility.GetBitField(value, 1, 1, 16) == 1u), "Unknown");
            characteristicsStr += string.Format("   {0,-10}: {1,-6} - {2}\n", "Bit 2", (Utility.GetBitField(value, 2, 1, 16) == 1u), "64-bit Capable");
            // This reads 13 bits starting at bit 3, so its maximum is 0x1FFF.
            characteristicsStr += string.Format("   {0,-10}: {1,-6} - {2}\n", "Bits 3-15", string.Format("0x{0:X4}", Utility.GetBitField(value, 3, 13, 16)), "Reserved");

            return characteristicsStr;
        }
    };


    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public class SMBIOS_MEMORY_DEVICE : IBiosTable
    {
        /// <summary>
        /// Filled by Copy. It stays null when the default constructor was used, which makes the
        /// string getters below throw.
        /// </summary>
        private string[] _smbiosTextStrings;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TableData
        {
            public SMBIOS_TABLE_HEADER    Header;                         //The formatted portion of the structure is terminated with a double-nul (0,0) - Offset 0x00
            public ushort                 PhysicalMemoryArrayHandle;      //physical memory array whithin which this memory device is contained
            /// <summary>
            /// 0xFFFE and 0xFFFF are special values. MemoryErrorInformationHandleToString shows
            /// them as text.
            /// </summary>
            public ushort                 MemoryErrorInformationHandle;   //A handle, or instance number, associated with any error that was previously detected for the device.(0xFFFF_No error, 0xFFFE_Device not supported)
            public ushort                 TotalWidth;                     //Memory Device total width in bits
            public ushort                 DataWidth;                      //Memory Device data width in bits
            /// <summary>
            /// Bit 15 selects the unit: clear means MB, set means KB. The special values are 0
            /// (empty socket), 0xFFFF (unknown) and 0x7FFF (the size is in ExtendedSize).
            /// </summary>
            public ushort                 Size;                           //Memory Device size
            public byte                   FormFactor;                     //Memory device form factor. See SMBIOS_MEM_DEV_FORM_FACTOR table for details.Temporary for reference.
            public byte                   DeviceSet;                      //using Memory Device Set will let different device size to be placed together to supply one bank width with a specific size.
            public byte                   DeviceLocator;                  //The string number of the string that identifies the physically-labeled socket or board position where the memory device is located.(Device Locator string goes here)
            public byte                   BankLocator;                    //The string number of the string that identifies the physically- labeled bank where the memory device is located, such as BANK 0.(SKU Bank similar concept as device set, but more granular than the device set type.)
            public byte                   MemoryType;                     //Memory Devices Memory type e.g. DRAM, Flash, eMMC. See SMBIOS_MEM_DEV_TYPE table for details.Temporary for reference.
            public ushort                 TypeDetail;                     //See TypeDetailToString function for bit positions
            public ushort                 Speed;                          //Measured as the frequency of the rise and fall of the clock.
            public byte                   Manufacturer;                   //The string number of the string that names the physical memory device’s manufacturer.(Manufacturer string goes here)
            public byte                   SerialNumber;                   //The string number of the string that identifies the physical memory device’s serial number. The serial number is typically set by the manufacturer and read-only; it cannot be altered.(Serial Number string goes here)
            public byte                   AssetTag;                       //The string number of the string that identifies the physical memory device’s asset tag.
                                                                          //The asset tag is typically set by the purchaser of the computer system.
            public byte                   PartNumber;                     //The string number of the string that identifies the physical memory device’s part number(Part number string goes here)
            public byte                   Attributes;                     //Memory device attributes. Bits 7:4 - Reserved, set to 0, Bits 3:0 - Device rank; 0 = Unknown
            public uint                   ExtendedSize;                   //Memory Device size in MB if Size is set to 0x7FFF
            public ushort                 ConfiguredMemoryClockSpeed;     //Configured memory clock speed to the memory device in MT/s      
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
            byte[] padding;
        };
        public TableData _tableData;

        /// <summary>
        /// Each getter throws unless the text strings were loaded by Copy. The string number from
        /// the table is resolved against the strings that follow the formatted area.
        /// </summary>
        public string GetSerialNumber()
        {
            if(_smbiosTextStrings == null)
            {
                StatusCode sc = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                sc.message += "Failed to retrieve Serial Number";
                throw new lanmeNiaException(sc);
            }
            return GetSmbiosTableTextString(_smbiosTextStrings, _tableData.SerialNumber);
        }
        public string GetManufacturer()
        {
            if (_smbiosTextStrings == null)
            {
                StatusCode sc = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                sc.message += "Failed to retrieve Manufacturer";
                throw new lanmeNiaException(sc);
            }
            return GetSmbiosTableTextString(_smbiosTextStrings, _tableData.Manufacturer);
        }
        public string GetAssetTag()
        {
            if (_smbiosTextStrings == null)
            {
                StatusCode sc = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                sc.message += "Failed to retrieve AssetTag";
                throw new lanmeNiaException(sc);
            }
            return GetSmbiosTableTextString(_smbiosTextStrings, _tableData.AssetTag);
        }
        public string GetPartNumber()
        {
            if (_smbiosTextStrings == null)
            {
                StatusCode sc = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                sc.message += "Failed to retrieve PartNumber";
                throw new lanmeNiaException(sc);
            }
            return GetSmbiosTableTextString(_smbiosTextStrings, _tableData.PartNumber);
        }       
        public string GetBankLabel()
        {
            if (_smbiosTextStrings == null)
            {
                StatusCode sc = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                sc.message += "Failed to retrieve PartNumber";
                throw new lanmeNiaException(sc);
            }
            return GetSmbiosTableTextString(_smbiosTextStrings, _tableData.BankLocator);

        }

        public SMBIOS_MEMORY_DEVICE() { }
        /// <summary>
        /// The table type number that this class represents.
        /// </summary>
        public byte getTableType()
        {
            return 17;
        }
        /// <summary>
        /// Loads the table at once, so a failed read surfaces as an exception from the constructor.
        /// </summary>
        public SMBIOS_MEMORY_DEVICE(ulong physicalAddress, uint size)
        {
            Copy(physicalAddress, size);
        }
        public SMBIOS_MEMORY_DEVICE(IntPtr virtualAddress, uint size)
        {
            Copy(virtualAddress, size);
        }
        public void Copy(ulong physicalAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
                // The strings are read starting right after Header.Length bytes. That is why the
                // formatted data has to be copied first.
                _smbiosTextStrings = GetSmbiosTableTextStrings(_tableData, _tableData.Header.Length);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }
        public void Copy(IntPtr virtualAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
                _smbiosTextStrings = GetSmbiosTableTextStrings(_tableData, _tableData.Header.Length);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }
        /// <summary>
        /// Returns both strings in every case. For a value of 0, actualSizeStr is the raw extended
        /// size. For 0xFFFF, both strings are " (Unknown)".
        /// </summary>
        public static void ParseSize(ushort value, uint actualSize, out string sizeStr, out string actualSizeStr)
        {
            if (value == 0)
            {
                sizeStr = value.ToString() + " (No memory device is installed in the socket)";
                actualSizeStr = actualSize.ToString();
                return;
            }
            if (value == 0xffff)
            {
                actualSizeStr = sizeStr = " (Unknown)";
                return;
            }
            // For example, 0x2000 gives "8192 (8192 MB)", and 0x8400 gives "33792 (1024 KB)"
            // because bit 15 is set and the low 15 bits are 1024.
            sizeStr = value.ToString() + " (";
            sizeStr += Utility.GetBitField(value, 0, 15, 16);
            sizeStr += Utility.GetBitField(value, 15, 1, 16) == 0 ? " MB)" : " KB)";

            // ExtendedSize is broken into its low 31 bits only when Size is 0x7FFF. Otherwise the
            // raw number is shown.
            if (value == 0x7fff )
            {
                actualSizeStr = actualSize.ToString() + " (";
                actualSizeStr += Utility.GetBitField(actualSize, 0, 31, 32);
            }
            else
            {
                actualSizeStr = actualSize.ToString();
            }
        }
        /// <summary>
        /// The text strings are re-read here instead of using the cached array, so this also works
        /// on an instance filled another way. Any failure becomes CONVERT_TO_FAILED.
        /// </summary>
        public override string ToString()
        {
            try
            {
                string[] tableStrings = GetSmbiosTableTextStrings(_tableData, _tableData.Header.Length);

                string me = "";
                string sizeStr;
                string actualSizeStr;

                ParseSize(_tableData.Size, _tableData.ExtendedSize, out sizeStr, out actualSizeStr);

                me += string.Format("  {0,-35}: {1}\n", "Type", _tableData.Header.Type);
                me += string.Format("  {0,-35}: {1}\n", "Length", _tableData.Header.Length);
                me += string.Format("  {0,-35}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle);
                me += string.Format("  {0,-35}: 0x{1:X4}\n", "Physical Memory Array Handle", _tableData.PhysicalMemoryArrayHandle);
                me += string.Format("  {0,-35}: {1}\n", "Memory Error Information Handle", MemoryErrorInformationHandleToString(_tableData.MemoryErrorInformationHandle));
                // 0xFFFF means the width is unknown.
                me += string.Format("  {0,-35}: {1}\n", "Total Width", _tableData.TotalWidth == 0xFFFF ? "Unknown" : string.Format("0x{0:X4}", _tableData.TotalWidth));
                me += string.Format("  {0,-35}: {1}\n", "Data Width", _tableData.DataWidth == 0xFFFF ? "Unknown" : string.Format("0x{0:X4}", _tableData.DataWidth));
                me += string.Format("  {0,-35}: {1}\n", "Size", sizeStr);
                me += string.Format("  {0,-35}: {1}\n", "Form Factor", GetEnumDesc(SMBIOS_MEM_DEV_FORM_FACTOR, _tableData.FormFactor));
                me += string.Format("  {0,-35}: {1}\n", "Device Set", DeviceSetToString(_tableData.DeviceSet));
                me += string.Format("  {0,-35}: {1}\n", "Device Locator", GetSmbiosTableTextString(tableStrings, _tableData.DeviceLocator));
                me += string.Format("  {0,-35}: {1}\n", "Bank Locator", GetSmbiosTableTextString(tableStrings, _tableData.BankLocator));
                me += string.Format("  {0,-35}: {1}\n", "Memory Type", GetEnumDesc(SMBIOS_MEM_DEV_TYPE, _tableData.MemoryType));
                me += string.Format("  {0,-35}: 0x{1:X4}\n{2}", "Type Detail", _tableData.TypeDetail, TypeDetailToString(_tableData.TypeDetail));
                // A speed of 0 is shown as unknown and not as 0 MHz.
                me += string.Format("  {0,-35}: {1}\n", "Speed", _tableData.Speed.ToString() + (_tableData.Speed != 0 ? " MHz" : " (Unknown)"));
                me += string.Format("  {0,-35}: {1}\n", "Manufacturer", GetSmbiosTableTextString(tableStrings, _tableData.Manufacturer));
                me += string.Format("  {0,-35}: {1}\n", "Serial Number", GetSmbiosTableTextString(tableStrings, _tableData.SerialNumber));
                me += string.Format("  {0,-35}: {1}\n", "Asset Tag", GetSmbiosTableTextString(tableStrings, _tableData.AssetTag));
                me += string.Format("  {0,-35}: {1}\n", "Part Number", GetSmbiosTableTextString(tableStrings, _tableData.PartNumber));
                me += string.Format("  {0,-35}: 0x{1:X2}\n{2}", "Attributes", _tableData.Attributes, AttributesToString(_tableData.Attributes));
                me += string.Format("  {0,-35}: {1}\n", "Extended Size", actualSizeStr);

                return me;
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                sc.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }
        public static string MemoryErrorInformationHandleToString(ushort value)
        {
            if (value == 0xFFFE)
            {
                return "System does not provide the error information structure.";
            }
            else if (value == 0xFFFF)
            {
                return "No error was detected.";
            }
            else
            {
                return string.Format("0x{0:X4}", value);
            }
        }
        /// <summary>
        /// Same rules as the Size part of ParseSize, but 0xFFFF keeps its number in front of
        /// "(Unknown)".
        /// </summary>
        public static string SizeToString(ushort value)
        {
            if (value == 0)
            {
                return value.ToString() + " (No memory device is installed in the socket)";
            }
            else if (value == 0xffff)
            {
                return value.ToString() + " (Unknown)";
            }
            else
            {
                return value.ToString() + " (" + Utility.GetBitField(value, 0, 15, 16) +
                    (Utility.GetBitField(value, 15, 1, 16) == 0 ? " MB)" : " KB)");
            }
        }
        /// <summary>
        /// 0 means no set and 0xFF means unknown. Any other value is a set number, printed as hex.
        /// </summary>
        public static string DeviceSetToString(byte value)
        {
            string s = string.Format("0x{0:X2}", value);
            if (value == 0)
            {
                return s + " (Device is not part of a set)";
            }
            else if (value == 0xFF)
            {
                return s + " (Unknown)";
            }
            else
            {
                return s;
            }
        }
        /// <summary>
        /// There must be 16 labels, one per bit of the ushort. Bit 0 is reserved and gets a note
        /// when it is set. Bits 1-14 are printed as True/False.
        /// </summary>
        public static string TypeDetailToString(ushort value)
        {
            var bitString = new[]{
                "Reserved",
                "Other",
                "Unknown",
                "Fast-paged",
                "Static column",
                "Pseduo-static",
                "RAMBUS",
                "Synchronous",
                "CMOS",
                "EDO",
                "Window DRAM",
                "Cache DRAM",
                "Non-volatile",
                "Registered",
                "Unbuffered",
                "Reserved"};
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (Utility.GetBitField(value, 0, 1, 16) == 0)
            {
                sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bit 0", Utility.GetBitField(value, 0, 1, 16), bitString[0]);
            }
            else
            {
                sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bit 0", Utility.GetBitField(value, 0, 1, 16), bitString[0] + " (NOTE: Value not set to 0)");
            }
            // The loop ends with position equal to 15. The 1-bit read that follows therefore
            // covers bit 15.
            uint position = 1;
            for (; position <= 14; position++)
            {
                sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bit " + position, (Utility.GetBitField(value, position, 1, 16) == 1u), bitString[position]);
            }

            // One bit gives a maximum of 1, so one hex digit is enough.
            uint invalidReservedBit = checked((uint)Utility.GetBitField(value, position, 1, 16));   //must be zero
            sb.AppendFormat("   {0,-10}: {1,-6} - {2}\n", "Bit 15", string.Format("0x{0:X1}", invalidReservedBit), bitString[position] + (invalidReservedBit != 0 ? " (NOTE: Value not set to 0)" : ""));

            return sb.ToString();
        }
        /// <summary>
        /// Rank 0 means unknown. For example, 0x02 gives "Rank 2", with the reserved high nibble
        /// shown as 0x0.
        /// </summary>
        public static string AttributesToString(byte value)
        {
            byte reservedBits7_4 = checked((byte)Utility.GetBitField(value, 4, 4, 8));  //must be zero
            byte rank = checked((byte)Utility.GetBitField(value, 0, 4, 8));
            string rankStr = rank == 0 ? "Unknown rank" : "Rank " + rank;
            string attributesStr = "";

            attributesStr += string.Format("   {0,-8}: 0x{1:X1} - {2}\n", "Bits 7-4", reservedBits7_4, "Reserved");
            attributesStr += string.Format("   {0,-8}: 0x{1:X1} - {2}\n", "Bits 3-0", rank, rankStr);
            return attributesStr;
        }
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class SMBIOS_MEMORY_ERROR_INFORMATION : IBiosTable
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TableData
        {
            public SMBIOS_TABLE_HEADER            Header;                          //The formatted portion of the structure is terminated with a
                                                                                   //double-nul (0,0) - Offset 0x0000
            public byte                           ErrorType;                       //Error type enum value
            public byte                           ErrorGranularity;                //Granularity, in bytes, to which the error can be resolved :Decimal values 00 thru 02 are reserved for future assignment by this specification.
            public byte                           ErrorOperation;                  //Error operation that caused the error to occur : Enum Value
            public uint                           VendorSyndrome;                  //Vendor-specific syndrome or CRC for a specific Error Type.
            public uint                           MemoryArrayErrorAddress;         //Memory Array Error Address.
            public uint                           DeviceErrorAddress;              //Device Error Address
            public uint                           ErrorResolution;                 //Range, in bytes, within which this error can be determined.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
            byte[] padding;
        };

        /// <summary>
        /// Filled by Copy. Unlike the memory device class, no text strings are cached here.
        /// </summary>
        public TableData _tableData;

        /// <summary>
        /// This constructor leaves _tableData zeroed.
        /// </summary>
        public SMBIOS_MEMORY_ERROR_INFORMATION() { }
        public byte getTableType()
        {
            return 18;
        }
        public SMBIOS_MEMORY_ERROR_INFORMATION(ulong physicalAddress, uint size)
        {
            Copy(physicalAddress, size);
        }
        public SMBIOS_MEMORY_ERROR_INFORMATION(IntPtr virtualAddress, uint size)
        {
            Copy(virtualAddress, size);
        }        
        public void Copy(ulong physicalAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }
        public void Copy(IntPtr virtualAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }

        public override string ToString()
        {
            try
            {
                // Reads the string area that follows Header.Length bytes, even though no field
                // here is printed from it.
                string[] tableStrings = GetSmbiosTableTextStrings(this, _tableData.Header.Length);
                string me = "";

                me += string.Format("  {0,-35}: {1}\n", "Type", _tableData.Header.Type);
                me += string.Format("  {0,-35}: {1}\n", "Length", _tableData.Header.Length);
                me += string.Format("  {0,-35}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle);
                me += string.Format("  {0,-35}: {1}\n", "Error Type", GetEnumDesc(SMBIOS_MEM_ERROR_TYPE, _tableData.ErrorType));
                me += string.Format("  {0,-35}: {1}\n", "Error Granularity", GetEnumDesc(SMBIOS_MEM_ERROR_GRANULARITY, _tableData.ErrorGranularity));
                me += string.Format("  {0,-35}: {1}\n", "Error Operation", GetEnumDesc(SMBIOS_MEM_ERROR_OPERATION, _tableData.ErrorOperation));
                // A syndrome of 0 is shown as unknown.
                me += string.Format("  {0,-35}: {1}\n", "Vendor Syndrome", _tableData.VendorSyndrome == 0 ? "Unknown" : string.Format("0x{0:X8}", _tableData.VendorSyndrome));
                // 0x80000000 marks an unknown address or resolution in the three 32-bit fields
                // here. Any other value is printed as eight hex digits.
                me += string.Format("  {0,-35}: {1}\n", "Memory Array Error Address", (_tableData.MemoryArrayErrorAddress == 0x80000000) ? "Unknown" : string.Format("0x{0:X8}", _tableData.MemoryArrayErrorAddress));
                me += string.Format("  {0,-35}: {1}\n", "Device Error Address", (_tableData.DeviceErrorAddress == 0x80000000) ? "Unknown" : string.Format("0x{0:X8}", _tableData.DeviceErrorAddress));
                me += string.Format("  {0,-35}: {1}\n", "Error Resolution", (_tableData.ErrorResolution == 0X80000000) ? "Unknown" : string.Format("0x{0:X8}", _tableData.ErrorResolution));

                return me;
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                sc.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }

    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS : IBiosTable
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TableData
        {
            public SMBIOS_TABLE_HEADER                    Header;                                  //The formatted portion of the structure is terminated with a
                                                                                                   //double-nul (0,0) - Offset 0x00
            public uint                                   StartingAddress;                         //Defines the physical memory address, in kilobytes, of a range of memory mapped to the specified Physical Memory Array. Value = End Address(from the previous Memory Array Mapped Address) + 1. If the value is 80000000h, the actual address is stored in the Extended Starting Address
            public uint                                   EndingAddress;                           //Defines the physical ending address of the last kilobyte of a range of memory mapped to the specified Physical Memory Array. If the value is 80000000h, the actual address is stored in the Extended Ending Address
            public ushort                                 MemoryArrayHandle;                       //The handle, or instance number, associated with the Physical Memory Array to which this address range is mapped. Multiple address ranges can be mapped to a single array.
            public byte                                   PartitionWidth;                          	//Identifies the number of memory devices that form a single row of memory for the address partition defined by this structure.
            /// <summary>
            /// Values are in bytes and use the full 64-bit width.
            /// </summary>
            public ulong                                  ExtendedStartingAddress;                   //This field is valid when Starting Address is set to 8000000h. Defines the physical memory address, in bytes, of a range of memory mapped to the specified Physical Memory Array. Value = End Address(from the previous Memory Array Mapped Address Extended) + 1.
            public ulong                                  ExtendedEndingAddress;                     //This field is valid when Ending Address is set to 8000000h. Defines the physical ending address of the last byte of a range of memory mapped to the specified Physical

            //Memory Array.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)]
            byte[] padding;
        };

        /// <summary>
        /// Filled by Copy. This type holds no text strings.
        /// </summary>
        public TableData _tableData;

        public SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS() { }
        public byte getTableType()
        {
            return 19;
        }
        public SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS(ulong physicalAddress, uint size)
        {
            Copy(physicalAddress, size);
        }
        public SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS(IntPtr virtualAddress, uint size)
        {
            Copy(virtualAddress, size);
        }
        public void Copy(ulong physicalAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }
        public void Copy(IntPtr virtualAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }

        public override string ToString()
        {
            try
            {
                // Like the other types, this reads the string area after Header.Length bytes. The
                // result is not printed.
                string[] tableStrings = GetSmbiosTableTextStrings(this, _tableData.Header.Length);
                string me = "";

                me += string.Format("  {0,-20}: {1}\n", "Type", _tableData.Header.Type);
                me += string.Format("  {0,-20}: {1}\n", "Length", _tableData.Header.Length);
                me += string.Format("  {0,-20}: 0x{1:X4}\n", "Handle", _tableData.Header.Handle);
                // The raw values are always printed as hex, even when they hold the 0x80000000
                // marker.
                me += string.Format("  {0,-20}: 0x{1:X8}\n", "Starting Address", _tableData.StartingAddress);
                me += string.Format("  {0,-20}: 0x{1:X8}\n", "Ending Address", _tableData.EndingAddress);
                me += string.Format("  {0,-20}: 0x{1:X4}\n", "Memory Array Handle", _tableData.MemoryArrayHandle);
                me += string.Format("  {0,-20}: {1}\n", "Partition Width", _tableData.PartitionWidth);
                me += string.Format("  {0,-20}: 0x{1:X4}\n", "Memory Array Handle", _tableData.MemoryArrayHandle);
                me += string.Format("  {0,-20}: {1}\n", "Partition Width", _tableData.PartitionWidth);
                // X8 sets a minimum width only, so 64-bit values longer than eight digits are
                // printed in full.
                me += string.Format("  {0,-20}: 0x{1:X8}\n", "Extended Starting Address", _tableData.ExtendedStartingAddress);
                me += string.Format("  {0,-20}: 0x{1:X8}\n", "Extended Ending Address", _tableData.ExtendedEndingAddress);

                return me;
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.CONVERT_TO_FAILED;
                sc.message = string.Format("Failed to convert {0} structure to string due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }

    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public partial class SMBIOS_PORTABLE_BATTERY : IBiosTable
    {
        /// <summary>
        /// The TableData for this type is declared in another part of this partial class.
        /// </summary>
        public TableData _tableData;

        public SMBIOS_PORTABLE_BATTERY() { }
        public byte getTableType()
        {
            return 22;
        }
        public SMBIOS_PORTABLE_BATTERY(ulong physicalAddress, uint size)
        {
            Copy(physicalAddress, size);
        }
        public SMBIOS_PORTABLE_BATTERY(IntPtr virtualAddress, uint size)
        {
            Copy(virtualAddress, size);
        }
        /// <summary>
        /// Failures while reading raw memory are wrapped the same way as in the other table types,
        /// with the address kind named in the message.
        /// </summary>
        public void Copy(ulong physicalAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(physicalAddress, _tableData.GetType(), size);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from physical address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }
        public void Copy(IntPtr virtualAddress, uint size)
        {
            try
            {
                //Copy TableData structure
                _tableData = (TableData)Utility.Copy(virtualAddress, _tableData.GetType(), size);
            }
            catch (Exception e)
            {
                StatusCode sc = lanmeNiaStatusCodes.LOAD_SMBIOS_TABLE_CONTENT_FAILED;
                sc.message += string.Format(" Failure to load content from virtual address to {0} structure is due to the following:\n" + e.ToString(), GetType().Name);
                throw new lanmeNiaException(sc);
            }
        }
    };
}
}
