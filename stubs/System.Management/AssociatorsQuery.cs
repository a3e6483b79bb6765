// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// The WQL query ASSOCIATORS OF {Class.Key='value'} [WHERE ResultClass = Class AssocClass = Class]: the objects that
    /// the other references of each association instance (of a class with Reference properties, such as
    /// Win32_PNPAllocatedResource) name, where one of its references names the source object.
    /// </summary>
    internal static class AssociatorsQuery
    {
        private static readonly Regex Syntax = new Regex(@"^\s*ASSOCIATORS\s+OF\s*\{(?<path>[^}]*)\}\s*(WHERE(\s+(?<name>\w+)\s*=\s*(?<value>\w+))+)?\s*$", RegexOptions.IgnoreCase);

        internal static bool Is(string text)
        {
            return text != null && text.TrimStart().StartsWith("ASSOCIATORS", StringComparison.OrdinalIgnoreCase);
        }

        internal static List<ManagementBaseObject> Run(string ns, string text)
        {
            Match match = Syntax.Match(text);
            if (!match.Success)
            {
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + text);
            }
            string resultClass = null, assocClass = null;
            for (int i = 0; i < match.Groups["name"].Captures.Count; i++)
            {
                string name = match.Groups["name"].Captures[i].Value, value = match.Groups["value"].Captures[i].Value;
                if (WmiRepository.Same(name, "ResultClass"))
                {
                    resultClass = value;
                }
                else if (WmiRepository.Same(name, "AssocClass"))
                {
                    assocClass = value;
                }
                else
                {
                    throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + text);
                }
            }
            string source = Resolve(ns, match.Groups["path"].Value.Trim()).Path.Path;
            var entries = WmiRepository.Load();
            var found = new List<ManagementBaseObject>();
            foreach (WmiRepository.Entry association in entries.Where(e => e.Kind == "class" && WmiRepository.Same(e.Namespace, ns)
                && (assocClass == null || WmiRepository.Same(e.ClassName, assocClass)) && e.Lines.Any(l => l.Value.StartsWith("Reference", StringComparison.OrdinalIgnoreCase))))
            {
                foreach (WmiRepository.Entry instance in WmiRepository.Instances(entries, ns, association.ClassName))
                {
                    var item = new ManagementObject();
                    item.Fill(association, instance);
                    List<ManagementObject> named = item.Properties.Cast<PropertyData>().Where(p => p.Type == CimType.Reference && p.Value != null)
                        .Select(p => Resolve(ns, (string)p.Value)).ToList();
                    if (named.Any(o => o.Path.Path == source))
                    {
                        found.AddRange(named.Where(o => o.Path.Path != source && (resultClass == null || WmiRepository.Same(o.ClassNameValue, resultClass))));
                    }
                }
            }
            return found;
        }

        /// <summary>The instance a relative path (Class.Key='value') names in the namespace.</summary>
        private static ManagementObject Resolve(string ns, string relativePath)
        {
            return new ManagementObject(ns + ":" + relativePath);
        }
    }
}
