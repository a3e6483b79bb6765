using System.Collections.Generic;
using System.Xml.Serialization;

namespace Utils.PlatfromDefinitions
{
    /// <summary>
    /// One platform the program supports, as SupportedPlatforms.xml describes it.
    /// </summary>
    public class SupportedPlatform
    {
        [XmlAttribute]
        public string ID { get; set; }
        [XmlAttribute]
        public string Title { get; set; }
        [XmlAttribute]
        public string APSPlatformVersion { get; set; }
        [XmlAttribute]
        public string Soc { get; set; }
        /// <summary>
        /// The platform's firmware major.minor version, e.g. "11.5", or "None".
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public string RootPackagesDir { get; set; }
        [XmlAttribute]
        public string PackageDirectoryFormat { get; set; }
        /// <summary>
        /// The platform's BKC (best known configuration) drivers file; relative to the program's folder.
        /// </summary>
        [XmlAttribute]
        public string BKCFileSource { get; set; }
        public RulesFileDefinition MePowerRules { get; set; }
        public RulesFileDefinition FWSTSRules { get; set; }
        [XmlArrayItem("SKU")]
        public List<SKU> SKUs { get; set; } = new List<SKU>();
        [XmlArrayItem("SystemTool")]
        public List<SystemTool> SystemTools { get; set; } = new List<SystemTool>();
    }
}
