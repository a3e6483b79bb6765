using System.Collections.Generic;
using System.Xml.Serialization;

namespace SensorViewer.Common.Configs
{
    /// <summary>
    /// Per-sensor chart settings, stored under SensorConfig.Plot.
    /// </summary>
    public class PlotConfig : Config
    {
        /// <summary>
        /// List of Axes that should be disabled in Charts (e.g. if sensor doesn't provide data for them)
        /// </summary>
        /// <value>
        /// The Axes should have names like "X","Y" and "Z"
        /// </value>
        [XmlArray()]
        [XmlArrayItem(ElementName = "Axis")]
        public List<string> DisabledAxesInChart { get; set; }
    }
}
