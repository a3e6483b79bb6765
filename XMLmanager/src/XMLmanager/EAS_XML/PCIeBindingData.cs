using System;

namespace XMLmanager.EAS_XML
{
    /// <summary>
    /// Binding details for a PCIe card. Every string defaults to empty rather than null, so callers
    /// can compare or parse them without a null check.
    /// </summary>
    [Serializable]
    public class PCIeBindingData : ICloneable
    {
        private string deviceID = string.Empty;
        private string vendorID = string.Empty;
        private string accessDeviceID = string.Empty;
        private string accessVendorID = string.Empty;
        private string mem_space = string.Empty;
        private string baseAddress = string.Empty;

        /// <summary>
        /// Zero-based position of this device on a card that holds several devices.
        /// </summary>
        private int device_relative_location;
        /// <summary>
        /// Count of devices on the card. It is used to multiply the tunneling base address offset.
        /// </summary>
        private int total_devices_on_card;

        public PCIeBindingData()
        {
            this.deviceID = string.Empty;
            this.vendorID = string.Empty;
            this.accessDeviceID = string.Empty;
            this.accessVendorID = string.Empty;
            this.baseAddress = string.Empty;
            this.mem_space = string.Empty;
        }

        public string DeviceID
        {
            get { return this.deviceID; }
            set { this.deviceID = value; }
        }

        public string VendorID
        {
            get { return this.vendorID; }
            set { this.vendorID = value; }
        }

        public string AccessDeviceID
        {
            get { return this.accessDeviceID; }
            set { this.accessDeviceID = value; }
        }

        public string AccessVendorID
        {
            get { return this.accessVendorID; }
            set { this.accessVendorID = value; }
        }

        public string BaseAddress
        {
            get { return this.baseAddress; }
            set { this.baseAddress = value; }
        }

        public string Mem_space
        {
            get { return mem_space; }
            set { mem_space = value; }
        }

        /// <summary>
        /// Device location on current card, in case of multi-device card (HFPGA card i.e)
        /// The first device in a card will be identified by 0 and the next one with 1 and so on
        /// </summary>
        public int Device_relative_location
        {
            get { return device_relative_location; }
            set { device_relative_location = value; }
        }

        /// <summary>
        /// Total number of devices on the card (used in Thunderbolt) for multiplying the tunneling device base address offset
        /// </summary>
        public int Total_devices_on_card
        {
            get { return total_devices_on_card; }
            set { total_devices_on_card = value; }
        }

        /// <summary>
        /// A shallow copy is enough here, since the fields are strings and ints.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }

}
