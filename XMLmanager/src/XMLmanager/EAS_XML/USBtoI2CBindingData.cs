/*
 * Holds USB-to-I2C binding settings, namely a base address, I2C host address, data and interface
 * strings and a direct-access flag, each behind a plain get/set property.
 */
using System;

namespace XMLmanager.EAS_XML
{
    [Serializable]
    public class USBtoI2CBindingData : ICloneable
    {
        private string baseAddress;
        private string i2c_host_address;
        private string i2c_host_data;
        private string i2c_host_interfcae;
        private bool i2c_direct_access;

        /// <summary>
        /// Sets nothing, so every string stays null and the direct-access flag stays false until
        /// assigned.
        /// </summary>
        public USBtoI2CBindingData()
        {
        }

        public bool I2c_direct_access
        {
            get { return i2c_direct_access; }
            set { i2c_direct_access = value; }
        }

        public string I2c_host_interfcae
        {
            get { return i2c_host_interfcae; }
            set { i2c_host_interfcae = value; }
        }

        public string I2c_host_data
        {
            get { return i2c_host_data; }
            set { i2c_host_data = value; }
        }

        public string I2c_host_address
        {
            get { return i2c_host_address; }
            set { i2c_host_address = value; }
        }

        public string BaseAddress
        {
            get { return baseAddress; }
            set { baseAddress = value; }
        }

        /// <summary>
        /// Shallow copy; because every field is a string or a bool, changing the copy's properties
        /// never affects the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
