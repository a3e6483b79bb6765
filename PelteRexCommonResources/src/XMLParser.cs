/*
 * Defines the sensor, unit and state enums and the XML-serializable classes that describe sensors,
 * and loads the sensor definition data into them. XMLParser exposes each of three datasets through
 * a static property backed by Lazy, so the matching parse method runs on first access and its
 * result is reused afterwards. Generic sensor headers come from GenericSensorHeader.xml at the
 * path SharedUtils.GetFullLocalPath gives, and physical sensors come from
 * PhysicalSensorConfig.xml. Sensor information comes from an embedded resource string merged with
 * an optional GenericSensors.xml. Each SensorInfo derives its validity and read offset from its
 * registers once, on first use.
 */
namespace PelteRex.CommonResources
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml;
    using System.Xml.Serialization;
    using PelteRex.CommonResources.Properties;
    using Logging;

    //The following enum is used to index the unit data in UnitEnumArray. 
    //This description must be kept in sync with the XML and the UnitEnumArray
    public enum UnitsEnum
    {
        None = 0,
        /// <summary>
        /// Unknown shares 0 with None, so the next member, meters__sec2, gets 1 and the count
        /// continues from there.
        /// </summary>
        Unknown = None,
        meters__sec2,
        g0,
        mg0,
        meter__sec,
        km__hour,
        km,
        meter,
        cm,
        mm,
        nm,
        hrs,
        sec,
        ms,
        radian,
        degree,
        rad__sec,
        deg__sec,
        tesla,
        microTesla,
        miliTesla,
        milliGauss,
        gauss,
        celsius,
        fahrenheit,
        kelvin,
        Pascal,
        Bar,
        mBar,
        Standard_atmosphere,
        Technical_atmosphere,
        Torr,
        PSI,
        lux,
        presence,
        percentage,
        milliUVI,
        UVI,
        /// <summary>
        /// With Unknown sharing 0, binary ends up as 38; inserting a member anywhere above shifts
        /// every later value.
        /// </summary>
        binary
    }


    public enum SensorState
    {
        Ready,
        NotAvailable,
        NoData,
        Initializing,
        AccessDenied,
        Error,
        /// <summary>
        /// Pinned at 1000, apart from the other states, which count 0 to 5.
        /// </summary>
        Removed = 1000
    }

    //Sensor data types.
    public enum SensorDataType { Integer, Real, Boolean }

    //Interpolation type for beyond-band rate requests.
    public enum InterpolationType { None, Linear, NearestNeighbor, CubicSpline }

    public enum TypeOfDataMatching
    {
        CompareAgainstExpectedAverage,
        StartAtFirstData,
        UseInputStartTime,
        StartAtFirstNonConstant
    }

    public enum SensorApiType
    {
        WinRT,
        Win7, //Win8 platform, but impersonating a Win7 client
        Android,
        Other, //For example host built-in sensor implementation
        Win10RT //Win10
    }

    public enum CustomSensorOsType
    {
        Windows,
        Android
    }

    public enum SensorType
    {
        None = 0,
        Accelerometer = 1,

        /// <summary>
        /// Description gives a display name differing from the member name; members without it
        /// carry no such attribute.
        /// </summary>
        [Description("Gyroscope")]
        Gyro = 2,

        [Description("ALS")]
        AmbientLight = 3,

        Pressure = 4,

        [Description("Magnetometer")]
        Magnometer = 5,
        Proximity = 6,

        //New Win8 sensors
        UV = 7,

        [Description("Compass")]
        Compass2D = 8,
        Inclinometer = 9,

        [Description("Orientation")]
        DeviceOrientation = 10,
        Temperature = 11,
        Humidity = 12,
        Compass = 13,
        SimpleOrientation = 14,
        HumanPresence = 15,

        //////Win8 Generic sensors.
        Position = 16,
        TimeStamp = 17,
        Custom = 18,
        Generic = 19,
        Activity = 20, // Person vitals

        //Win10 Sensors
        Altimeter = 21,
        Barometer = 22,
        CompassWin10 = 23,
        Pedometer = 24,
        LinearAccelerometer = 25,
        Gravity = 26,
        RelativeOrientation = 27,
        GeomagneticOrientation = 28,
        /// <summary>
        /// Takes 29, one after GeomagneticOrientation, and each back-end name below continues the
        /// count, so Accelerometer3D is 30; inserting a member above shifts all later values.
        /// </summary>
        Unknown,

        // Names the Win7, WinRT and Win10 sensor back ends use.
        Accelerometer3D,
        Gyrometer3D,
        Gyrometer,
        Magnetometer3D,
        Magnetometer,
        Inclinometer3D,
        INCLINOMETER,
        Orientation,
        OrientationSensor,
        SimpleDeviceOrientation,
        AggregatedSimpleDeviceOrientation,
        RelativeOrientation3D,
        LinearAccelerometer3D,
        LinearAccelerationVector,
        Gravity3D,
        CalibratedGravityVector,
        GameRotationVector,
        VECTOR_SENSOR_OR_COMPUTED,
        PressureBarometer,
        TemperatureAmbient,
        LIGHT_SENSOR,
        ProximitySensor,
        PresenceDetection,
        ActivitySensor,
        Walking,
        Still,
        SerialPortNMEA,
        SmartPhone,
        SmartAllCustom
    }

    /// <summary>
    /// One Sensor element of the sensors-information XML; its three derived properties share a
    /// single lazy Update pass over the registers.
    /// </summary>
    [Serializable]
    [XmlType("Sensor")]
    public class SensorInfo
    {
        /// <summary>
        /// Meaningful only after Update has run; every public property that reads it calls Update
        /// first.
        /// </summary>
        private bool _valid = true;

        /// <summary>
        /// Set once Update has computed the cached values and never reset, so changing
        /// ReadRegisters or MultiReadNoRegisterAddresses after the first read of a derived property
        /// does not change the results.
        /// </summary>
        private bool _isUpdated;

        private int _offset;

        private bool _isNoRegisters;

        [XmlAttribute("type")]
        public SensorType Type { get; set; }

        [XmlAttribute("sensorAddress")]
        public string Address { get; set; }

        [XmlAttribute("model")]
        public string Name { get; set; }

        /// <summary>
        /// Specifies the set of the addresses that are to be read when a sensor data read is requested.
        /// </summary>
        [XmlArray("ReadRegisters")]
        [XmlArrayItem("Register")]
        public Register[] ReadRegisters { get; set; }

        /// <summary>
        /// The set of the registers that represents the sensor data.
        /// </summary>
        [XmlArray("ValueRegisters")]
        [XmlArrayItem("Register")]
        public Register[] ValueRegisters { get; set; }

        /// <summary>
        /// Each address is read and parsed according to the Sensor Header. This element simplifies the definition of a read to multiple registers.
        /// </summary>
        [XmlArray("MultiReadNoRegisterAddresses")]
        [XmlArrayItem("Address")]
        public string[] MultiReadNoRegisterAddresses { get; set; }

        /// <summary>
        /// Indicates whether the header MSB is to be cleared
        /// </summary>
        [XmlAttribute("clearMsb")]
        public bool ClearMsb { get; set; }


        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                Update();
                return _valid;
            }
        }

        /// <summary>
        /// Count of the excluded registers at the start of ReadRegisters, that is, how many leading
        /// entries to skip; 0 when the sensor is invalid or has no registers.
        /// </summary>
        [XmlIgnore]
        public int FirstReadOffset
        {
            get
            {
                Update();
                return _offset;
            }
        }

        [XmlIgnore]
        public bool IsNoRegisters
        {
            get
            {
                Update();
                return _isNoRegisters;
            }
        }

        /// <summary>
        /// With no read registers, the sensor is valid only when MultiReadNoRegisterAddresses has
        /// entries, and it is then marked as no-register with offset 0. Otherwise excluded
        /// registers must form an unbroken run from index 0. For example, Excluded flags [true,
        /// true, false] give an offset of 2, while [false, true] fail because index 1 differs from
        /// the run count 0.
        /// </summary>
        private void Update()
        {
            if (_isUpdated) {
                return;
            }

            if ((ReadRegisters == null) || (ReadRegisters.Length == 0)) {
                if ((MultiReadNoRegisterAddresses == null) || (MultiReadNoRegisterAddresses.Length == 0)) {
                    _valid = false;
                    _isUpdated = true;
                    return;
                }

                _isNoRegisters = _valid = true;
                _offset = 0;
                _isUpdated = true;
                return;
            }

            var maxExclusiveConsecutive = 0;
            _offset = 0;
            for (var i = 0; i < ReadRegisters.Length; i++) {
                if (ReadRegisters[i].Excluded) {
                    // An excluded register is accepted only when every entry before it was also
                    // excluded, which holds exactly when the run count equals its index.
                    if ((i != 0) && (maxExclusiveConsecutive != i)) {
                        _valid = false;
                        _isUpdated = true;
                        return;
                    }

                    maxExclusiveConsecutive++;
                }
            }

            _valid = true;
            _offset = maxExclusiveConsecutive;
            _isUpdated = true;
        }
    }

    /// <summary>
    /// One Sensor entry of the physical sensor XML; the serializer calls this constructor before
    /// filling attributes, so Signedness stays Signed when the attribute is absent.
    /// </summary>
    [Serializable]
    public class PhysicalSensor
    {
        /// <summary>
        /// Caches the ID after its first successful parse, so later changes to IdSTr are not picked
        /// up.
        /// </summary>
        private int? _id;

        public PhysicalSensor()
        {
            Signedness = AxesSignedness.Signed;
        }

        [XmlAttribute("Type")]
        public SensorType Type { get; set; }

        /// <summary>
        /// Gets or sets the sensor ID in string format
        /// </summary>
        /// <value> Sensor ID accessible as int property (property - <code>ID</code>)</value>
        [XmlAttribute("ID")]
        public string IdSTr { get; set; }

        /// <summary>
        /// Whatever RemoveHexPrefix leaves is read as hexadecimal, so a remaining "10" gives 16 and
        /// "FFFFFFFF" gives -1. An empty or null IdSTr yields 0 without caching, and non-hex text
        /// throws FormatException on every read.
        /// </summary>
        public int ID
        {
            get
            {
                if (_id != null) {
                    return _id.Value;
                }

                if (string.IsNullOrEmpty(IdSTr)) {
                    return 0;
                }

                _id = int.Parse(IdSTr.RemoveHexPrefix(), System.Globalization.NumberStyles.AllowHexSpecifier);
                return _id.Value;
            }
        }

        [XmlAttribute("Exponent")]
        public int Exponent { get; set; }

        [XmlAttribute("AxisCount")]
        public int AxisCount { get; set; }

        [XmlAttribute("Signedness")]
        public AxesSignedness Signedness { get; set; }
    }

    /// <summary>
    /// One Register element; excluded registers at the start of a sensor's ReadRegisters determine
    /// its FirstReadOffset.
    /// </summary>
    [Serializable]
    public class Register
    {
        [XmlAttribute("registerAddress")]
        public string Address { get; set; }

        [XmlAttribute("Excluded")]
        public bool Excluded { get; set; }

        /// <summary>
        /// The default value of the register. This value will be initialized in the register when the bus initialization procedure is executed.
        /// </summary>
        [XmlAttribute("defaultValue")]
        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// Root element in no namespace; each Sensor child directly under it becomes one SensorInfo,
    /// because XmlElement on an array means no wrapper element.
    /// </summary>
    [Serializable]
    [XmlRoot("SensorsInformation", IsNullable = true, Namespace = "")]
    public class StreamXmlList
    {
        [XmlElement("Sensor")]
        public SensorInfo[] SensorsInfo { get; set; }
    }

    /// <summary>
    /// Root element whose direct Sensor children each become one PhysicalSensor.
    /// </summary>
    [Serializable]
    [XmlRoot("PhysicalSensors")]
    public class PhysicalSensors
    {
        [XmlElement("Sensor")]
        public PhysicalSensor[] Sensors { get; set; }
    }

    public static class XMLParser
    {
        private const string SensorDefinitionFile = "GenericSensorHeader.xml";
        private const string PhysicalSensorDefinitionFile = "PhysicalSensorConfig.xml";

        /// <summary>
        /// The default Lazy mode runs each parse once even under concurrent first access and caches
        /// the result, including null for a missing file; an exception thrown by the parse is
        /// cached too and rethrown on each access.
        /// </summary>
        private static readonly Lazy<GenericSensorHeaderList> SensorHeaderLazyWrapper = new Lazy<GenericSensorHeaderList>(ParseGenericSensorHeaders);
        private static readonly Lazy<StreamXmlList> StreamXmlListInstanceLazyWrapper = new Lazy<StreamXmlList>(ParseSensorsInformation);
        private static readonly Lazy<PhysicalSensors> PhysicalSensorLazyWrapper = new Lazy<PhysicalSensors>(ParsePhysicalSensors);

        public static GenericSensorHeaderList GenericSensorHeaders
        {
            get { return SensorHeaderLazyWrapper.Value; }
        }

        public static StreamXmlList SensorInformation
        {
            get { return StreamXmlListInstanceLazyWrapper.Value; }
        }

        /// <summary>
        /// Returns null when the file is missing or fails to deserialize, and the error is logged;
        /// only a successfully read list gets ParseUnitSets.
        /// </summary>
        private static GenericSensorHeaderList ParseGenericSensorHeaders()
        {
            var headerFile = SharedUtils.GetFullLocalPath(SensorDefinitionFile);
            
            if (!File.Exists(headerFile)) {
                return null;
            }

            var serializer = new XmlSerializer(typeof(GenericSensorHeaderList));
            GenericSensorHeaderList result = null;
            using (var fileStream = File.Open(headerFile, FileMode.Open, FileAccess.Read)) {
                using (var xmlReader = new XmlTextReader(fileStream)) {
                    // A null XmlResolver stops the reader from fetching external entities or DTDs
                    // referenced by the file.
                    xmlReader.XmlResolver = null;
                    try {
                        result = (GenericSensorHeaderList)serializer.Deserialize(xmlReader);
                    }
                    catch (Exception ex) {
                        Logger.GetInstace().LogErrorMessage("An error occurred parsing the CustomSensorConfig.xml file: {0}", ex.ToString());
                    }
                }
            }

            if (result != null) {
                result.ParseUnitSets();
            }

            return result;
        }

        /// <summary>
        /// The built-in list is parsed from the Resource.SensorsAddresses string, then sensors from
        /// an optional GenericSensors.xml in the current directory are appended. Deserialization
        /// errors are not caught here, so they reach the Lazy and are cached.
        /// </summary>
        private static StreamXmlList ParseSensorsInformation()
        {
            var serializer = new XmlSerializer(typeof(StreamXmlList));
            StreamXmlList sensorsList;
            using (var memStream = new MemoryStream()) {
                using (var streamWriter = new StreamWriter(memStream)) {
                    streamWriter.Write(Resource.SensorsAddresses);
                    streamWriter.Flush();
                    // Rewinding is needed because writing leaves the position at the end, where
                    // the reader would find no XML.
                    memStream.Position = 0;

                    using (var xmlReader = new XmlTextReader(memStream)) {
                        sensorsList = (StreamXmlList)serializer.Deserialize(xmlReader);
                    }
                }
            }

            if (File.Exists("GenericSensors.xml")) {
                using (var fileStream = new FileStream("GenericSensors.xml", FileMode.Open, FileAccess.Read)) {
                    // Create an XmlReader
                    using (var xmlReader = new XmlTextReader(fileStream)) {
                        xmlReader.XmlResolver = null;
                        // The merged array lists the built-in sensors first and then those from
                        // the file, with duplicates kept.
                        var genericSensorsList = (StreamXmlList)serializer.Deserialize(xmlReader);

                        // Merge both lists
                        sensorsList.SensorsInfo = sensorsList.SensorsInfo.Concat(genericSensorsList.SensorsInfo).ToArray();
                    }
                }
            }

            return sensorsList;
        }

        public static PhysicalSensors PhysicalSensors
        {
            get { return PhysicalSensorLazyWrapper.Value; }
        }

        /// <summary>
        /// Reads PhysicalSensorConfig.xml relative to the current directory; null when the file is
        /// missing or malformed, with the parse error logged in the latter case.
        /// </summary>
        private static PhysicalSensors ParsePhysicalSensors()
        {
            if (!File.Exists(PhysicalSensorDefinitionFile)) {
                return null;
            }

            var serializer = new XmlSerializer(typeof(PhysicalSensors));
            PhysicalSensors result = null;
            using (var fileStream = File.Open(PhysicalSensorDefinitionFile, FileMode.Open, FileAccess.Read)) {
                using (var xmlReader = new XmlTextReader(fileStream)) {
                    xmlReader.XmlResolver = null;
                    try {
                        result = (PhysicalSensors)serializer.Deserialize(xmlReader);
                    }
                    catch (Exception ex) {
                        Logger.GetInstace().LogErrorMessage("An error occurred parsing the PhysicalSensorConfig.xml file: {0}", ex.ToString());
                    }
                }
            }

            return result;
        }
    }
}
