using System;

namespace lanmeNia
{
    class lanmeNiaStatusCodes
    {
        #region Status codes

        // the numbering convention is as follows:
        // 1-4,095 - PciLib
        // 4,096-8,192 - MemLib
        // 8,193-12,288 - FlashLib
        // 12,289-16,384 - TableLib
        // 16,385-20,480 - HECILib
        // 20,481-24,576 - InventoryLib
        // 24,577-28,672 - PlatformLib
        // 28,673-32,768 - WindowsLib
        // 32,769-36,864 - EventLib
        // 61,440-65,536 - common error codes used by all libraries

        #region PciLib status codes

        /// <summary>
        /// Unable to get location of all devices on the hardware bus.
        /// </summary>
        public static StatusCode LOCATION_OF_DEVICES_NOT_FOUND = new StatusCode("LOCATION_OF_DEVICES_NOT_FOUND", StatusCodeType.ERROR, 1,
            "Unable to get location of all devices on the hardware bus.");

        /// <summary>
        /// PCI device not found.
        /// </summary>
        public static StatusCode PCI_DEVICE_NOT_FOUND = new StatusCode("PCI_DEVICE_NOT_FOUND", StatusCodeType.ERROR, 2,
            "PCI device not found.");

        /// <summary>
        /// Failed to read value in PCI configuration space at specified offset.
        /// </summary>
        public static StatusCode PCI_CONFIG_READ_FAILED = new StatusCode("PCI_CONFIG_READ_FAILED", StatusCodeType.ERROR, 3,
            "Failed to read value in PCI configuration space at specified offset.");

        /// <summary>
        /// Failed to write value to PCI configuration space at specified offset.
        /// </summary>
        public static StatusCode PCI_CONFIG_WRITE_FAILED = new StatusCode("PCI_CONFIG_WRITE_FAILED", StatusCodeType.ERROR, 4,
            "Failed to write value to PCI configuration space at specified offset.");

        #endregion

        #region MemLib status codes

        /// <summary>
        /// Failed to map physical address range into kernel virtual address.
        /// </summary>
        public static StatusCode MEMORY_MAP_FAILED = new StatusCode("MEMORY_MAP_FAILED", StatusCodeType.ERROR, 4097,
            "Failed to map physical address range into kernel virtual address.");

        /// <summary>
        /// Failed to release physical address range that was mapped into kernel virtual address.
        /// </summary>
        public static StatusCode MEMORY_UNMAP_FAILED = new StatusCode("MEMORY_UNMAP_FAILED", StatusCodeType.ERROR, 4098,
            "Failed to release physical address range that was mapped into kernel virtual address.");

        /// <summary>
        /// Unable to copy memory from kernel virtual address to destination buffer.
        /// </summary>
        public static StatusCode READ_KERNEL_VIRTUAL_MEMORY_FAILED = new StatusCode("READ_KERNEL_VIRTUAL_MEMORY_FAILED", StatusCodeType.ERROR, 4099,
            "Unable to copy memory from kernel virtual address to destination buffer.");

        /// <summary>
        /// Unable to copy buffer to memory at kernel virtual address.
        /// </summary>
        public static StatusCode WRITE_KERNEL_VIRTUAL_MEMORY_FAILED = new StatusCode("WRITE_KERNEL_VIRTUAL_MEMORY_FAILED", StatusCodeType.ERROR, 4100,
            "Unable to copy buffer to memory at kernel virtual address.");

        #endregion

        #region SPI flash status codes

        /// <summary>
        /// SPI flash cycle in progress.
        /// </summary>
        public static StatusCode SPI_CYCLE_IN_PROGRESS = new StatusCode("SPI_CYCLE_IN_PROGRESS", StatusCodeType.ERROR, 8193,
            "SPI flash cycle in progress.");

