using System.Xml.Serialization;
using Utils.Configuration;

namespace Utils.PlatfromDefinitions
{
    /// <summary>
    /// A platform's power rules file (PetsPowerDataStructure.Rules); a relative path is taken from
    /// the program's folder.
    /// </summary>
    public class RulesFileDefinition
    {
        private string _path;

        [XmlAttribute]
        public string Path
        {
            get { return _path == null ? null : AppConfig.GetAbsolutePath(_path); }
            set { _path = value; }
        }
    }
}
