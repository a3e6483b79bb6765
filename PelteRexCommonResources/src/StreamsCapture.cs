using System;
using System.IO;
using System.Linq;
using PelteRex;

namespace PelteRex.CommonResources
{   
    /// <summary>
    /// Instance of Sensor Data
    /// </summary>
    public class SensorData
    {   
        /// <summary>
        /// The X Value
        /// </summary>
        public double? X { get; set; }

        /// <summary>
        /// The Y Value
        /// </summary>
        public double? Y { get; set; }

        /// <summary>
        /// The Z Value
        /// </summary>
        public double? Z { get; set; }

        /// <summary>
        /// The W value
        /// </summary>
        public double? W { get; set; }

        /// <summary>
        /// The time the Sensor was updated
        /// </summary>
        public DateTime EventTime { get; set; }
    }

    /// <summary>
    /// Stream class representing the Capture Stream Object
    /// </summary>
    public class Streams
    {
        /// <summary>
        /// Gets or sets the unique ID of the Object
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name of the Sensor Stream
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Sensor Stream Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the Sensor Type of this Capture Stream
        /// </summary>
        public string SensorType { get; set; }

        /// <summary>
        /// Gets or sets the Duration of the CaptureSession that matches this StreamID.
        /// <para>Duration may be in error if the Sensor's Readings were not all contained with the duration, such as setting burst rate on the sensor.</para>
        /// </summary>
        public float Duration { get; set; }

        /// <summary>
        /// ToString method that will allow you to print the Object by simply printing the object variable.
        /// <para><code>console.WriteLine(Streams);</code> will print the Name variable from the Streams Object!</para>
        /// </summary>
        /// <returns>Name of the Sensors</returns>
        public override string ToString()
        {
            // Returns Name unchanged, so a stream with no Name prints as an empty line or null
            // rather than its Id. Printing a Streams instance directly relies on this override. If
            // the text shown for a stream needs to change, change it here.
            return Name;
        }
    }
}