        /// <summary>
        /// Error occured during SPI flash cycle.
        /// </summary>
        public static StatusCode SPI_CYCLE_ERROR = new StatusCode("SPI_CYCLE_ERROR", StatusCodeType.ERROR, 8194,
            "Error occured during SPI flash cycle.");

        /// <summary>
        /// Prefix opcode not found in <c>PREOP</c> register.
        /// </summary>
        public static StatusCode PREOP_NOT_FOUND = new StatusCode("PREOP_NOT_FOUND", StatusCodeType.ERROR, 8195,
            "Prefix opcode not found in PREOP register.");

        /// <summary>
        /// Opcode not found in <c>OPMENU</c> register.
        /// </summary>
        public static StatusCode OPCODE_NOT_FOUND = new StatusCode("OPCODE_NOT_FOUND", StatusCodeType.ERROR, 8196,
            "Opcode not found in OPMENU register.");

        /// <summary>
        /// Software Sequencing JEDEC ID opcode not found in Opcode Menu Configuration (<c>OPMENU</c>) register.
        /// </summary>
        public static StatusCode JEDEC_ID_OPCODE_NOT_FOUND = new StatusCode("JEDEC_ID_OPCODE_NOT_FOUND", StatusCodeType.ERROR, 8197,
            "Software Sequencing JEDEC ID opcode not found in Opcode Menu Configuration (OPMENU) register.");

        /// <summary>
        /// Incorrect Opcode type programmed in Opcode Type (<c>OPTYPE</c>) register.
        /// </summary>
        public static StatusCode INCORRECT_OPTYPE = new StatusCode("INCORRECT_OPTYPE", StatusCodeType.ERROR, 8198,
            "Incorrect Opcode type programmed in Opcode Type (OPTYPE) register.");

        /// <summary>
        /// Specified opcode entry in <c>OPMENU</c> register is out of bounds.
        /// </summary>
        public static StatusCode OPMENU_OPCODE_ENTRY_OUT_OF_BOUNDS = new StatusCode("OPMENU_OPCODE_ENTRY_OUT_OF_BOUNDS", StatusCodeType.ERROR, 8199,
            "Specified opcode entry in OPMENU register is out of bounds.");

        /// <summary>
        /// Specified opcode type entry in <c>OPTYPE</c> register is out of bounds.
        /// </summary>
        public static StatusCode OPCODE_TYPE_ENTRY_OUT_OF_BOUNDS = new StatusCode("OPCODE_TYPE_ENTRY_OUT_OF_BOUNDS", StatusCodeType.ERROR, 8200,
            "Specified opcode type entry in OPMENU register is out of bounds.");

        /// <summary>
        /// Failed to program opcode into Opcode Menu Configuration (<c>OPMENU</c>) register.
        /// </summary>
        public static StatusCode PROGRAM_OPCODE_FAILED = new StatusCode("PROGRAM_OPCODE_FAILED", StatusCodeType.ERROR, 8201,
            "Failed to program opcode into OPMENU Configuration register.");

        /// <summary>
        /// Failed to program  prefix opcode into Prefix Opcode Configuration (<c>PREOP</c>) register.
        /// </summary>
        public static StatusCode PROGRAM_PREOP_FAILED = new StatusCode("PROGRAM_PREOP_FAILED", StatusCodeType.ERROR, 8202,
            "Failed to program  prefix opcode into PREOP Configuration register.");

        /// <summary>
        /// Failed to program opcode type into Opcode Type (<c>OPTYPE</c>) register.
        /// </summary>
        public static StatusCode PROGRAM_OPTYPE_FAILED = new StatusCode("PROGRAM_OPTYPE_FAILED", StatusCodeType.ERROR, 8203,
            "Failed to program opcode type into OPTYPE Configuration register.");

        /// <summary>
        /// Failed to read values from specified offset in SPI flash memory.
        /// </summary>
        public static StatusCode SPI_READ_FAILED = new StatusCode("SPI_READ_FAILED", StatusCodeType.ERROR, 8204,
            "Failed to read values from specified offset in SPI flash memory.");

