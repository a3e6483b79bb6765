using System.Xml.Serialization;

namespace Utils
{
    /// <summary>
    /// One general (tool-wide) parameter of a section of GeneralParameters.xml.
    /// </summary>
    public class GeneralParameter
    {
        [XmlAttribute]
        public string Section { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
        [XmlAttribute]
        public string AndroidValue { get; set; } = "0";
        [XmlAttribute]
        public string GrantlyValue { get; set; }
        [XmlAttribute]
        public string Description { get; set; }
        [XmlAttribute]
        public string Unit { get; set; }
    }
}
