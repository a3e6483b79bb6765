/*
 * Names a registry key and a value name, each read from its own XML element.
 */
using System.Xml.Serialization;

namespace FactorCheckLibrary.Configuration
{
    public class FactorDll
    {
        [XmlElement("RegistryKey")]
        public string RegistryKey { get; set; }
        [XmlElement("RegistryValueName")]
        public string RegistryValueName { get; set; }
    }
}