        /// <summary>
        /// Failed to write values to specified offset in SPI flash memory.
        /// </summary>
        public static StatusCode SPI_WRITE_FAILED = new StatusCode("SPI_WRITE_FAILED", StatusCodeType.ERROR, 8205,
            "Failed to write values to specified offset in SPI flash memory.");

        /// <summary>
        /// Failed to read SPI JEDEC ID.
        /// </summary>
        public static StatusCode SPI_JEDEC_ID_READ_FAILED = new StatusCode("SPI_JEDEC_ID_READ_FAILED", StatusCodeType.ERROR, 8206,
            "Failed to read SPI JEDEC ID.");

        /// <summary>
        /// Failed to program SPI flash operation.
        /// </summary>
        public static StatusCode PROGRAM_SPI_OP_FAILED = new StatusCode("PROGRAM_SPI_OP_FAILED", StatusCodeType.ERROR, 8207,
            "Failed to program SPI flash operation.");

        /// <summary>
        /// SPI Software Sequencing Flash read operation failed.
        /// </summary>
        public static StatusCode SPI_SSF_READ_OP_FAILED = new StatusCode("SPI_SS_READ_OP_FAILED", StatusCodeType.ERROR, 8208,
            "SPI Software Sequencing Flash read operation failed.");

        /// <summary>
        /// SPI Software Sequencing Flash write operation failed.
        /// </summary>
        public static StatusCode SPI_SSF_WRITE_OP_FAILED = new StatusCode("SPI_SS_WRITE_OP_FAILED", StatusCodeType.ERROR, 8209,
            "SPI Software Sequencing Flash write operation failed.");

        /// <summary>
        /// Failed to erase SPI flash memory at specified 4 KByte sector address.
        /// </summary>
        public static StatusCode SPI_4KB_ERASE_FAILED = new StatusCode("SPI_4KB_ERASE_FAILED", StatusCodeType.ERROR, 8210,
            "Failed to erase SPI flash memory at specified 4 KByte sector address.");

        #endregion

        #region System firmware table status codes

        /// <summary>
        /// Root System Description Pointer (RSDP) structure not found.
        /// </summary>
        public static StatusCode RSDP_NOT_FOUND = new StatusCode("RSDP_NOT_FOUND", StatusCodeType.ERROR, 12289,
            "Root System Description Pointer (RSDP) structure not found.");

        /// <summary>
        /// Root System Description Table (RSDT) not found.
        /// </summary>
        public static StatusCode RSDT_NOT_FOUND = new StatusCode("RSDT_NOT_FOUND", StatusCodeType.ERROR, 12290,
            "Root System Description Table (RSDT) not found.");

        /// <summary>
        /// System Managment BIOS (SMBIOS) structure not found.
        /// </summary>
        public static StatusCode SMBIOS_ENTRY_POINT_NOT_FOUND = new StatusCode("SMBIOS_ENTRY_POINT_NOT_FOUND", StatusCodeType.ERROR, 12291,
            "System Managment BIOS (SMBIOS) structure not found.");

        /// <summary>
        /// ACPI Table not found.
        /// </summary>
        public static StatusCode ACPI_TABLE_NOT_FOUND = new StatusCode("ACPI_TABLE_NOT_FOUND", StatusCodeType.ERROR, 12292,
            "ACPI Table not found.");

        /// <summary>
        /// Failed to load ACPI Table content from specified physical address.
        /// </summary>
        public static StatusCode LOAD_ACPI_TABLE_CONTENT_FAILED = new StatusCode("LOAD_ACPI_TABLE_CONTENT_FAILED", StatusCodeType.ERROR, 12293,
            "Failed to load ACPI Table content from specified physical address.");

