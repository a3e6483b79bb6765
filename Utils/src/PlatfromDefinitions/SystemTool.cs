using System.Xml.Serialization;

namespace Utils.PlatfromDefinitions
{
    /// <summary>
    /// A tool a platform is tested with (FIT, MEInfo, ...): its type, folder and program name, as
    /// SupportedPlatforms.xml lists them.
    /// </summary>
    public class SystemTool
    {
        [XmlAttribute]
        public string Type { get; set; }
        [XmlAttribute]
        public string Path { get; set; }
        [XmlAttribute]
        public string Command { get; set; }
    }
}
