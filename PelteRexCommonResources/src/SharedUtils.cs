using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace PelteRex.CommonResources
{
    public static class SharedUtils
    {
        /// <summary>
        /// Returns a full path by combining the current path where the common lib is executed with the relative path
        /// </summary>
        /// <param name="relativePath">Relative path to combine</param>
        /// <returns>A full path up to the file name</returns>
        public static string GetFullLocalPath(string relativePath)
        {
            // Relative to the assembly's own folder, not the working directory. The null case
            // falls back to an empty directory, giving just the relative path.
            var curDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
            return Path.Combine(curDir, relativePath);
        }


        /// <summary>
        /// Finds a specific thecniq/system/device/node in a string, loads it into an xml serialized object
        /// </summary>
        /// <typeparam name="T">Type to deserialize the node into</typeparam>
        /// <param name="allXml">Whole XML content</param>
        /// <param name="nodeName">Name of the node to find</param>
        /// <param name="fileName">Name of the file the XML comes from</param>
        /// <returns>The deserialized node</returns>
        public static T GetParsedXmlNode<T>(string allXml, string nodeName, string fileName)
        {
            // The root name is overridden so that T can be deserialized from the found node,
            // whatever T's own XmlRoot is.
            var xmlSerializer = new XmlSerializer(typeof(T), new XmlRootAttribute(nodeName));

            // Takes the first matching element at any depth. Matching is by local name without a
            // namespace, so namespaced nodes are not found.
            var nodeFound = XDocument.Parse(allXml).Descendants(nodeName).FirstOrDefault();
            if (nodeFound == null)
            {
                throw new InvalidOperationException($"Requested XML node {nodeName} not found in sensor definition file {fileName}");
            }

            using (var reader = new StringReader(nodeFound.ToString()))
            {
                return (T)xmlSerializer.Deserialize(reader);
            }

        }

        public static bool IsLinux
        {
            get
            {
                // Compares the raw platform enum values instead of named members. 4 and 128 both
                // count as Unix.
                int platform = (int)Environment.OSVersion.Platform;
                return (platform == 4) || (platform == 6) || (platform == 128);
            }
        }
    }
}
