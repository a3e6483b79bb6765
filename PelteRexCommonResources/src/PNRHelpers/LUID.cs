namespace PelteRex.CommonResources.PNRHelpers
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// An LUID object based on the PNR LUID data type
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LUID
    {
        /// <summary>
        /// The number of bytes in the LUID.
        /// </summary>
        public const int LuidLenght = 8;

        /// <summary>
        /// The prefix of an LUID property string
        /// </summary>
        public const string LUID_CONSTANT_PROPERTY_STRING = "LUID:";
        
        /// <summary>
        /// Constant value string - such as : LUID_SENSOR_TYPE_ID_ACCELEROMETER
        /// </summary>
        public short SensorTypeID;

        /// <summary>
        /// Constant value string - such as : LUID_VENDOR_ID_MICROSOFT
        /// </summary>
        public short VendorID;

        /// <summary>
        /// The model ID
        /// </summary>
        public short ModelID;

        /// <summary>
        /// The instance of the sensor
        /// </summary>
        public byte instance;

        /// <summary>
        /// The LUID flag. Most likely can be ignored
        /// </summary>
        public LUIDFlags flag;

        public string Model;

        /// <summary>
        /// Initializes a new instance of the <see cref="LUID"/> class.
        /// </summary>
        public LUID()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LUID"/> class
        /// </summary>
        /// <param name="luidString">
        /// The LUID string.
        /// </param>
        public LUID(string luidString)
        {
            // Only a leading "LUID:" prefix is removed as a whole, so hex digits at either end
            // are kept.
            var trimmed = luidString.Trim();
            if (trimmed.StartsWith(LUID_CONSTANT_PROPERTY_STRING, StringComparison.Ordinal))
            {
                trimmed = trimmed.Substring(LUID_CONSTANT_PROPERTY_STRING.Length);
            }

            var byteFromString = trimmed.Trim()
                                        .ByteFromStringHex();
            // The text form writes each 16-bit field high byte first, while SetLuidFromBytes reads
            // them little-endian; swapping bytes 0-5 in pairs bridges the two. Instance and flag
            // are single bytes and stay put.
            ReverseLuidArrayFromString(byteFromString);
            this.SetLuidFromBytes(byteFromString);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LUID"/> class.
        /// </summary>
        /// <param name="rawLuidData">
        /// A byte array containing the LUID data
        /// </param>
        public LUID(byte[] rawLuidData)
        {
            this.SetLuidFromBytes(rawLuidData);
        }

        private static void ReverseLuidArrayFromString(byte[] arrayFromString)
        {
            // The loop needs at least 6 bytes; shorter input throws an index error before the
            // length check in SetLuidFromBytes.
            for (int i = 0; i < 6; i += 2)
            {
                byte temp = arrayFromString[i];
                arrayFromString[i] = arrayFromString[i + 1];
                arrayFromString[i + 1] = temp;
            }
        }

        /// <summary>
        /// Sets the LUID from bytes.
        /// </summary>
        /// <param name="rawLuidData">The raw luid data.</param>
        /// <exception cref="System.ArgumentException">No enough data for LUID, expected 8 byte, get: " + rawLuidData.Length</exception>
        public void SetLuidFromBytes(byte[] rawLuidData)
        {
            // Exactly 8 bytes: type, vendor and model as 2 bytes each, then instance and flag as 1
            // byte each.
            if (rawLuidData.Length != LuidLenght)
            {
                throw new ArgumentException("No enough data for LUID, expected 8 byte, get: " + rawLuidData.Length);
            }

            // BitConverter uses machine byte order, little-endian on the platform this targets, so
            // bytes 73 00 give type 0x0073.
            SensorTypeID = BitConverter.ToInt16(rawLuidData, 0);
            VendorID = BitConverter.ToInt16(rawLuidData, 2);
            ModelID = BitConverter.ToInt16(rawLuidData, 4);
            instance = rawLuidData[6];
            flag = (LUIDFlags)rawLuidData[7];
        }

        /// <summary>
        /// Gets the type of the physical sensor.
        /// </summary>
        /// <value>
        /// The type of the physical sensor.
        /// </value>
        public SensorType PhysicalSensorType
        {
            get
            {
                // Any type ID not listed maps to Unknown.
                switch (this.SensorTypeID)
                {
                    case 0x0073:
                        return SensorType.Accelerometer;
                    case 0x0076:
                        return SensorType.Gyro;
                    case 0x0041:
                        return SensorType.AmbientLight;
                    case 0x020F:
                        return SensorType.Magnometer;
                    case 0x0031:
                        return SensorType.Pressure;
                    case 0x0011:
                        return SensorType.Proximity;
                    case 0x0250:
                        return SensorType.UV;
                    case 0x0033:
                        return SensorType.Temperature;
                    case 0x0032:
                        return SensorType.Humidity;
                    default:
                        return SensorType.Unknown;
                }
            }
        }

        #region Overrides of Object

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        ///
        /// <returns>
        /// true if the current object is equal to the <paramref name="obj"/> parameter; otherwise,
        /// false.
        /// </returns>
        /// <param name="obj">An object to compare with this object.
        /// </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            var compareTo = obj as LUID;

            return (compareTo != null) && Equals(compareTo);
        }

        public bool Equals(LUID p)
        {
            if (ReferenceEquals(null, p))
            {
                return false;
            }

            // Model is not compared, so LUIDs that differ only in Model are equal.
            return (this.SensorTypeID == p.SensorTypeID)
                   && (this.VendorID == p.VendorID)
                   && (this.ModelID == p.ModelID)
                   && (this.instance == p.instance)
                   && (this.flag == p.flag);
        }

        // ReSharper disable NonReadonlyMemberInGetHashCode
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="LUID"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        // ReSharper disable once NonReadonlyFieldInGetHashCode
        public override int GetHashCode()
        {
            // FNV-1a style constants with multiply-then-xor, wrapping inside unchecked; the fields
            // hashed are the same ones Equals compares, so equal LUIDs hash alike.
            int hash = -2128831035;
            unchecked
            {
                hash = (hash * 16777619) ^ this.SensorTypeID.GetHashCode();
                hash = (hash * 16777619) ^ this.VendorID.GetHashCode();
                hash = (hash * 16777619) ^ this.ModelID.GetHashCode();
                hash = (hash * 16777619) ^ this.instance.GetHashCode();
                hash = (hash * 16777619) ^ this.flag.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Produces the same big-endian-per-field text that the string constructor reads, for
            // example type 0x0073 with vendor 0x0001 gives "00730001...". The "LUID:" prefix is
            // not added.
            var data = new byte[LuidLenght];
            SetShortValueForString(this.SensorTypeID, data, 0);
            SetShortValueForString(this.VendorID, data, 2);
            SetShortValueForString(this.ModelID, data, 4);
            data[6] = this.instance;
            data[7] = (byte)this.flag;

            // Gives 16 uppercase hex digits with no separators.
            return BitConverter.ToString(data).Replace("-", string.Empty);
        }

        private static void SetShortValueForString(short value, byte[] data, int index)
        {
            var temp = BitConverter.GetBytes(value);
            data[index] = temp[1];
            data[index + 1] = temp[0];
        }

        private static void AddShortToByteArray(short value, byte[] data, int index)
        {
            var temp = BitConverter.GetBytes(value);
            data[index] = temp[0];
            data[index + 1] = temp[1];
        }

        public IEnumerable<byte> ToByteArray()
        {
            var data = new byte[LuidLenght];
            // Unlike ToString, fields are stored low byte first, matching the layout
            // SetLuidFromBytes reads, so this output can be passed back to it.
            AddShortToByteArray(this.SensorTypeID, data, 0);
            AddShortToByteArray(this.VendorID, data, 2);
            AddShortToByteArray(this.ModelID, data, 4);
            data[6] = this.instance;
            data[7] = (byte)this.flag;

            return data;
        }

        #endregion Overrides of Object
    }
}
