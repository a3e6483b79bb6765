using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Utils.Configuration;

namespace Utils.GlobalParameter
{
    /// <summary>
    /// The package parameters' default values. OriginalValues holds the values shown when the
    /// parameters dialog opened ("Load Defaults" goes back to them); the defaults file
    /// (XMLFileName in ProjectPath) keeps, per package, the values its parameters had when it was
    /// first saved, which "Load Defaults" prefers.
    /// </summary>
    public class LoadDefaultParameters
    {
        public static LoadDefaultParameters Instance { get; } = new LoadDefaultParameters();

        public Dictionary<string, string> OriginalValues { get; } = new Dictionary<string, string>();

        /// <summary>The open package, relative to the packages folder where it is under one.</summary>
        public string CurrentPackageName { get; set; }

        public string ProjectPath => AppConfig.GetAbsolutePath(".");

        public string XMLFileName => "DefaultParameters.xml";

        public void Clear()
        {
            OriginalValues.Clear();
        }

        /// <summary>
        /// The defaults the file keeps for the package; null when it keeps none, unless emptyIfNone,
        /// which gives an empty set.
        /// </summary>
        public Dictionary<string, string> GetOriginalParameters(string filePath, string packageName, bool emptyIfNone)
        {
            XElement package = File.Exists(filePath)
                ? XDocument.Load(filePath).Root.Elements("Package").FirstOrDefault(p => (string)p.Attribute("name") == packageName)
                : null;
            if (package == null)
            {
                return emptyIfNone ? new Dictionary<string, string>() : null;
            }
            return package.Elements("Parameter").ToDictionary(p => (string)p.Attribute("name"), p => (string)p.Attribute("value"));
        }

        /// <summary>
        /// Adds the original values of the open package to the defaults file; a parameter the file
        /// already keeps for the package keeps its first value.
        /// </summary>
        public void SaveOriginalValuesToXMLFile()
        {
            if (string.IsNullOrEmpty(CurrentPackageName) || OriginalValues.Count == 0)
            {
                return;
            }
            string filePath = Path.Combine(ProjectPath, XMLFileName);
            XDocument document = File.Exists(filePath) ? XDocument.Load(filePath) : new XDocument(new XElement("DefaultParameters"));
            XElement package = document.Root.Elements("Package").FirstOrDefault(p => (string)p.Attribute("name") == CurrentPackageName);
            if (package == null)
            {
                package = new XElement("Package", new XAttribute("name", CurrentPackageName));
                document.Root.Add(package);
            }
            foreach (KeyValuePair<string, string> value in OriginalValues)
            {
                if (!package.Elements("Parameter").Any(p => (string)p.Attribute("name") == value.Key))
                {
                    package.Add(new XElement("Parameter", new XAttribute("name", value.Key), new XAttribute("value", value.Value ?? string.Empty)));
                }
            }
            document.Save(filePath);
        }
    }
}