        /// <summary>
        /// Failed to load SMBIOS Table content from specified physical address.
        /// </summary>
        public static StatusCode LOAD_SMBIOS_TABLE_CONTENT_FAILED = new StatusCode("LOAD_SMBIOS_TABLE_CONTENT_FAILED", StatusCodeType.ERROR, 12294,
            "Failed to load SMBIOS Table content from specified physical address.");

        /// <summary>
        /// ASF! Description Table Information Record not found.
        /// </summary>
        public static StatusCode ASF_INFO_RECORD_NOT_FOUND = new StatusCode("ASF_INFO_RECORD_NOT_FOUND", StatusCodeType.ERROR, 12295,
            "ASF! Description Table Information Record not found.");

        /// <summary>
        /// Failed to write SMBIOS structures to a file.
        /// </summary>
        public static StatusCode WRITE_SMBIOS_FILE_FAILED = new StatusCode("WRITE_SMBIOS_FILE_FAILED", StatusCodeType.ERROR, 12296,
            "Failed to write SMBIOS structures to a file.");

        /// <summary>
        /// SMBIOS Structure Table not found.
        /// </summary>
        public static StatusCode SMBIOS_TABLE_NOT_FOUND = new StatusCode("SMBIOS_TABLE_NOT_FOUND", StatusCodeType.ERROR, 12297,
            "SMBIOS Structure Table not found.");

        /// <summary>
        /// Failed to get SMBIOS Structure Table's text strings.
        /// </summary>
        public static StatusCode GET_SMBIOS_TEXT_STRINGS_FAILED = new StatusCode("GET_SMBIOS_TEXT_STRINGS_FAILED", StatusCodeType.ERROR, 12298,
            "Failed to get SMBIOS Structure Table's text strings.");

        /// <summary>
        /// Failed to determine the number of Structure Tables of the same type exist within the SMBIOS.
        /// </summary>
        public static StatusCode GET_SMBIOS_TABLE_COUNT_FAILED = new StatusCode("GET_SMBIOS_TABLE_COUNT_FAILED", StatusCodeType.ERROR, 12299,
            "Failed to determine the number of Structure Tables of the same type exist within the SMBIOS.");

        /// <summary>
        /// Failed to get length of SMBIOS Structure Table's <c>dimiStrucBuffer</c>.
        /// </summary>
        public static StatusCode GET_SMBIOS_DIMI_STRUC_BUFFER_LENGTH_FAILED = new StatusCode("GET_SMBIOS_DIMI_STRUC_BUFFER_LENGTH_FAILED", StatusCodeType.ERROR, 12300,
            "Failed to get length of SMBIOS Structure Table's dimiStrucBuffer.");

        /// <summary>
        /// Failed to get size of SMBIOS Structure Table.
        /// </summary>
        public static StatusCode GET_SMBIOS_TABLE_SIZE_FAILED = new StatusCode("GET_SMBIOS_TABLE_SIZE_FAILED", StatusCodeType.ERROR, 12301,
            "Failed to get size of SMBIOS Structure Table.");

        /// <summary>
        /// Failed to compare SMBIOS Structure Tables.
        /// </summary>
        public static StatusCode COMPARE_SMBIOS_TABLE_FAILED = new StatusCode("COMPARE_SMBIOS_TABLE_FAILED", StatusCodeType.ERROR, 12302,
            "Failed to compare SMBIOS Structure Tables.");

        /// <summary>
        /// Failed to determine if SMBIOS Structure Table exists.
        /// </summary>
        public static StatusCode EXIST_SMBIOS_TABLE_FAILED = new StatusCode("EXIST_SMBIOS_TABLE_FAILED", StatusCodeType.ERROR, 12303,
            "Failed to determine if SMBIOS Structure Table exists.");

        /// <summary>
        /// Failed to write ASF! Description Table to a file.
        /// </summary>
        public static StatusCode WRITE_ASF_FILE_FAILED = new StatusCode("WRITE_ASF_FILE_FAILED", StatusCodeType.ERROR, 12304,
            "Failed to write ASF! Description Table to a file.");

