using System.Xml.Serialization;

namespace Utils.PlatfromDefinitions
{
    public class NetworkInterfaceDefinition
    {
        [XmlAttribute]
        public string Type { get; set; }
        [XmlAttribute]
        public string PackageFolder { get; set; }
    }
}
