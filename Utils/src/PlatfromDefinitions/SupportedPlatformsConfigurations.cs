using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Utils.PlatfromDefinitions
{
    /// <summary>
    /// The supported platforms, read once from SupportedPlatforms.xml beside the program; none when
    /// the file is missing.
    /// </summary>
    [XmlRoot("SupportedPlatformsConfigurations")]
    public class SupportedPlatformsConfigurations
    {
        public const string FileName = "SupportedPlatforms.xml";
        private static readonly Lazy<SupportedPlatformsConfigurations> _instance = new Lazy<SupportedPlatformsConfigurations>(Load);

        public static SupportedPlatformsConfigurations Instance
        {
            get { return _instance.Value; }
        }

        [XmlArrayItem("SupportedPlatform")]
        public List<SupportedPlatform> SupportedPlatforms { get; set; } = new List<SupportedPlatform>();

        /// <summary>
        /// The tool of the given type (e.g. "FIT") of the platform with the given ID; null when the
        /// platform or its tool is not listed.
        /// </summary>
        public SystemTool SelectSystemTool(string systemToolType, string platformID)
        {
            SupportedPlatform platform = SupportedPlatforms.Find(p => p.ID == platformID);
            return platform?.SystemTools.Find(t => t.Type == systemToolType);
        }

        private static SupportedPlatformsConfigurations Load()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            if (!File.Exists(path))
                return new SupportedPlatformsConfigurations();
            using (var reader = new StreamReader(path))
            {
                return (SupportedPlatformsConfigurations)new XmlSerializer(typeof(SupportedPlatformsConfigurations)).Deserialize(reader);
            }
        }
    }
}