        #endregion

        #region HECI status codes

        /// <summary>
        /// Failed to initialize HECI Host client.
        /// </summary>
        public static StatusCode HECI_STATUS_CLIENT_INIT_FAILED = new StatusCode("HECI_STATUS_CLIENT_INIT_FAILED", StatusCodeType.ERROR, 16385,
            "Failed to initialize HECI Host client.");

        /// <summary>
        /// HECI buffer size is insufficient to transport message.
        /// </summary>
        public static StatusCode HECI_STATUS_BUFFER_SIZE_INSUFFICIENT = new StatusCode("HECI_STATUS_BUFFER_SIZE_INSUFFICIENT", StatusCodeType.ERROR, 16386,
            "HECI buffer size is insufficient to transport message.");

        /// <summary>
        /// Tranmission error occured while trying to send data through HECI host interface.
        /// </summary>
        public static StatusCode HECI_STATUS_MSG_TRANSMISSION_SEND_ERROR = new StatusCode("HECI_STATUS_MSG_TRANSMISSION_SEND_ERROR", StatusCodeType.ERROR, 16387,
            "Tranmission error occured while trying to send data through HECI host interface.");

        /// <summary>
        /// Tranmission error occured while trying to recieve data through HECI host interface.
        /// </summary>
        public static StatusCode HECI_STATUS_MSG_TRANSMISSION_RECV_ERROR = new StatusCode("HECI_STATUS_MSG_TRANSMISSION_RECV_ERROR", StatusCodeType.ERROR, 16388,
            "Tranmission error occured while trying to recieve data through HECI host interface.");

        /// <summary>
        /// Unexpected HECI response message.
        /// </summary>
        public static StatusCode HECI_STATUS_UNEXPECTED_RESPONSE = new StatusCode("HECI_STATUS_UNEXPECTED_RESPONSE", StatusCodeType.ERROR, 16389,
            "Unexpected HECI response message.");

        /// <summary>
        /// HECI host interface driver error.
        /// </summary>
        public static StatusCode HECI_STATUS_DRIVER_INTERFACE_ERROR = new StatusCode("HECI_STATUS_DRIVER_INTERFACE_ERROR", StatusCodeType.ERROR, 16390,
            "HECI host interface driver error.");

        /// <summary>
        /// Invalid parameter.
        /// </summary>
        public static StatusCode HECI_STATUS_INVALID_PARAMETER = new StatusCode("HECI_STATUS_INVALID_PARAMETER", StatusCodeType.ERROR, 16391,
            "Invalid parameter.");

        /// <summary>
        /// Invalid HECI message type format.
        /// </summary>
        public static StatusCode HECI_STATUS_INVALID_MESSAGE_FORMAT = new StatusCode("HECI_STATUS_INVALID_MESSAGE_FORMAT", StatusCodeType.ERROR, 16392,
            "Invalid HECI message type format.");

        /// <summary>
        /// HECI message not intialized properly.
        /// </summary>
        public static StatusCode HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED = new StatusCode("HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED", StatusCodeType.ERROR, 16393,
            "HECI message not intialized properly.");

        #endregion

        #region Inventory status codes

        /// <summary>
        /// Failed to get hardware asset.
        /// </summary>
        public static StatusCode GET_HARDWARE_ASSET_FAILED = new StatusCode("GET_HARDWARE_ASSET_FAILED", StatusCodeType.ERROR, 20481,
            "Failed to get hardware asset.");

        /// <summary>
        /// Failed to write Hardware Asset structures to a file.
        /// </summary>
        public static StatusCode WRITE_HARDWARE_ASSET_FILE_FAILED = new StatusCode("WRITE_HARDWARE_ASSET_FILE_FAILED", StatusCodeType.ERROR, 20482,
            "Failed to write Hardware Asset structures to a file.");

