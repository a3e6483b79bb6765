using PelteRex.CommonResources;
using System.Xml.Serialization;

namespace PelteRex.CommonResources
{
    /// <summary>
    /// Holds a <see cref="SensorRecord"/> and its validated axis values
    /// </summary>
    public class ValidatedSensorRecord
    {
        /// <summary>
        /// Set only within the library, by ValidateAxis.
        /// </summary>
        public SensorRecord CorrespondingRecord { get; internal set; }

        /// <summary>
        /// Axis values in the order the header file defines, not the CSV column order.
        /// </summary>
        public double[] Data { get; internal set; }
    }
}
