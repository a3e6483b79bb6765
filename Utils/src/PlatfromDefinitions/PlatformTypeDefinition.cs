using System.Collections.Generic;
using System.Xml.Serialization;

namespace Utils.PlatfromDefinitions
{
    public class PlatformTypeDefinition
    {
        [XmlAttribute]
        public string APSPlatformType { get; set; }
        [XmlAttribute]
        public string Title { get; set; }
        [XmlAttribute]
        public string PackageFolder { get; set; }
        [XmlArrayItem("Network")]
        public List<NetworkInterfaceDefinition> Networks { get; set; } = new List<NetworkInterfaceDefinition>();
    }
}