        /// <summary>
        /// Failed to load Hardware Asset structures from a file.
        /// </summary>
        public static StatusCode LOAD_HARDWARE_ASSET_FILE_FAILED = new StatusCode("LOAD_HARDWARE_ASSET_FILE_FAILED", StatusCodeType.ERROR, 20483,
            "Failed to load Hardware Asset structures from a file.");

        /// <summary>
        /// Failed to get Hardware Asset structure type.
        /// </summary>
        public static StatusCode GET_HARDWARE_ASSET_STRUC_TYPE_FAILED = new StatusCode("GET_HARDWARE_ASSET_STRUC_TYPE_FAILED", StatusCodeType.ERROR, 20484,
            "Failed to get Hardware Asset structure type.");

        /// <summary>
        /// Failed to get Hardware Asset structure size.
        /// </summary>
        public static StatusCode GET_HARDWARE_ASSET_STRUC_SIZE_FAILED = new StatusCode("GET_HARDWARE_ASSET_STRUC_SIZE_FAILED", StatusCodeType.ERROR, 20485,
            "Failed to get Hardware Asset structure size.");

        /// <summary>
        /// Failed to compare hardware asset data structures.
        /// </summary>
        public static StatusCode COMPARE_ASSET_STRUC_FAILED = new StatusCode("COMPARE_ASSET_STRUC_FAILED", StatusCodeType.ERROR, 20486,
            "Failed to compare hardware asset data structures.");

        /// <summary>
        /// Failed to determine if hardware asset data structure exists.
        /// </summary>
        public static StatusCode EXIST_ASSET_STRUC_FAILED = new StatusCode("EXIST_ASSET_STRUC_FAILED", StatusCodeType.ERROR, 20487,
            "Failed to determine if hardware asset data structure exists.");

        #endregion

        #region Platform status codes

        /// <summary>
        /// Failed to get platform information.
        /// </summary>
        public static StatusCode GET_PLATFORM_INFO_FAILED = new StatusCode("GET_PLATFORM_INFO_FAILED", StatusCodeType.ERROR, 24577,
            "Failed to get platform information.");

        #endregion

        #region Windows status codes

        /// <summary>
        /// Failure occured during operation on Windows OS share directory.
        /// </summary>
        public static StatusCode WINDOWS_SHARE_FAILURE = new StatusCode("WINDOWS_SHARE_FAILURE", StatusCodeType.ERROR, 28673,
            "Failure occured during operation on Windows OS share directory.");

        /// <summary>
        /// Failure occured during Windows user impersonation.
        /// </summary>
        public static StatusCode WINDOWS_IMPERSONATION_FAILURE = new StatusCode("WINDOWS_IMPERSONATION_FAILURE", StatusCodeType.ERROR, 28674,
            "Failure occured during Windows user impersonation.");

        #endregion

        #region Event status codes

        /// <summary>
        /// Failed while calling Event Manager Network Interface - SubscribeForGeneralEvent API.
        /// </summary>
        public static StatusCode SUBSCRIBE_FOR_GENERAL_ALERT_FAILED = new StatusCode("SUBSCRIBE_FOR_GENERAL_EVENT_FAILED", StatusCodeType.ERROR, 32769,
            "Failed while calling Event Manager Network Interface - SubscribeForGeneralEvent API.");

        /// <summary>
        /// Failed while calling Event Manager Network Interface - EnumerateAlertPolicies API.
        /// </summary>
        public static StatusCode ENUMERATE_ALERT_POLICIES_FAILED = new StatusCode("ENUMERATE_ALERT_POLICIES_FAILED", StatusCodeType.ERROR, 32770,
            "Failed while calling Event Manager Network Interface - EnumerateAlertPolicies API.");

        /// <summary>
        /// Failed while calling Event Manager Network Interface - EnumerateEventFilters API.
        /// </summary>
        public static StatusCode ENUMERATE_EVENT_FILTERS_FAILED = new StatusCode("ENUMERATE_EVENT_FILTERS_FAILED", StatusCodeType.ERROR, 32771,
            "Failed while calling Event Manager Network Interface - EnumerateEventFilters API.");

