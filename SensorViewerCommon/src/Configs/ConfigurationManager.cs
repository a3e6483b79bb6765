/*
 * Reads and writes a MainConfig as XML. Named files go through LoadFromFile and SaveToFile. The
 * default config uses a fixed, ordered list of two candidate paths: saving tries every path, and
 * loading takes the first file that exists.
 */
namespace SensorViewer.Common.Configs
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using PelteRex.CommonResources;

    public class ConfigurationManager
    {
        /// <summary>
        /// Order matters: the path built by SharedUtils.GetFullLocalPath comes first, then a folder
        /// under the user's local application data, so LoadDefault prefers the first when both
        /// files exist.
        /// </summary>
        private static readonly string[] _defaultConfigFilesPaths =
        {
            SharedUtils.GetFullLocalPath("SensorViewer-default-config.xml"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Intel_Corporation\\SensorViewer", "SensorViewer-default-config.xml")
        };

        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(MainConfig));

        public MainConfig LoadFromFile(string fileName)
        {
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing.
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return (MainConfig) _serializer.Deserialize(fileStream);
            }
        }

        public void SaveToFile(string fileName, MainConfig config)
        {
            // A bare file name has an empty directory part, so no directory is created and the
            // file is written relative to the current directory.
            var directoryName = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            // FileMode.Create truncates an existing file, so the old config is replaced, not
            // merged.
            using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                _serializer.Serialize(fileStream, config);
            }
        }

        public IEnumerable<string> SaveDefault(MainConfig config)
        {
            var savedContfigFilesPaths = new List<string>();

            foreach (var defaultConfigFilesPath in _defaultConfigFilesPaths)
            {
                // A failure at one path is swallowed so the next path still gets a copy; the
                // result lists only the paths actually written.
                try
                {
                    this.SaveToFile(defaultConfigFilesPath, config);
                    savedContfigFilesPaths.Add(defaultConfigFilesPath);
                }
                catch
                {
                    /* Do nothing just try to write the config file to another path*/
                }
            }

            if (!savedContfigFilesPaths.Any())
            {
                throw new Exception("can't save default config file in any of locations.");
            }

            return savedContfigFilesPaths;
        }

        /// <summary>
        /// Returns null with path null when no candidate file exists, or when the first existing
        /// one can't be read or parsed; a later candidate is not tried in that case.
        /// </summary>
        public MainConfig LoadDefault(out string path)
        {            
            try
            {
                path = _defaultConfigFilesPaths.FirstOrDefault(File.Exists);
                if (path == null)
                {
                    return null;
                }
                using (var fileStream = File.OpenRead(path))
                {
                    return (MainConfig)_serializer.Deserialize(fileStream);
                }                
            }
            catch (Exception)
            {
            }
            path = null;
            return null;
        }
    }
}
