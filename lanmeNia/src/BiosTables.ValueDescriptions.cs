using System;

using log4net;

namespace lanmeNia
{
    /// <summary>
    /// Definitions and functions for parsing several BIOS tables in WS-Man
    /// </summary>
    public static partial class BiosTables
    {
        /// <summary>
        /// ASF_INFO (ASF 1.0 Info Record) table
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] AsfInfoRecordTypesDesc = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x00, "ASF Information (ASF_INFO)"),
            new ENUM_VALUE_DESC(0x01, "ASF Alert (ASF_ALRT)"),
            new ENUM_VALUE_DESC(0x02, "ASF Remote Control (ASF_RCTL)"),
            new ENUM_VALUE_DESC(0x03, "ASF Remote Control Capabilities (ASF_RMCP)"),
            new ENUM_VALUE_DESC(0x04, "ASF Address (ASF_ADDR)"),
        };


        // SMBIOS tables
        /// <summary>
        /// Table definitions from the System Management BIOS (SMBIOS) Reference Specification 2.7.1 (DSP0134)
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SmbiosTableTypesDesc = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0, "BIOS Information"),
            new ENUM_VALUE_DESC(1, "System Information"),
            new ENUM_VALUE_DESC(2, "Base Board (or Module) Information"),
            new ENUM_VALUE_DESC(3, "System Enclosure or Chassis"),
            new ENUM_VALUE_DESC(4, "Processor Information"),
            new ENUM_VALUE_DESC(17, "Memory Device"),
            new ENUM_VALUE_DESC(18, "Memory Error Information"),
            new ENUM_VALUE_DESC(19, "Memory Array Mapped Address"),
            new ENUM_VALUE_DESC(22, "Portable Battery"),
            new ENUM_VALUE_DESC(27, "Cooling Device"),
            new ENUM_VALUE_DESC(39, "System Power Supply"),

            new ENUM_VALUE_DESC(129, "Intel ASF"),
            new ENUM_VALUE_DESC(130, "Intel(R) AMT Specific"),
            new ENUM_VALUE_DESC(131, "Intel(R) Management Engine Platform"),
        };


        // System
        /// <summary>
        /// System Information (Type 1) - Wake-Up Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_WAKE_UP_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x00, "Reserved"),
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "APM Timer"),
            new ENUM_VALUE_DESC(0x04, "Modern Ring"),
            new ENUM_VALUE_DESC(0x05, "LAN Remote"),
            new ENUM_VALUE_DESC(0x06, "Power Switch"),
            new ENUM_VALUE_DESC(0x07, "PCI PME#"),
            new ENUM_VALUE_DESC(0x08, "AC Power Restored"),
        };

        
        // Base Board
        /// <summary>
        /// Base Board (or Module) Information (Type 2) - Board Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_BOARD_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Unknown"),
            new ENUM_VALUE_DESC(0x02, "Other"),
            new ENUM_VALUE_DESC(0x03, "Server Blade"),
            new ENUM_VALUE_DESC(0x04, "Connectivity Switch"),
            new ENUM_VALUE_DESC(0x05, "System Management Module"),
            new ENUM_VALUE_DESC(0x06, "Processor Module"),
            new ENUM_VALUE_DESC(0x07, "I/O Module"),
            new ENUM_VALUE_DESC(0x08, "Memory Module"),
            new ENUM_VALUE_DESC(0x09, "Daughter board"),
            new ENUM_VALUE_DESC(0x0A, "Motherboard (includes processor, memory, and I/O)"),
            new ENUM_VALUE_DESC(0x0B, "Processor/Memory Module"),
            new ENUM_VALUE_DESC(0x0C, "Processor/IO Module"),
            new ENUM_VALUE_DESC(0x0D, "Interconnect Board"),
        };


        // Enclosure or Chassis
        /// <summary>
        /// System Enclosure or Chassis (Type 3) - Enclosure Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_SYSTEM_ENCLOSURE_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Desktop"),
            new ENUM_VALUE_DESC(0x04, "Low Profile Desktop"),
            new ENUM_VALUE_DESC(0x05, "Pizza Box"),
            new ENUM_VALUE_DESC(0x06, "MiniTower"),
            new ENUM_VALUE_DESC(0x07, "Tower"),
            new ENUM_VALUE_DESC(0x08, "Portable"),
            new ENUM_VALUE_DESC(0x09, "Lap Top"),
            new ENUM_VALUE_DESC(0x0A, "Notebook"),
            new ENUM_VALUE_DESC(0x0B, "Hand Held"),
            new ENUM_VALUE_DESC(0x0C, "Docking Station"),
            new ENUM_VALUE_DESC(0x0D, "All in One"),
            new ENUM_VALUE_DESC(0x0E, "Sub Notebook"),
            new ENUM_VALUE_DESC(0x0F, "Space-saving"),
            new ENUM_VALUE_DESC(0x10, "Lunch Box"),
            new ENUM_VALUE_DESC(0x11, "Main Server Chassis"),
            new ENUM_VALUE_DESC(0x12, "Expansion Chassis"),
            new ENUM_VALUE_DESC(0x13, "SubChassis"),
            new ENUM_VALUE_DESC(0x14, "Bus Expansion Chassis"),
            new ENUM_VALUE_DESC(0x15, "Peripheral Chassis"),
            new ENUM_VALUE_DESC(0x16, "RAID Chassis"),
            new ENUM_VALUE_DESC(0x17, "Rack Mount Chassis"),
            new ENUM_VALUE_DESC(0x18, "Sealed-case PC"),
            new ENUM_VALUE_DESC(0x19, "Multi-system chassis"),
            new ENUM_VALUE_DESC(0x1A, "CompactPCI"),
            new ENUM_VALUE_DESC(0x1B, "AdvancedTCA"),
            new ENUM_VALUE_DESC(0x1C, "Blade"),
            new ENUM_VALUE_DESC(0x1D, "Blade Enclosure"),
        };


        /// <summary>
        /// System Enclosure or Chassis (Type 3) - {Boot-up | Power Supply | Thermal | Security} State
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_SYSTEM_ENCLOSURE_STATE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Safe"),
            new ENUM_VALUE_DESC(0x04, "Warning"),
            new ENUM_VALUE_DESC(0x05, "Critical"),
            new ENUM_VALUE_DESC(0x06, "Non-recoverable"),
        };


        /// <summary>
        /// System Enclosure or Chassis (Type 3) - Security Status
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_SYSTEM_ENCLOSURE_SECURITY_STATUS = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "None"),
            new ENUM_VALUE_DESC(0x04, "External interface locked out"),
            new ENUM_VALUE_DESC(0x05, "External interface enabled"),
        };


        // Processor
        /// <summary>
        /// Processor Information (Type 4) - Processor Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_PROCESSOR_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Central Processor"),
            new ENUM_VALUE_DESC(0x04, "Math Processor"),
            new ENUM_VALUE_DESC(0x05, "DSP Processor"),
            new ENUM_VALUE_DESC(0x06, "Video Processor"),
        };


        /// <summary>
        /// Processor Information (Type 4) - Status flags
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_PROCESSOR_STATUS = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x00, "Unknown"),
            new ENUM_VALUE_DESC(0x01, "CPU Enabled"),
            new ENUM_VALUE_DESC(0x02, "CPU Disabled by User via BIOS Setup"),
            new ENUM_VALUE_DESC(0x03, "CPU Disabled by BIOS (POST Error)"),
            new ENUM_VALUE_DESC(0x04, "CPU is idle, waiting to be enabled"),
            new ENUM_VALUE_DESC(0x05, "Reserved"),
            new ENUM_VALUE_DESC(0x06, "Reserved"),
            new ENUM_VALUE_DESC(0x07, "Other"),
        };


        /// <summary>
        /// Processor Information (type 4) - Processor Family
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_PROCESSOR_FAMILY = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "8086"),
            new ENUM_VALUE_DESC(0x04, "80286"),
            new ENUM_VALUE_DESC(0x05, "Intel386(TM) processor"),
            new ENUM_VALUE_DESC(0x06, "Intel486(TM) processor"),
            new ENUM_VALUE_DESC(0x07, "8087"),
            new ENUM_VALUE_DESC(0x08, "80287"),
            new ENUM_VALUE_DESC(0x09, "80387"),
            new ENUM_VALUE_DESC(0x0A, "80487"),
            new ENUM_VALUE_DESC(0x0B, "Pentium(R) processor Family"),
            new ENUM_VALUE_DESC(0x0C, "Pentium(R) Pro processor"),
            new ENUM_VALUE_DESC(0x0D, "Pentium(R) II processor"),
            new ENUM_VALUE_DESC(0x0E, "Pentium(R) processor with MMX(TM) technology"),
            new ENUM_VALUE_DESC(0x0F, "Celeron(TM) processor"),
            new ENUM_VALUE_DESC(0x10, "Pentium(R) II Xeon(TM) processor"),
            new ENUM_VALUE_DESC(0x11, "Pentium(R) III processor"),
            new ENUM_VALUE_DESC(0x12, "M1 Family"),
            new ENUM_VALUE_DESC(0x13, "M2 Family"),
            new ENUM_VALUE_DESC(0x14, "Available for assignment"),
            new ENUM_VALUE_DESC(0x15, "Available for assignment"),
            new ENUM_VALUE_DESC(0x16, "Available for assignment"),
            new ENUM_VALUE_DESC(0x17, "Available for assignment"),
            new ENUM_VALUE_DESC(0x18, "AMD Duron(TM) Processor Family"),
            new ENUM_VALUE_DESC(0x19, "K5 Family"),
            new ENUM_VALUE_DESC(0x1A, "K6 Family"),
            new ENUM_VALUE_DESC(0x1B, "K6-2"),
            new ENUM_VALUE_DESC(0x1C, "K6-3"),
            new ENUM_VALUE_DESC(0x1D, "AMD Anthlon(TM) Processor Family"),
            new ENUM_VALUE_DESC(0x1E, "AMD29000 Family"),
            new ENUM_VALUE_DESC(0x1F, "K6-2+"),
            new ENUM_VALUE_DESC(0x20, "Power PC Family"),
            new ENUM_VALUE_DESC(0x21, "Power PC 601"),
            new ENUM_VALUE_DESC(0x22, "Power PC 603"),
            new ENUM_VALUE_DESC(0x23, "Power PC 603+"),
            new ENUM_VALUE_DESC(0x24, "Power PC 604"),
            new ENUM_VALUE_DESC(0x25, "Power PC 620"),
            new ENUM_VALUE_DESC(0x26, "Power PC x704"),
            new ENUM_VALUE_DESC(0x27, "Power PC 750"),
            new ENUM_VALUE_DESC(0x28, "Available for assignment"),
            new ENUM_VALUE_DESC(0x29, "Available for assignment"),
            new ENUM_VALUE_DESC(0x2A, "Available for assignment"),
            new ENUM_VALUE_DESC(0x2B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x2C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x2D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x2E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x2F, "Available for assignment"),
            new ENUM_VALUE_DESC(0x30, "Alpha Family3"),
            new ENUM_VALUE_DESC(0x31, "Alpha 21064"),
            new ENUM_VALUE_DESC(0x32, "Alpha 21066"),
            new ENUM_VALUE_DESC(0x33, "Alpha 21164"),
            new ENUM_VALUE_DESC(0x34, "Alpha 21164PC"),
            new ENUM_VALUE_DESC(0x35, "Alpha 21164a"),
            new ENUM_VALUE_DESC(0x36, "Alpha 21264"),
            new ENUM_VALUE_DESC(0x37, "Alpha 21364"),
            new ENUM_VALUE_DESC(0x38, "Available for assignment"),
            new ENUM_VALUE_DESC(0x39, "Available for assignment"),
            new ENUM_VALUE_DESC(0x3A, "Available for assignment"),
            new ENUM_VALUE_DESC(0x3B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x3C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x3D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x3E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x3F, "Available for assignment"),
            new ENUM_VALUE_DESC(0x40, "MIPS Family"),
            new ENUM_VALUE_DESC(0x41, "MIPS R4000"),
            new ENUM_VALUE_DESC(0x42, "MIPS R4200"),
            new ENUM_VALUE_DESC(0x43, "MIPS R4400"),
            new ENUM_VALUE_DESC(0x44, "MIPS R4600"),
            new ENUM_VALUE_DESC(0x45, "MIPS R10000"),
            new ENUM_VALUE_DESC(0x46, "Available for assignment"),
            new ENUM_VALUE_DESC(0x47, "Available for assignment"),
            new ENUM_VALUE_DESC(0x48, "Available for assignment"),
            new ENUM_VALUE_DESC(0x49, "Available for assignment"),
            new ENUM_VALUE_DESC(0x4A, "Available for assignment"),
            new ENUM_VALUE_DESC(0x4B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x4C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x4D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x4E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x4F, "Available for assignment"),
            new ENUM_VALUE_DESC(0x50, "SPARC Family"),
            new ENUM_VALUE_DESC(0x51, "SuperSPARC"),
            new ENUM_VALUE_DESC(0x52, "microSPARC II"),
            new ENUM_VALUE_DESC(0x53, "microSPARC IIep"),
            new ENUM_VALUE_DESC(0x54, "UltraSPARC"),
            new ENUM_VALUE_DESC(0x55, "UltraSPARC II"),
            new ENUM_VALUE_DESC(0x56, "UltraSPARC IIi"),
            new ENUM_VALUE_DESC(0x57, "UltraSPARC III"),
            new ENUM_VALUE_DESC(0x58, "UltraSPARC IIIi"),
            new ENUM_VALUE_DESC(0x59, "Available for assignment"),
            new ENUM_VALUE_DESC(0x5A, "Available for assignment"),
            new ENUM_VALUE_DESC(0x5B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x5C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x5D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x5E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x5F, "Available for assignment"),
            new ENUM_VALUE_DESC(0x60, "68040 Family"),
            new ENUM_VALUE_DESC(0x61, "68xxx"),
            new ENUM_VALUE_DESC(0x62, "68000"),
            new ENUM_VALUE_DESC(0x63, "68010"),
            new ENUM_VALUE_DESC(0x64, "68020"),
            new ENUM_VALUE_DESC(0x65, "68030"),
            new ENUM_VALUE_DESC(0x66, "Available for assignment"),
            new ENUM_VALUE_DESC(0x67, "Available for assignment"),
            new ENUM_VALUE_DESC(0x68, "Available for assignment"),
            new ENUM_VALUE_DESC(0x69, "Available for assignment"),
            new ENUM_VALUE_DESC(0x6A, "Available for assignment"),
            new ENUM_VALUE_DESC(0x6B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x6C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x6D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x6E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x6F, "Available for assignment"),
            new ENUM_VALUE_DESC(0x70, "Hobbit Family"),
            new ENUM_VALUE_DESC(0x71, "Available for assignment"),
            new ENUM_VALUE_DESC(0x72, "Available for assignment"),
            new ENUM_VALUE_DESC(0x73, "Available for assignment"),
            new ENUM_VALUE_DESC(0x74, "Available for assignment"),
            new ENUM_VALUE_DESC(0x75, "Available for assignment"),
            new ENUM_VALUE_DESC(0x76, "Available for assignment"),
            new ENUM_VALUE_DESC(0x77, "Available for assignment"),
            new ENUM_VALUE_DESC(0x78, "Crusoe(TM) TM5000 Family"),
            new ENUM_VALUE_DESC(0x79, "Crusoe(TM) TM3000 Family"),
            new ENUM_VALUE_DESC(0x7A, "Efficeon(TM) TM8000 Family"),
            new ENUM_VALUE_DESC(0x7B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x7C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x7D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x7E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x7F, "Available for assignment"),
            new ENUM_VALUE_DESC(0x80, "Weitek"),
            new ENUM_VALUE_DESC(0x81, "Available for assignment"),
            new ENUM_VALUE_DESC(0x82, "Itanium(TM) processor"),
            new ENUM_VALUE_DESC(0x83, "AMD Athlon(TM) 64 Processor Family"),
            new ENUM_VALUE_DESC(0x84, "AMD Opteron(TM) Processor Family"),
            new ENUM_VALUE_DESC(0x85, "AMD Sempron(TM) Processor Family"),
            new ENUM_VALUE_DESC(0x86, "AMD Turion(TM) 64 Mobile Technology"),
            new ENUM_VALUE_DESC(0x87, "Dual-Core AMD Opteron(TM) Processor Family"),
            new ENUM_VALUE_DESC(0x88, "AMD Athlon(TM) X2 Dual-Cofre Processor Family"),
            new ENUM_VALUE_DESC(0x89, "AMD Turion(TM) X2 Mobile Technology"),
            new ENUM_VALUE_DESC(0x8A, "Available for assignment"),
            new ENUM_VALUE_DESC(0x8B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x8C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x8D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x8E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x8F, "Available for assignment"),
            new ENUM_VALUE_DESC(0x90, "PA-RISC Family"),
            new ENUM_VALUE_DESC(0x91, "PA-RISC 8500"),
            new ENUM_VALUE_DESC(0x92, "PA-RISC 8000"),
            new ENUM_VALUE_DESC(0x93, "PA-RISC 7300LC"),
            new ENUM_VALUE_DESC(0x94, "PA-RISC 7200"),
            new ENUM_VALUE_DESC(0x95, "PA-RISC 7100LC"),
            new ENUM_VALUE_DESC(0x96, "PA-RISC 7100"),
            new ENUM_VALUE_DESC(0x97, "Available for assignment"),
            new ENUM_VALUE_DESC(0x98, "Available for assignment"),
            new ENUM_VALUE_DESC(0x99, "Available for assignment"),
            new ENUM_VALUE_DESC(0x9A, "Available for assignment"),
            new ENUM_VALUE_DESC(0x9B, "Available for assignment"),
            new ENUM_VALUE_DESC(0x9C, "Available for assignment"),
            new ENUM_VALUE_DESC(0x9D, "Available for assignment"),
            new ENUM_VALUE_DESC(0x9E, "Available for assignment"),
            new ENUM_VALUE_DESC(0x9F, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA0, "V30 Family"),
            new ENUM_VALUE_DESC(0xA1, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA2, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA3, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA4, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA5, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA6, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA7, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA8, "Available for assignment"),
            new ENUM_VALUE_DESC(0xA9, "Available for assignment"),
            new ENUM_VALUE_DESC(0xAA, "Available for assignment"),
            new ENUM_VALUE_DESC(0xAB, "Available for assignment"),
            new ENUM_VALUE_DESC(0xAC, "Available for assignment"),
            new ENUM_VALUE_DESC(0xAD, "Available for assignment"),
            new ENUM_VALUE_DESC(0xAE, "Available for assignment"),
            new ENUM_VALUE_DESC(0xAF, "Available for assignment"),
            new ENUM_VALUE_DESC(0xB0, "Pentium(R) III Xeon(TM) processor"),
            new ENUM_VALUE_DESC(0xB1, "Pentium(R) III Processor with Intel(R) SpeedStep(TM) Technology"),
            new ENUM_VALUE_DESC(0xB2, "Pentium(R) 4 Processor"),
            new ENUM_VALUE_DESC(0xB3, "Intel(R) Xeon(TM)"),
            new ENUM_VALUE_DESC(0xB4, "AS400 Family"),
            new ENUM_VALUE_DESC(0xB5, "Intel(R) Xeon(TM) processor MP"),
            new ENUM_VALUE_DESC(0xB6, "AMD Athlon(TM) XP Processor Family"),
            new ENUM_VALUE_DESC(0xB7, "AMD Athlon(TM) XP Processor Family"),
            new ENUM_VALUE_DESC(0xB8, "Intel(R) Itanium(R) processor"),
            new ENUM_VALUE_DESC(0xB9, "Intel(R) Pentium(R) M processor"),
            new ENUM_VALUE_DESC(0xBA, "Intel(R) Celeron(R) D processor"),
            new ENUM_VALUE_DESC(0xBB, "Intel(R) Pentium(R) D processor"),
            new ENUM_VALUE_DESC(0xBC, "Intel(R) Pentium(R) Processor Extreme Edition"),
            new ENUM_VALUE_DESC(0xBD, "Intel(R) Core(TM) Solo Processor"),
            new ENUM_VALUE_DESC(0xBE, "Reserved"),
            new ENUM_VALUE_DESC(0xBF, "Intel(R) Core(TM) Duo Processor"),
            new ENUM_VALUE_DESC(0xC0, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC1, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC2, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC3, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC4, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC5, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC6, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC7, "Available for assignment"),
            new ENUM_VALUE_DESC(0xC8, "IBM390 Family"),
            new ENUM_VALUE_DESC(0xC9, "G4"),
            new ENUM_VALUE_DESC(0xCA, "G5"),
            new ENUM_VALUE_DESC(0xCB, "ESA/390 G6"),
            new ENUM_VALUE_DESC(0xCC, "z/Architectur base"),
            new ENUM_VALUE_DESC(0xCD, "Available for assignment"),
            new ENUM_VALUE_DESC(0xCE, "Available for assignment"),
            new ENUM_VALUE_DESC(0xCF, "Available for assignment"),
            new ENUM_VALUE_DESC(0xD0, "Available for assignment"),
            new ENUM_VALUE_DESC(0xD1, "Available for assignment"),
            new ENUM_VALUE_DESC(0xD2, "VIA C7(TM)-M Processor Family"),
            new ENUM_VALUE_DESC(0xD3, "VIA C7(TM)-D Processor Family"),
            new ENUM_VALUE_DESC(0xD4, "VIA C7(TM) Processor Family"),
            new ENUM_VALUE_DESC(0xD5, "VIA Eden(TM) Processor Family"),
            new ENUM_VALUE_DESC(0xD6, "Available for assignment"),
            new ENUM_VALUE_DESC(0xD7, "Available for assignment"),
            new ENUM_VALUE_DESC(0xD8, "Available for assignment"),
            new ENUM_VALUE_DESC(0xD9, "Available for assignment"),
            new ENUM_VALUE_DESC(0xDA, "Available for assignment"),
            new ENUM_VALUE_DESC(0xDB, "Available for assignment"),
            new ENUM_VALUE_DESC(0xDC, "Available for assignment"),
            new ENUM_VALUE_DESC(0xDD, "Available for assignment"),
            new ENUM_VALUE_DESC(0xDE, "Available for assignment"),
            new ENUM_VALUE_DESC(0xDF, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF0, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF1, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF2, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF3, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF4, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF5, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF6, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF7, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF8, "Available for assignment"),
            new ENUM_VALUE_DESC(0xF9, "Available for assignment"),
            new ENUM_VALUE_DESC(0xFA, "i860"),
            new ENUM_VALUE_DESC(0xFB, "i960"),
            new ENUM_VALUE_DESC(0xFC, "Available for assignment"),
            new ENUM_VALUE_DESC(0xFD, "Available for assignment"),
            new ENUM_VALUE_DESC(0xFE, "Indicator to botain the processor family from the Processor Family 2 field"),
            new ENUM_VALUE_DESC(0xFF, "Reserved"),
        };


        /// <summary>
        /// Processor Information (Type 4) - Processor Upgrade type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_PROCESSOR_UPGRADE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Daughter Board"),
            new ENUM_VALUE_DESC(0x04, "ZIF Socket"),
            new ENUM_VALUE_DESC(0x05, "Replaceable Piggy Back"),
            new ENUM_VALUE_DESC(0x06, "None"),
            new ENUM_VALUE_DESC(0x07, "LIF Socket"),
            new ENUM_VALUE_DESC(0x08, "Slot 1"),
            new ENUM_VALUE_DESC(0x09, "Slot 2"),
            new ENUM_VALUE_DESC(0x0A, "370-pin socket"),
            new ENUM_VALUE_DESC(0x0B, "Slot A"),
            new ENUM_VALUE_DESC(0x0C, "Slot M"),
            new ENUM_VALUE_DESC(0x0D, "Socket 423"),
            new ENUM_VALUE_DESC(0x0E, "Socket A (Socket 462)"),
            new ENUM_VALUE_DESC(0x0F, "Socket 478"),
            new ENUM_VALUE_DESC(0x10, "Socket 754"),
            new ENUM_VALUE_DESC(0x11, "Socket 940"),
            new ENUM_VALUE_DESC(0x12, "Socket 939"),
            new ENUM_VALUE_DESC(0x13, "Socket mPGA604"),
            new ENUM_VALUE_DESC(0x14, "Socket LGA771"),
            new ENUM_VALUE_DESC(0x15, "Socket LGA775"),
            new ENUM_VALUE_DESC(0x16, "Socket S1"),
            new ENUM_VALUE_DESC(0x17, "Socket AM2"),
            new ENUM_VALUE_DESC(0x18, "Socket F (1207)"),
            new ENUM_VALUE_DESC(0x19, "Socket LGA1366"),
            new ENUM_VALUE_DESC(0x1A, "Socket G34"),
            new ENUM_VALUE_DESC(0x1B, "Socket AM3"),
            new ENUM_VALUE_DESC(0x1C, "Socket C32"),
            new ENUM_VALUE_DESC(0x1D, "Socket LGA1156"),
            new ENUM_VALUE_DESC(0x1E, "Socket LGA1567"),
            new ENUM_VALUE_DESC(0x1F, "Socket PGA988A"),
            new ENUM_VALUE_DESC(0x20, "Socket BGA1288"),
            new ENUM_VALUE_DESC(0x21, "Socket rPGA988B"),
            new ENUM_VALUE_DESC(0x22, "Socket BGA1023"),
            new ENUM_VALUE_DESC(0x23, "Socket BGA1224"),
            new ENUM_VALUE_DESC(0x24, "Socket LGA1155"),
            new ENUM_VALUE_DESC(0x25, "Socket LGA1356"),
            new ENUM_VALUE_DESC(0x26, "Socket LGA2011"),
            new ENUM_VALUE_DESC(0x27, "Socket FS1"),
            new ENUM_VALUE_DESC(0x28, "Socket FS2"),
            new ENUM_VALUE_DESC(0x29, "Socket FM1"),
            new ENUM_VALUE_DESC(0x2A, "Socket FM2"),
            new ENUM_VALUE_DESC(0x2B, "Socket LGA2011-3"),
            new ENUM_VALUE_DESC(0x2C, "Socket LGA1356-3"),
            new ENUM_VALUE_DESC(0x2D, "Socket LGA1150"),
            new ENUM_VALUE_DESC(0x2E, "Socket BGA1168"),
            new ENUM_VALUE_DESC(0x2F, "Socket BGA1234"),
            new ENUM_VALUE_DESC(0x30, "Socket BGA1364"),
            new ENUM_VALUE_DESC(0x31, "Socket AM4"),
            new ENUM_VALUE_DESC(0x32, "Socket LGA1151"),
            new ENUM_VALUE_DESC(0x33, "Socket BGA1356"),
            new ENUM_VALUE_DESC(0x34, "Socket BGA1440"),
            new ENUM_VALUE_DESC(0x35, "Socket BGA1515"),
            new ENUM_VALUE_DESC(0x36, "Socket LGA3647-1"),
            new ENUM_VALUE_DESC(0x37, "Socket SP3"),
            new ENUM_VALUE_DESC(0x38, "Socket SP3r2"),
            new ENUM_VALUE_DESC(0x39, "Socket LGA2066"),
            new ENUM_VALUE_DESC(0x3A, "Socket BGA1392"),
            new ENUM_VALUE_DESC(0x3B, "Socket BGA1510"),
            new ENUM_VALUE_DESC(0x3C, "Socket BGA1528"),
        };


        // Memory

        /// <summary>
        /// Memory Device (Type 17) - Form Factor
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_MEM_DEV_FORM_FACTOR = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "SIMM"),
            new ENUM_VALUE_DESC(0x04, "SIP"),
            new ENUM_VALUE_DESC(0x05, "Chip"),
            new ENUM_VALUE_DESC(0x06, "DIP"),
            new ENUM_VALUE_DESC(0x07, "ZIP"),
            new ENUM_VALUE_DESC(0x08, "Proprietary Card"),
            new ENUM_VALUE_DESC(0x09, "DIMM"),
            new ENUM_VALUE_DESC(0x0A, "TSOP"),
            new ENUM_VALUE_DESC(0x0B, "Row of chips"),
            new ENUM_VALUE_DESC(0x0C, "RIMM"),
            new ENUM_VALUE_DESC(0x0D, "SODIMM"),
            new ENUM_VALUE_DESC(0x0E, "SRIMM"),
            new ENUM_VALUE_DESC(0x0F, "FB-DIMM"),
        };


        /// <summary>
        /// Memory Device (Type 17) - Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_MEM_DEV_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "DRAM"),
            new ENUM_VALUE_DESC(0x04, "EDRAM"),
            new ENUM_VALUE_DESC(0x05, "VRAM"),
            new ENUM_VALUE_DESC(0x06, "SRAM"),
            new ENUM_VALUE_DESC(0x07, "RAM"),
            new ENUM_VALUE_DESC(0x08, "ROM"),
            new ENUM_VALUE_DESC(0x09, "FLASH"),
            new ENUM_VALUE_DESC(0x0A, "EEPROM"),
            new ENUM_VALUE_DESC(0x0B, "FEPROM"),
            new ENUM_VALUE_DESC(0x0C, "EPROM"),
            new ENUM_VALUE_DESC(0x0D, "CDRAM"),
            new ENUM_VALUE_DESC(0x0E, "3DRAM"),
            new ENUM_VALUE_DESC(0x0F, "SDRAM"),
            new ENUM_VALUE_DESC(0x10, "SGRAM"),
            new ENUM_VALUE_DESC(0x11, "RDRAM"),
            new ENUM_VALUE_DESC(0x12, "DDR"),
            new ENUM_VALUE_DESC(0x13, "DDR2"),
            new ENUM_VALUE_DESC(0x14, "DDR2 FB-DIMM"),
            new ENUM_VALUE_DESC(0x15, "Reserved"),
            new ENUM_VALUE_DESC(0x16, "Reserved"),
            new ENUM_VALUE_DESC(0x17, "Reserved"),
            new ENUM_VALUE_DESC(0x18, "DDR3"),
            new ENUM_VALUE_DESC(0x19, "FBD2"),
        };





        /// <summary>
        /// Memory Error Information (Type 18) - Error Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_MEM_ERROR_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "OK"),
            new ENUM_VALUE_DESC(0x04, "Bad read"),
            new ENUM_VALUE_DESC(0x05, "Parity error"),
            new ENUM_VALUE_DESC(0x06, "Single-bit error"),
            new ENUM_VALUE_DESC(0x07, "Double-bit error"),
            new ENUM_VALUE_DESC(0x08, "Multi-bit error"),
            new ENUM_VALUE_DESC(0x09, "Nibble error"),
            new ENUM_VALUE_DESC(0x0A, "Checksum error"),
            new ENUM_VALUE_DESC(0x0B, "CRC error"),
            new ENUM_VALUE_DESC(0x0C, "Corrected single-bit error"),
            new ENUM_VALUE_DESC(0x0D, "Corrected error"),
            new ENUM_VALUE_DESC(0x0E, "Uncorrectable error"),
        };


        /// <summary>
        /// Memory Error Information (Type 18) - Error Granularity
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_MEM_ERROR_GRANULARITY = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Device level"),
            new ENUM_VALUE_DESC(0x04, "Memory partition level"),
        };


        /// <summary>
        /// Memory Error Information (Type 18) - Error Operation
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_MEM_ERROR_OPERATION = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Read"),
            new ENUM_VALUE_DESC(0x04, "Write"),
            new ENUM_VALUE_DESC(0x05, "Partial write"),
        };


        // Portable Battery
        /// <summary>
        /// Portable Battery (Type 22) - Device Chemistry
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_PORTABLE_BATTERY_DEVICE_CHEMISTRY = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Lead Acid"),
            new ENUM_VALUE_DESC(0x04, "Nickel Cadmium"),
            new ENUM_VALUE_DESC(0x05, "Nickel metal hydride"),
            new ENUM_VALUE_DESC(0x06, "Lithium-ion"),
            new ENUM_VALUE_DESC(0x07, "Zinc air"),
            new ENUM_VALUE_DESC(0x08, "Lithium Polymer"),
        };


        // Cooling
        /// <summary>
        /// Cooling Device (Type 27) - Device Status
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_COOLING_DEVICE_STATUS = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "OK"),
            new ENUM_VALUE_DESC(0x04, "Non-critical"),
            new ENUM_VALUE_DESC(0x05, "Critical"),
            new ENUM_VALUE_DESC(0x06, "Non-recoverable"),
        };


        /// <summary>
        /// Cooling Device (Type 27) - Device Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_COOLING_DEVICE_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Fan"),
            new ENUM_VALUE_DESC(0x04, "Centrifugal Blower"),
            new ENUM_VALUE_DESC(0x05, "Chip Fan"),
            new ENUM_VALUE_DESC(0x06, "Cabinet Fan"),
            new ENUM_VALUE_DESC(0x07, "Power Supply Fan"),
            new ENUM_VALUE_DESC(0x08, "Heat Pipe"),
            new ENUM_VALUE_DESC(0x09, "Integrated Refrigeration"),
            new ENUM_VALUE_DESC(0x10, "Active Cooling"), // For DMTF
            new ENUM_VALUE_DESC(0x11, "Passive Cooling"), // For DMTF
        };


        // Power supply
        /// <summary>
        /// System Power Supply (Type 39) - DMTF Power Supply Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_POWER_SUPPLY_DMTF_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Linear"),
            new ENUM_VALUE_DESC(0x04, "Switching"),
            new ENUM_VALUE_DESC(0x05, "Battery"),
            new ENUM_VALUE_DESC(0x06, "UPS"),
            new ENUM_VALUE_DESC(0x07, "Converter"),
            new ENUM_VALUE_DESC(0x08, "Regulator"),
            new ENUM_VALUE_DESC(0x09, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0A, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0B, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0C, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0D, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0E, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0F, "Reserved for future assignment"),
        };


        /// <summary>
        /// System Power Supply (Type 39) - Status
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_POWER_SUPPLY_STATUS = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "OK"), // For DMTF
            new ENUM_VALUE_DESC(0x04, "Non-critical"), // For DMTF
            new ENUM_VALUE_DESC(0x05, "Critical, power supply has failed and has been take off-line"),
        };


        /// <summary>
        /// System Power Supply (Type 39) - DMTF Input Voltage Range Switching
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_POWER_SUPPLY_DMTF_IVRS = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(0x01, "Other"),
            new ENUM_VALUE_DESC(0x02, "Unknown"),
            new ENUM_VALUE_DESC(0x03, "Manual"),
            new ENUM_VALUE_DESC(0x04, "Auto-switch"),
            new ENUM_VALUE_DESC(0x05, "Wide range"),
            new ENUM_VALUE_DESC(0x06, "Not applicable"),
            new ENUM_VALUE_DESC(0x07, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x08, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x09, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0A, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0B, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0C, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0D, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0E, "Reserved for future assignment"),
            new ENUM_VALUE_DESC(0x0F, "Reserved for future assignment"),
        };


        // Intel AMT
        /// <summary>
        /// Intel AMT Terminal Type
        /// </summary>
        public static readonly ENUM_VALUE_DESC[] SMBIOS_INTEL_AMT_TERMINAL_TYPE = new ENUM_VALUE_DESC[]
        {
            new ENUM_VALUE_DESC(1, "VT52 (Basic monochrome)"),
            new ENUM_VALUE_DESC(2, "VT100+ (Added function keys F5~F14)"),
            new ENUM_VALUE_DESC(3, "VT-UTF8"),
            new ENUM_VALUE_DESC(4, "PC-ANSI"),
        };


    }
}
