/*
 * Loads custom sensor definitions from CustomSensorConfig.xml, found beside the executing
 * assembly, and exposes them as a lazily parsed static value. The classes below map the file's
 * elements and attributes for XmlSerializer. The file is parsed at most once per Lazy instance, on
 * the first read of SensorDefinitions. Refresh replaces that instance so the next read parses the
 * file again. A missing file, or a file that fails to deserialize, yields null, and a parse error
 * is logged.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Logging;

namespace PelteRex.CommonResources
{
    public class CustomSensorXMLParser
    {
        private const string SENSOR_DEFINITION_FILE = "CustomSensorConfig.xml";

        /// <summary>
        /// Retrieves the contents of the sensor definition XML file
        /// </summary>
        public static SensorDefs SensorDefinitions => _lazyWrapper.Value;

        /// <summary>
        /// reloads sensor XMLS
        /// </summary>
        public static void Refresh()
        {
            // Does not parse now; the new Lazy parses the file on the next SensorDefinitions read.
            _lazyWrapper = new Lazy<SensorDefs>(ParseCustomSensors);
        }

        /// <summary>
        /// Lazy's default thread-safety mode runs ParseCustomSensors only once even when several
        /// threads read SensorDefinitions together.
        /// </summary>
        private static Lazy<SensorDefs> _lazyWrapper = new Lazy<SensorDefs>(ParseCustomSensors);

        private static SensorDefs ParseCustomSensors()
        {
            var fullFilePath = SharedUtils.GetFullLocalPath(SENSOR_DEFINITION_FILE);
            if (!File.Exists(fullFilePath))
            {
                // A missing file gives null, and Lazy keeps that null until Refresh is called.
                return null;
            }

            var serializer = new XmlSerializer(typeof(SensorDefs));
            SensorDefs sensorDefinitions = null;
            using (var fs = File.Open(fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var reader = new XmlTextReader(fs))
            {
                try
                {
                    sensorDefinitions = (SensorDefs)serializer.Deserialize(reader);
                }
                catch (Exception ex)
                {
                    // Deserialization errors are logged rather than thrown, so callers receive
                    // null.
                    Logger.GetInstace().LogErrorMessage("An error occurred parsing the CustomSensorConfig.xml file: {0}", ex.ToString());
                }
            }

            return sensorDefinitions;
        }
    }

    [XmlRoot("sensors_def")]
    public class SensorDefs
    {
        [XmlElement(@"custom_sensors")]
        public CustomSensors CustomSensors { get; set; }

        /// <summary>
        /// Has no XmlElement attribute, so it is matched by the element name ShorterAxisNameConfig.
        /// </summary>
        public ShorterAxisNameConfig ShorterAxisNameConfig { get; set; }
    }

    public class CustomSensors
    {
        [XmlElement(ElementName = "sensor")]
        public CustomSensorList[] CustomSensorsArray { get; set; }
    }

    public class ShorterAxisNameConfig
    {
        public bool RemoveDefaultStringsFromAxis { get; set; }

        [XmlArrayItem("string")]
        public System.Collections.Generic.List<string> DefaultStringsToRemove { get; set; }
    }

    public class CustomSensorList
    {
        /// <summary>
        /// Returned by SensorID for Android sensors whose id attribute is missing or empty.
        /// </summary>
        public const string ID_UNKNOWM = "0xFFF";
        string _sensorId;

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("id")]
        public string SensorID {
            get {
                // The stored id is returned unless it is empty and the OS type is Android. For
                // example, an Android sensor without an id gives "0xFFF", while a Windows sensor
                // without one gives the empty or null value as stored.
                if (!string.IsNullOrEmpty(this._sensorId) || this.SupportedSystemType != CustomSensorOsType.Android)
                {
                    return this._sensorId;
                }
                else
                {
                    return ID_UNKNOWM;
                }
            }
            set {
                this._sensorId = value;
            }
        }

        [XmlAttribute("osType")]
        public string SupportedSystemTypeXmlString { get; set; }

        [XmlArray("fields"), XmlArrayItem("field")]
        public Field[] Fields { get; set; }

        [XmlIgnore]
        public CustomSensorOsType SupportedSystemType
        {
            get
            {
                // A missing or unrecognised osType attribute counts as Windows; parsing ignores
                // case, so "android" matches Android.
                if (string.IsNullOrEmpty(this.SupportedSystemTypeXmlString))
                {
                    return CustomSensorOsType.Windows;
                }

                CustomSensorOsType customSensorOsType;
                if (!Enum.TryParse(this.SupportedSystemTypeXmlString, true, out customSensorOsType))
                {
                    return CustomSensorOsType.Windows;
                }

                return customSensorOsType;
            }
        }
    }

    public class Field
    {
        [XmlAttribute("friendly_name")]
        public string FriendlyName { get; set; }

        [XmlAttribute("field_raw_name")]
        public string FieldRawName { get; set; }

        [XmlAttribute("units")]
        public string Units { get; set; }
    }
}
