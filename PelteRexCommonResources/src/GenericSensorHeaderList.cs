using System.Linq;
using System.Xml.Serialization;

namespace PelteRex.CommonResources
{
    /// <summary>
    /// Collection of Sensor Headers coming from CSV files
    /// </summary>
    [System.Serializable]
    [XmlRoot("SensorTypes")]
    public class GenericSensorHeaderList
    {
        /// <summary>
        /// Gets or sets the list of generic Sensor Headers
        /// </summary>
        [XmlArrayItem("UnitSet")]
        [XmlArray("Units")]
        public UnitSet[] UnitSets { get; set; }

        /// <summary>
        /// Gets or sets the list of Sensor Types and Column Headers
        /// </summary>
        [XmlArrayItem("Sensor")]
        [XmlArray("Sensors")]
        public SensorHeader[] SensorHeaders { get; set; }

        /// <summary>
        /// UnitSet is [XmlIgnore], so links from each axis to its unit set exist only after this
        /// runs on a deserialized list. An axis whose key matches no UnitSet gets null.
        /// </summary>
        internal void ParseUnitSets()
        {
            foreach (var axis in SensorHeaders.SelectMany(sensorHeader => sensorHeader.Axes))
            {
                // Local copy so the lambda does not capture the foreach variable. The lambda runs
                // at once inside FirstOrDefault.
                var axis1 = axis;
                axis.UnitSet = UnitSets.FirstOrDefault(unitSet => unitSet.Key == axis1.UnitSetKey);
            }
        }
    }

    /// <summary>
    /// Sensor Header Used to Convert the XML File
    /// </summary>
    [System.Serializable]
    public class SensorHeader
    {
        /// <summary>
        /// Gets or sets the Sensor Type
        /// </summary>
        [XmlAttribute("Type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets all the possible Headers
        /// </summary>
        [XmlArrayItem("Header")]
        [XmlArray("PossibleHeaders")]
        public string[] Headers { get; set; }

        /// <summary>
        /// Gets or sets the collection of possible Axes
        /// </summary>
        [XmlArray("PossibleAxes")]
        [XmlArrayItem("Axis")]
        public Axis[] Axes { get; set; }
    }

    /// <summary>
    /// Axis Used to parse the known Axes of a Sensor Type
    /// </summary>
    [System.Serializable]
    public class Axis
    {
        /// <summary>
        /// Gets or sets the name of the Axis
        /// </summary>
        [XmlText]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Unit Set Key
        /// </summary>
        [XmlAttribute("unitSet")]
        public string UnitSetKey { get; set; }

        /// <summary>
        /// Gets or sets the SupportedNames for this Axis as a csv
        /// </summary>
        [XmlAttribute("supportedNames")]
        public string SupportedNamesXml { get; set; }

        /// <summary>
        /// Gets the list of SupportedNames normalized for this Axis
        /// </summary>
        public string[] SupportedNames
        {
            get
            {
                // Both ';' and ',' separate names, and empty entries are dropped. For example,
                // "a;;b,c" gives a, b and c. A new array is built on every read.
                return string.IsNullOrEmpty(SupportedNamesXml)
                    ? new string[] {}
                    : SupportedNamesXml.Split(_delimeters, System.StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Gets or sets whether this Axis is mandatory for the data provider
        /// </summary>
        [XmlAttribute("DPMandatory")]
        public bool DPMandatory { get; set; }

        /// <summary>
        /// Gets a reference to the unit set
        /// </summary>
        [XmlIgnore]
        public UnitSet UnitSet { get; internal set; }

        /// <summary>
        /// Instance field, so every Axis holds its own delimiter array.
        /// </summary>
        private readonly char[] _delimeters = {';', ','};
    }

    /// <summary>
    /// Unit Set Used to Describe Expected Units
    /// </summary>
    [System.Serializable]
    public class UnitSet
    {
        /// <summary>
        /// Gets or sets the Unit Set key
        /// </summary>
        [XmlAttribute("key")]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the base unit
        /// </summary>
        [XmlAttribute("BaseUnit")]
        public string BaseUnit { get; set; }

        /// <summary>
        /// Gets or sets the base Windows unit
        /// </summary>
        /// <remarks>
        /// The units are the generic values.  Some of those values are not identical to the values that
        /// Windows exposes in their Sensor Data Provider API.  We need to account for these differences.
        /// </remarks>
        [XmlAttribute("BaseWindowsUnit")]
        public string BaseWindowsUnit { get; set; }

        /// <summary>
        /// Gets or sets the list of units
        /// </summary>
        [XmlElement("Unit")]
        public Unit[] Units { get; set; }

        /// <summary>
        /// Gets the base unit <see cref="Unit"/>
        /// </summary>
        /// <param name="useWindows">Indicates whether to use the Windows <see cref="BaseWindowsUnit"/> (true) or the <see cref="BaseUnit"/> (false)</param>
        /// <returns>A <see cref="Unit"/> instance that is the base unit</returns>
        public Unit GetBaseUnit(bool useWindows)
        {
            // The choice of name decides which of the two naming schemes is looked up in Units.
            var name = useWindows ? BaseWindowsUnit : BaseUnit;
            // Returns null when no Unit has exactly that name. The comparison is case-sensitive.
            return Units.FirstOrDefault(u => u.Name == name);
        }
    }

    /// <summary>
    /// Unit class that gives a name and a mapping
    /// </summary>
    [System.Serializable]
    public class Unit
    {
        /// <summary>
        /// Gets or sets the unit that mapsTo this unit
        /// </summary>
        [XmlAttribute("mapto")]
        public string MapTo { get; set; }

        /// <summary>
        /// Gets or sets the unit name
        /// </summary>
        [XmlText()]
        public string Name { get; set; }

        /// <summary>
        /// Override ToString() to facilitate using this as a display item in UI
        /// </summary>
        /// <returns><see cref="Name"/></returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
