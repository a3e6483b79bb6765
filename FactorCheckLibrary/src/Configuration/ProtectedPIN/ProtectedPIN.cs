/*
 * Settings for the protected PIN factor: a graphics software version and an ME software version.
 * Each is read from XML through a string twin property.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace FactorCheckLibrary.Configuration.ProtectedPIN
{
    public class ProtectedPIN : Factor
    {
        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.ProtectedPIN;
            }
        }

        [XmlIgnore]
        public Version GraphicsSoftwareVersion { get; set; }
        /// <summary>
        /// Empty or missing XML text leaves GraphicsSoftwareVersion as it was, and a null version
        /// writes an empty element. Text that is not a version, such as "abc", makes the Version
        /// constructor throw.
        /// </summary>
        [XmlElement("GraphicsSoftwareVersion")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string graphicsSoftwareVersion
        {
            get
            {
                if (GraphicsSoftwareVersion == null)
                    return string.Empty;

                return GraphicsSoftwareVersion.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    GraphicsSoftwareVersion = new Version(value);
                }
            }
        }
        [XmlIgnore]
        public Version MESoftwareVersion { get; set; }
        /// <summary>
        /// Uses the same string twin rule as graphicsSoftwareVersion, for MESoftwareVersion.
        /// </summary>
        [XmlElement("MESoftwareVersion")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string mESoftwareVersion
        {
            get
            {
                if (MESoftwareVersion == null)
                    return string.Empty;

                return MESoftwareVersion.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    MESoftwareVersion = new Version(value);
                }
            }
        }
    }
}
