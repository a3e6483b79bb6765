/*
 * Plain mutable record of firmware, platform and flash details about a TXE. Every member is an
 * auto-property with no checks, so strings start as null and Sku as 0 until assigned.
 */
using System;
using ConfigUtils;

namespace ConfigTxe.DataStructure.Info
{
    public class TxeInformation
    {
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Sku is the only numeric member, an unsigned 32-bit value; all other properties are
        /// strings.
        /// </summary>
        public UInt32 Sku { get; set; }

        public string BIOSVersion { get; set; }

        public string GbeVersion { get; set; }

        public string VendorID { get; set; }

        public string SOCVersion { get; set; }

        public string TXEIDriverVersion { get; set; }

        public string LastTXEresetreason { get; set; }

        public string LocalFWUpdate { get; set; }

        public string BIOSConfigLock { get; set; }

        public string HostReadAccesstoTXE { get; set; }

        public string HostWriteAccesstoTXE { get; set; }

        public string SPIFlashID { get; set; }

        public string SPIFlashIDVSCC { get; set; }

        public string SPIFlashBIOSVSCC { get; set; }

        public string BIOSbootState { get; set; }

        public string OEMId { get; set; }

        public string OEMTag { get; set; }

        public string NFCFirmwareVersion { get; set; }
    }
}
