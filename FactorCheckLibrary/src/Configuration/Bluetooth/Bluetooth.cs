/*
 * Holds the serializable settings that describe Bluetooth hardware: driver entries with error and
 * warning version thresholds, a card record with hardware IDs, drivers and operating systems, and
 * operating system versions with a separate UBR number. System.Version values sit in XmlIgnore
 * properties and reach XML only through string twin properties. Each twin formats its version on
 * write and parses it on read, so a missing or empty element leaves the version null. The card
 * record derives from FactorItem, which lets a FactorOutputMessage carry it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using AuthenticateCheck.Common;

namespace FactorCheckLibrary.Configuration.Bluetooth
{
    /// <summary>
    /// One driver entry holds a name and two version thresholds read from XML. The detected version
    /// set by the two-argument constructor is never written to XML.
    /// </summary>
    public class DriverInfo
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor because the class also declares
        /// another one; it leaves all versions null.
        /// </summary>
        public DriverInfo()
        { }

        public DriverInfo(string driverName, System.Version driverVersion)
        {
            DriverName = driverName;
            RealDriverVersion = driverVersion;
        }

        public string DriverName { get; set; }
        /// <summary>
        /// Not serialized and has no string twin, so this value exists only in memory after the
        /// constructor or a caller sets it.
        /// </summary>
        [XmlIgnore]
        public System.Version RealDriverVersion { get; set; }

        [XmlIgnore]
        public System.Version DriverVersionError { get; set; }
        /// <summary>
        /// String twin of DriverVersionError for XML. A null version writes an empty element, and
        /// on read an empty or missing value leaves the version untouched, so null survives a round
        /// trip. "1.2.3" parses to a three-part Version. Text that is not a version makes the
        /// System.Version constructor throw, which fails deserialization.
        /// </summary>
        [XmlElement("DriverVersionError")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string driverVersionError
        {
            get
            {
                if (DriverVersionError == null)
                    return string.Empty;

                return DriverVersionError.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    DriverVersionError = new System.Version(value);
                }
            }
        }

        [XmlIgnore]
        public System.Version DriverVersionWarning { get; set; }
        /// <summary>
        /// Uses the same string twin scheme as driverVersionError, for the warning threshold.
        /// </summary>
        [XmlElement("DriverVersionWarning")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string driverVersionWarning
        {
            get
            {
                if (DriverVersionWarning == null)
                    return string.Empty;

                return DriverVersionWarning.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    DriverVersionWarning = new System.Version(value);
                }
            }
        }
    }

    /// <summary>
    /// Record for a detected Bluetooth card. The hardware ID, driver and operating system lists
    /// start empty, but their setters accept null, so a list may be missing.
    /// </summary>
    public class BluetoothWirelessCard : FactorItem
    {
        private List<string> hardwareIDs = new List<string>();
        private string bluetoothName = "Intel(R) Wireless Bluetooth(R)";
        private List<DriverInfo> drivers = new List<DriverInfo>();
        private List<OperatingSystemVersion> operatingSystems = new List<OperatingSystemVersion>();

        /// <summary>
        /// Each ID is written as its own HardwareID element.
        /// </summary>
        [XmlArrayItem(ElementName = "HardwareID")]
        public List<string> HardwareIDs { get => hardwareIDs; set => hardwareIDs = value; }

        /// <summary>
        /// Enabled and ConfigManagerErrorCode are left out of XML.
        /// </summary>
        [XmlIgnore]
        public bool Enabled { get; set; }
        [XmlIgnore]
        public uint ConfigManagerErrorCode { get; set; }

        public string BluetoothName { get => bluetoothName; set => bluetoothName = value; }

        /// <summary>
        /// Each driver entry is written under the item name RequiredDrivers, the same name
        /// BluetoothFactor uses.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(ElementName = "RequiredDrivers")]
        public List<DriverInfo> Drivers { get => drivers; set => drivers = value; }

        [XmlArray]
        [XmlArrayItem(ElementName = "OS")]
        public List<OperatingSystemVersion> OperatingSystems { get => operatingSystems; set => operatingSystems = value; }
    }

    /// <summary>
    /// An operating system version paired with a UBR number that stays -1 unless one is given.
    /// </summary>
    public class OperatingSystemVersion
    {
        /// <summary>
        /// -1 remains after the parameterless and Version constructors, and after reading XML that
        /// has no UBR element.
        /// </summary>
        private int _ubr = -1;

        public OperatingSystemVersion()
        { }

        public OperatingSystemVersion(System.Version version)
        {
            Version = version;
        }

        /// <summary>
        /// Assigns through the string twin, so an empty versionArg leaves Version null and a
        /// malformed one throws.
        /// </summary>
        public OperatingSystemVersion(string versionArg, int ubr)
        {
            version = versionArg;
            _ubr = ubr;
        }

        [XmlIgnore]
        public System.Version Version { get; set; }
        /// <summary>
        /// String twin of Version, with the same empty-means-unset rule as the driver thresholds.
        /// </summary>
        [XmlElement("Version")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string version
        {
            get
            {
                if (Version == null)
                    return string.Empty;

                return Version.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    Version = new System.Version(value);
                }
            }
        }

        [XmlElement]
        public int UBR
        {
            get => _ubr;
            set => _ubr = value;
        }

        [XmlIgnore]
        string UserFriendlyStringInternal
        {
            get
            {
                return OperatingSystemUtils.UserFriendlyString(Version);
            }
        }

        /// <summary>
        /// Joins the friendly version text from OperatingSystemUtils and the UBR with a pipe. A UBR
        /// of 1234 ends the result in "|UBR 1234", and an unset one ends it in "|UBR -1".
        /// </summary>
        public override string ToString()
        {
            return $"{UserFriendlyStringInternal}|UBR {UBR}";
        }
    }
}
