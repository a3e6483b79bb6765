using System.Collections.Generic;
using System.Xml.Serialization;

namespace Utils.PlatfromDefinitions
{
    public class SKU
    {
        [XmlAttribute]
        public string ID { get; set; }
        [XmlAttribute]
        public string PackageFolder { get; set; }
        [XmlArrayItem("PlatformType")]
        public List<PlatformTypeDefinition> PlatformTypes { get; set; } = new List<PlatformTypeDefinition>();
    }
}
