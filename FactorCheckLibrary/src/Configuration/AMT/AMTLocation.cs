/*
 * Configuration for the AMTLocation factor, adding a minimum version that XML serialization reads
 * and writes as a string through a hidden companion property.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using FactorCheckLibrary.Output;

namespace FactorCheckLibrary.Configuration.AMT
{
    public class AMTLocation : Factor
    {
        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.AMTLocation;
            }
        }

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
            set
            {
                // An empty or missing element leaves MinimumVersion unchanged; text such as "11.8"
                // becomes a Version, and text that Version cannot parse throws during
                // deserialization.
                if (!string.IsNullOrEmpty(value))
                {
                    MinimumVersion = new Version(value);
                }
            }
        }
    }
}
