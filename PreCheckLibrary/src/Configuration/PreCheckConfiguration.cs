using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PreCheckLibrary.Configuration
{
    /// <summary>
    /// The minimum versions PreCheck compares against. Each version travels as a string element in
    /// XML; an empty element leaves the version null.
    /// </summary>
    public class PreCheckConfiguration
    {
        [XmlIgnore]
        public Version MESoftwareVersion { get; set; }
        [XmlElement("MESoftwareVersion")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string mESoftwareVersion { get { return Write(MESoftwareVersion); } set { MESoftwareVersion = Read(value); } }

        [XmlIgnore]
        public Version MEDriverVersionError { get; set; }
        [XmlElement("MEDriverVersionError")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string mEDriverVersionError { get { return Write(MEDriverVersionError); } set { MEDriverVersionError = Read(value); } }

        [XmlIgnore]
        public Version MEDriverVersionWarning { get; set; }
        [XmlElement("MEDriverVersionWarning")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string mEDriverVersionWarning { get { return Write(MEDriverVersionWarning); } set { MEDriverVersionWarning = Read(value); } }

        [XmlIgnore]
        public Version GraphicsSoftwareVersion { get; set; }
        [XmlElement("GraphicsSoftwareVersion")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string graphicsSoftwareVersion { get { return Write(GraphicsSoftwareVersion); } set { GraphicsSoftwareVersion = Read(value); } }

        [XmlIgnore]
        public Version VCRedist86Version { get; set; }
        [XmlElement("VCRedist86Version")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string vCRedist86Version { get { return Write(VCRedist86Version); } set { VCRedist86Version = Read(value); } }

        [XmlIgnore]
        public Version VCRedist64Version { get; set; }
        [XmlElement("VCRedist64Version")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string vCRedist64Version { get { return Write(VCRedist64Version); } set { VCRedist64Version = Read(value); } }

        private static string Write(Version version)
        {
            return version == null ? string.Empty : version.ToString();
        }

        private static Version Read(string value)
        {
            return string.IsNullOrEmpty(value) ? null : new Version(value);
        }
    }
}
