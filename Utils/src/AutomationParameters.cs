using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Configuration;

namespace Utils
{
    /// <summary>
    /// The automation parameters: named values grouped in sections (the keyboard emulator, the LAN
    /// switch, image options, SPI/PSS automation...), read from the file AppConfig.AutomationParametersXML.
    /// </summary>
    public class AutomationParameters : List<Section>
    {
        private static readonly Lazy<AutomationParameters> _instance =
            new Lazy<AutomationParameters>(() => XmlUtils.Deserialize<AutomationParameters>(AppConfig.AutomationParametersXML));

        public static AutomationParameters Instance => _instance.Value;

        /// <summary>The value of the parameter in the section, or null when there is none.</summary>
        public string GetValuesBySectionAndName(string sectionName, string parameterName)
        {
            Section section = this.FirstOrDefault(s => s.SectionName == sectionName);
            return section?.AutomationParameter.FirstOrDefault(p => p.Name == parameterName)?.Value;
        }

        /// <summary>Writes the parameters, as they are now, back to their file.</summary>
        public void UpdateParametersFile()
        {
            XmlUtils.Serialize(this, AppConfig.AutomationParametersXML);
        }
    }
}
