/*
 * Event data carrying a SensorRecord and, depending on the constructor, a LUID or a numeric ID.
 * The identifier that is not passed keeps its default value.
 */
using System;
using PelteRex.CommonResources.PNRHelpers;

namespace PelteRex.CommonResources 
{
    public class SensorRecordTransmittedEventArgs : EventArgs
    {
        public SensorRecordTransmittedEventArgs(SensorRecord sensorRecord)
        {
            SensorRecord = sensorRecord;
        }

        public SensorRecordTransmittedEventArgs(SensorRecord sensorRecord, LUID luid)
        {
            SensorRecord = sensorRecord;
            Luid = luid;
        }

        public SensorRecordTransmittedEventArgs(SensorRecord sensorRecord, uint id)
        {
            SensorRecord = sensorRecord;
            ID = id;
        }

        /// <summary>
        /// Gets or sets the received SensorRecord.
        /// </summary>
        /// <value>
        /// The received SensorRecord.
        /// </value>
        public SensorRecord SensorRecord { get; set; }
        /// <summary>
        /// Set only by the uint constructor; it stays zero otherwise.
        /// </summary>
        public uint ID { get; set; }
        /// <summary>
        /// Sensor ID.
        /// </summary>
        public LUID Luid { get; set; }
    }
}
