/*
 * Describes one fingerprint configuration section: a FactorDll, a DriverDll, accepted issuer and
 * hardware ID lists, and the UWPFactorDLL and UWPFactorDLL64 strings. DriverDll carries two paths
 * and a minimum version that round-trips through a string element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace FactorCheckLibrary.Configuration.SecureFP
{
    /// <summary>
    /// Configuration object for Secure FP
    /// </summary>
    public class FingerprintConfig
    {
        [XmlElement("FactorDll")]
        public FactorDll FactorDll { get; set; }

        [XmlElement("DriverDll")]
        public DriverDll DriverDll { get; set; }

        /// <summary>
        /// Each list serializes as a wrapper element named after its property, holding one Issuer
        /// or HardwareID element per entry.
        /// </summary>
        [XmlArrayItem(ElementName = "Issuer")]
        public List<string> Issuers { get; set; }

        [XmlArrayItem(ElementName = "HardwareID")]
        public List<string> HardwareIDs { get; set; }

        [XmlElement("UWPFactorDLL")]
        public string UWPFactorDLL { get; set; }

        [XmlElement("UWPFactorDLL64")]
        public string UWPFactorDLL64 { get; set; }
    }

    public class DriverDll
    {
        [XmlElement("Path1")]
        public string Path1 { get; set; }

        [XmlElement("Path2")]
        public string Path2 { get; set; }

        [XmlIgnore]
        public Version MinimumVersion { get; set; }

        [XmlElement("MinimumVersion")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string minimumVersion
        {
            get
            {
                if (MinimumVersion == null)
                {
                    return string.Empty;
                }
                else
                {
                    return MinimumVersion.ToString();
                }
            }
            // An empty or missing element leaves MinimumVersion null, which serializes back as an
            // empty string, and unparseable text throws during deserialization.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    MinimumVersion = new Version(value);
                }
            }
        }
    }
}
