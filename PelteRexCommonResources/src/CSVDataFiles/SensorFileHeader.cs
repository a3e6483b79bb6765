/*
 * Holds one parsed CSV header's kind, sensor, axis, unit and id, while ToString returns the raw
 * header text it came from.
 */
namespace PelteRex.CommonResources.CSVDataFiles
{
    internal class SensorFileHeader
    {
        #region Header type enumeration

        public enum HeaderType
        {
            /// <summary>
            /// The explicit 0 makes SensorAxis the enum's default value.
            /// </summary>
            SensorAxis = 0,
            Timestamp,
            Unknown
        }

        #endregion

        public HeaderType TypeOfHeader { get; private set; }        
        public string TypeOfSensor { get; private set; }
        public string Axis { get; private set; }
        public string Unit { get; private set; }
        /// <summary>
        /// Defaults to 0 when the constructor gets no id, as for timestamp and Unknown headers.
        /// </summary>
        public int ID { get; private set; }
        private readonly string _originalRepresentation;

        public SensorFileHeader(string caption, HeaderType typeOfHeader, string typeOfSensor, string axis, string unit, int id = 0)
        {
            _originalRepresentation = caption;
            TypeOfHeader = typeOfHeader;
            TypeOfSensor = typeOfSensor;
            Axis = axis;
            Unit = unit;
            ID = id;
        }

        public override string ToString()
        {
            return _originalRepresentation;
        }
    }
}
