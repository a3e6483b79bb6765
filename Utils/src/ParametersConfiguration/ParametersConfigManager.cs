using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Utils.ParametersConfiguration
{
    /// <summary>
    /// Which step parameters stay out of the result log, read once from ParametersConfiguration.xml
    /// beside the program:
    /// &lt;ParametersConfiguration&gt;&lt;Exclude name="Password" step="..." testSet="..." /&gt;&lt;/ParametersConfiguration&gt;.
    /// A missing step or testSet matches every one; with no file every parameter is logged.
    /// </summary>
    public class ParametersConfigManager
    {
        public const string FileName = "ParametersConfiguration.xml";
        private static readonly Lazy<ParametersConfigManager> _instance = new Lazy<ParametersConfigManager>(() => new ParametersConfigManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName)));
        private readonly List<XElement> _excluded;

        public ParametersConfigManager(string fileName)
        {
            _excluded = File.Exists(fileName) ? XDocument.Load(fileName).Root.Elements("Exclude").ToList() : new List<XElement>();
        }

        public static ParametersConfigManager Instance
        {
            get { return _instance.Value; }
        }

        public bool IncludeParameterInLog(string parameterName, string stepName, string testSetName)
        {
            return !_excluded.Any(e => Matches(e, "name", parameterName) && Matches(e, "step", stepName) && Matches(e, "testSet", testSetName));
        }

        private static bool Matches(XElement exclude, string attribute, string value)
        {
            string wanted = (string)exclude.Attribute(attribute);
            return wanted == null || string.Equals(wanted, value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
