using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Utils
{
    /// <summary>
    /// The general parameters, read once from GeneralParameters.xml beside the program (none when
    /// it is missing), grouped by section (a test step's name or a feature).
    /// </summary>
    [XmlRoot("GeneralParameters")]
    public class GeneralParameters : List<GeneralParameter>
    {
        public const string FileName = "GeneralParameters.xml";
        private static readonly Lazy<GeneralParameters> _instance = new Lazy<GeneralParameters>(Load);

        public static GeneralParameters Instance
        {
            get { return _instance.Value; }
        }

        public IEnumerable<GeneralParameter> Sections(string section)
        {
            return this.Where(p => string.Equals(p.Section, section, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The value of the named parameter of the section, or null when there is none.
        /// </summary>
        public string GetValuesBySectionAndName(GeneralParameterValueTypes valueType, string section, string name)
        {
            GeneralParameter parameter = Sections(section).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (parameter == null)
                return null;
            switch (valueType)
            {
                case GeneralParameterValueTypes.AndroidValue:
                    return parameter.AndroidValue;
                case GeneralParameterValueTypes.Grantlyvalue:
                    return parameter.GrantlyValue;
                default:
                    return parameter.Value;
            }
        }

        private static GeneralParameters Load()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            if (!File.Exists(path))
                return new GeneralParameters();
            using (var reader = new StreamReader(path))
            {
                return (GeneralParameters)new XmlSerializer(typeof(GeneralParameters), new XmlRootAttribute("GeneralParameters")).Deserialize(reader);
            }
        }
    }
}
