/*
 * Reads PNR sensor format definitions from PNRSensorConfig.xml through XmlSerializer and keeps the
 * result in a lazily built static value. Refresh swaps in a new Lazy, so the next read of
 * PNRSensorDefinitions parses the file again. PNRSensors, SensorItem and DataField mirror the XML:
 * sensor items sit under the root element, each holds data field elements, and attributes are
 * bound to properties.
 */
namespace PelteRex.CommonResources.PNRHelpers
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Logging;

    public class PNRSensorFormatXMLParser
    {
        /// <summary>
        ///     file with definitions that major part of communication interface use
        /// </summary>
        private const string SENSOR_DEFINITION_FILE = "PNRSensorConfig.xml";

        /// <summary>
        ///     lazyyy single ton to make parsed definitions easy to access
        /// </summary>
        private static Lazy<PNRSensors> _lazyWrapper = new Lazy<PNRSensors>(ParsePNRSensors);

        /// <summary>
        ///     Property that makes sure that PNR sensor definitions are parsed only one time
        /// </summary>
        public static PNRSensors PNRSensorDefinitions
        {
            get
            {
                return PNRSensorFormatXMLParser._lazyWrapper.Value;
            }
        }

        /// <summary>
        /// cleares out force cache re reads from the file
        /// </summary>
        public static void Refresh()
        {
            // Instances returned earlier are not altered; only reads after this call see the new
            // parse.
            _lazyWrapper = new Lazy<PNRSensors>(ParsePNRSensors);
        }

        /// <summary>
        ///     static method that deserializes definition xml from the definition file
        /// </summary>
        /// <returns>brand new PNR sensor definitions</returns>
        private static PNRSensors ParsePNRSensors()
        {
            string filePath = SharedUtils.GetFullLocalPath(SENSOR_DEFINITION_FILE);

            // A missing file yields null definitions, and the Lazy keeps returning that null until
            // Refresh is called.
            if (!File.Exists(filePath))
            {
                return null;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(PNRSensors));

            PNRSensors result = null;
            // FileShare.ReadWrite lets the file be opened while another process has it open for
            // writing.
            using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(stream))
                {
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    xmlReader.XmlResolver = null;

                    try
                    {
                        result = (PNRSensors)serializer.Deserialize(xmlReader);
                    }
                    catch (Exception ex)
                    {
                        // Malformed XML, or an attribute that does not fit its property type, is
                        // logged and gives null instead of throwing to the caller.
                        Logger.GetInstace().LogErrorMessage("An error occurred parsing the PNRSensorConfig.xml file: {0}", ex.ToString());
                    }
                }
            }

            return result;
        }
    }

    [XmlRoot("PNRSensorFomrat")]
    [Serializable]
    public class PNRSensors
    {
        [XmlElement("SensorItem")]
        public SensorItem[] Sensors { get; set; }
    }

    public class SensorItem
    {
        private int? _id;

        [XmlElement("DataField")]
        public DataField[] DataFields { get; set; }

        [XmlAttribute("Description")]
        public string Description { get; set; }

        [XmlAttribute("SensorName")]
        public string SensorName { get; set; }

        [XmlAttribute("ID")]
        public string IdSTr { get; set; }
        
        /// <summary>
        /// Reads IdSTr as hexadecimal after RemoveHexPrefix, so 7B gives 123. The parsed value is
        /// cached; a null or empty IdSTr returns 0 without caching, and non-hex text makes
        /// int.Parse throw.
        /// </summary>
        public int ID
        {
            get
            {
                if (_id != null)
                {
                    return _id.Value;
                }
                
                if (string.IsNullOrEmpty(IdSTr))
                {
                    return 0;
                }
                
                _id = int.Parse(IdSTr.RemoveHexPrefix(), System.Globalization.NumberStyles.AllowHexSpecifier);
                
                return _id.Value;
            }

        }
    }

    public class DataField
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// A missing Exponent or Length attribute leaves the property at 0.
        /// </summary>
        [XmlAttribute("Exponent")]
        public int Exponent { get; set; }

        [XmlAttribute("Length")]
        public int Length { get; set; }

        [XmlAttribute("Unit")]
        public string Unit { get; set; }

        [XmlAttribute("Signedness")]
        public DataFieldSignedness Signedness { get; set; }
    }
}
