namespace PelteRex.CommonResources.PNRHelpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PelteRex.CommonResources.Sensors;

    /// <summary>
    ///     This class represents PNR message binary structure of Luid, Timestamp and Usage Data.
    /// </summary>
    public class PNRMessage
    {
        /// <summary>
        ///     Start ofsset of the property
        /// </summary>
        public const int LUID_POSITION = 1;

        /// <summary>
        ///     Start ofsset of the property
        /// </summary>
        public const int TIME_STAMP_POSITION = 9;

        /// <summary>
        ///     Timestamp Byte Length
        /// </summary>
        public const int TIME_STAMP_LENGHT = 8;

        /// <summary>
        ///     Start ofsset of the property and all others;
        /// </summary>
        public const int SENSOR_DATA_POSITION = 17;

        /// <summary>
        ///     Message Relying Protocol ID
        /// </summary>
        public LUID Luid { get; private set; }

        /// <summary>
        ///     Timestamp
        /// </summary>
        public ulong MicroSeconds { get; private set; }

        /// <summary>
        ///     Sensor physical sensor Readings in byte array
        /// </summary>
        public List<byte> Data { get; private set; }

        /// <summary>
        ///     Constructs the object from whole message byte array
        /// </summary>
        /// <param name="data">message bytes of PNR data message</param>
        public PNRMessage(byte[] data)
        {
            // Layout: byte 0 is the total length, 1-8 the LUID, 9-16 the timestamp, from 17 the
            // sensor data; byte 0 is not read here.
            Luid = new LUID(data.SubArray(LUID_POSITION, LUID.LuidLenght));
            // BitConverter uses the machine byte order, which must match the writer;
            // ConvertToByteArray uses the same call.
            MicroSeconds     = BitConverter.ToUInt64(data.SubArray(TIME_STAMP_POSITION, TIME_STAMP_LENGHT), 0);
            // Inputs shorter than 17 bytes give a negative length that wraps when cast to uint.
            Data             = data.SubArray(SENSOR_DATA_POSITION, (uint)(data.Length - SENSOR_DATA_POSITION)).ToList();
        }

        /// <summary>
        ///     Constructs the objects by copying it and replacing timestamp
        /// </summary>
        /// <param name="other">Original object</param>
        /// <param name="microSeconds">New timestamp</param>
        public PNRMessage(PNRMessage other, ulong microSeconds)
        {
            Luid         = other.Luid;
            MicroSeconds = microSeconds;
            // Shares the same Data list object, so changes through one message show in the other.
            Data         = other.Data;
        }

        /// <summary>
        ///     Constructs a PNRMessage from record
        /// </summary>
        /// <param name="sensorRecord">Record with each element as sensor reading</param>
        /// <param name="luid">Luid</param>
        /// <param name="sensorInfo">From which physical sensor does the Luid belong to and what Data Fields it has</param>
        internal PNRMessage(SensorRecord sensorRecord, LUID luid, PhysicalSensor sensorInfo)
        {
            if (sensorInfo == null)
            {
                throw new NotSupportedException($"The sensor from typeID {luid.SensorTypeID} not supported for PNR parsing.");
            }

            Luid = luid;

            // Milliseconds scaled to microseconds; for example 12.5 ms gives 12500.
            MicroSeconds = Convert.ToUInt64(sensorRecord.MilliSeconds * 1000);

            AbstractSensor createSensor = SensorFactory.Factory(sensorInfo.Type);

            Data = new List<byte>();

            // Data bytes follow the order of the factory's register list, not the record's column
            // order.
            foreach (String fundemntalValue in createSensor.Registers)
            {
                bool notFound = true;

                Metadata metadata = sensorRecord.Metadata.FirstOrDefault();

                if (metadata == null)
                {
                    throw new Exception("Sensor Record need to have metadata!");
                }

                for (int i = 0; i < metadata.DataFields.Length; i++)
                {
                    string modifiedDataField = metadata.DataFields[i];

                    if (!string.IsNullOrEmpty(modifiedDataField))
                    {
                        modifiedDataField = modifiedDataField.Trim();

                        // Compared after trimming but case-sensitively; a column that appears
                        // twice adds its bytes twice.
                        if (modifiedDataField.Equals(fundemntalValue))
                        {
                            Data.AddRange(PNRFormatParsing.TransformValuesToBinary(sensorRecord.Data[i], sensorInfo).ToArray());
                            notFound = false;
                        }
                    }
                }

                if (notFound)
                {
                    throw new Exception("Sensor Record missing one of fundemental value");
                }
            }
        }

        public byte[] ConvertToByteArray()
        {
            // The length prefix is a single byte, so a message over 255 bytes wraps; for example 6
            // data bytes give 17 + 6 = 23.
            var value = new List<byte> { (byte)(SENSOR_DATA_POSITION + Data.Count) };

            value.AddRange(Luid.ToByteArray());

            value.AddRange(BitConverter.GetBytes(MicroSeconds));

            value.AddRange(Data);

            return value.ToArray();
        }
    }
}