        /// <summary>
        /// Failed while calling Event Manager Network Interface - EnumerateAlertSubscriptions API.
        /// </summary>
        public static StatusCode ENUMERATE_ALERT_SUBSCRIPTIONS_FAILED = new StatusCode("ENUMERATE_ALERT_SUBSCRIPTIONS_FAILED", StatusCodeType.ERROR, 32772,
            "Failed while calling Event Manager Network Interface - EnumerateAlertSubscriptions API.");

        /// <summary>
        /// Failed to remove all events filters.
        /// </summary>
        public static StatusCode REMOVE_ALL_EVENT_FILTERS_FAILED = new StatusCode("REMOVE_ALL_EVENT_FILTERS_FAILED", StatusCodeType.ERROR, 32773,
            "Failed to remove all events filters.");

        /// <summary>
        /// Failed to cancel all alert subscriptions.
        /// </summary>
        public static StatusCode CANCEL_ALL_ALERT_SUBSCRIPTIONS_FAILED = new StatusCode("CANCEL_ALL_ALERT_SUBSCRIPTIONS_FAILED", StatusCodeType.ERROR, 32774,
            "Failed to cancel all alert subscriptions.");

        #endregion

        #region Common error codes

        /// <summary>
        /// Specified range is out of bounds.
        /// </summary>
        public static StatusCode RANGE_OUT_OF_BOUNDS = new StatusCode("RANGE_OUT_OF_BOUNDS", StatusCodeType.ERROR, 61441,
            "Specified range is out of bounds.");

        /// <summary>
        /// Invalid parameter.
        /// </summary>
        public static StatusCode INVALID_PARAMETER = new StatusCode("INVALID_PARAMETER", StatusCodeType.ERROR, 61442,
            "Invalid parameter.");

        /// <summary>
        /// Unable to copy data.
        /// </summary>
        public static StatusCode COPY_FAILED = new StatusCode("COPY_FAILED", StatusCodeType.ERROR, 61443,
            "Copy failed.");

        /// <summary>
        /// Failed to load content from specified file.
        /// </summary>
        public static StatusCode LOAD_FILE_FAILED = new StatusCode("LOAD_FILE_FAILED", StatusCodeType.ERROR, 61444,
            "Failed to load content from specified file.");

        /// <summary>
        /// Failed to store content to specified file.
        /// </summary>
        public static StatusCode STORE_FILE_FAILED = new StatusCode("STORE_FILE_FAILED", StatusCodeType.ERROR, 61445,
            "Failed to store content to specified file.");

        /// <summary>
        /// Failed to convert to type.
        /// </summary>
        public static StatusCode CONVERT_TO_FAILED = new StatusCode("CONVERT_TO_FAILED", StatusCodeType.ERROR, 61446,
            "Failed to convert to type.");

        /// <summary>
        /// Failed to get value.
        /// </summary>
        public static StatusCode GET_FAILED = new StatusCode("GET_FAILED", StatusCodeType.ERROR, 61447,
            "Failed to get value.");

        /// <summary>
        /// Failed to set value.
        /// </summary>
        public static StatusCode SET_FAILED = new StatusCode("SET_FAILED", StatusCodeType.ERROR, 61448,
            "Failed to set value.");

        /// <summary>
        /// Failed to find value.
        /// </summary>
        public static StatusCode FIND_FAILED = new StatusCode("FIND_FAILED", StatusCodeType.ERROR, 61449,
            "Failed to find value.");

        /// <summary>
        /// Failed to compare value.
        /// </summary>
        public static StatusCode COMPARE_FAILED = new StatusCode("COMPARE_FAILED", StatusCodeType.ERROR, 61450,
            "Failed to compare value.");

        #endregion

        #endregion // end of Status codes
    }
}
