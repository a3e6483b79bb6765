using System.Xml;

namespace Utils
{
    /// <summary>
    /// Small text helpers for values read from tool output and package parameters.
    /// </summary>
    public class ParseString
    {
        /// <summary>
        /// Drops the macro characters "$", "(" and ")", so "$(Timeout)" gives "Timeout".
        /// </summary>
        public string RemoveCharsFromString(string str)
        {
            foreach (string c in new[] { "$", "(", ")" })
                str = str.Replace(c, string.Empty);
            return str;
        }

        /// <summary>
        /// The rest of the line after label, trimmed, so "System State: S0" gives "S0" for the label
        /// "System State:"; empty when the label is not in the text.
        /// </summary>
        public string parseInfoOutput(string text, string label)
        {
            string rest = AfterString(text, label);
            int end = rest.IndexOfAny(new[] { '\r', '\n' });
            return (end < 0 ? rest : rest.Substring(0, end)).Trim();
        }

        /// <summary>
        /// All the text after the first label; empty when the label is not in the text.
        /// </summary>
        public string AfterString(string text, string label)
        {
            int index = text == null ? -1 : text.IndexOf(label);
            return index < 0 ? string.Empty : text.Substring(index + label.Length);
        }

        /// <summary>
        /// Drops blanks, line breaks, commas and semicolons.
        /// </summary>
        public string RemoveSeperators(string str)
        {
            foreach (string c in new[] { " ", "\t", "\r", "\n", ",", ";" })
                str = str.Replace(c, string.Empty);
            return str;
        }

        /// <summary>
        /// The text of the index-th element named nodeName in the XML text; null when there is none.
        /// </summary>
        public static string GetXMLNodeValue(string xml, string nodeName, int index)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlNodeList nodes = document.GetElementsByTagName(nodeName);
            return index < nodes.Count ? nodes[index].InnerText : null;
        }
    }
}
