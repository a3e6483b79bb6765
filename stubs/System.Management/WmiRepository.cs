// Stand-in for the Windows management service (WMI) behind System.Management, which Mono does not implement:
// the repository of namespaces, classes and instances kept in a state file, wmi.ini beside this assembly (or the
// file named by WMI_STATE), read at each call and written back at each change, so what one program writes
// another reads. Sections: "[namespace NS]" (a namespace with nothing in it yet), "[class NS Class]" (a class:
// "Property = CimType" lines, "key" after the type of a key), "[NS Class]" (an instance: "Property = value" lines,
// a property given twice is a list).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace System.Management
{
    internal class WmiRepository
    {
        internal class Entry
        {
            public string Kind;        // "namespace", "class" or "" (an instance)
            public string Namespace;
            public string ClassName;
            public List<KeyValuePair<string, string>> Lines = new List<KeyValuePair<string, string>>();
        }

        private static readonly object Sync = new object();

        private static string StatePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("WMI_STATE")
                    ?? Path.Combine(Path.GetDirectoryName(typeof(WmiRepository).Assembly.Location), "wmi.ini");
            }
        }

        /// <summary>root\cimv2 from \\HOST\root\CIMV2, //./root/cimv2 or root\cimv2; root\cimv2 when empty.</summary>
        internal static string NormalizeNamespace(string path)
        {
            string ns = (path ?? string.Empty).Replace('/', '\\');
            if (ns.StartsWith(@"\\"))
            {
                int end = ns.IndexOf('\\', 2);
                ns = end < 0 ? string.Empty : ns.Substring(end);
            }
            ns = ns.Trim('\\');
            return ns.Length == 0 ? @"root\cimv2" : ns;
        }

        internal static List<Entry> Load()
        {
            var entries = new List<Entry>();
            if (!File.Exists(StatePath))
            {
                return entries;
            }
            Entry current = null;
            foreach (string raw in File.ReadAllLines(StatePath))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string[] words = line.Substring(1, line.Length - 2).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    current = new Entry();
                    if (words[0] == "namespace" || words[0] == "class")
                    {
                        current.Kind = words[0];
                        words = words.Skip(1).ToArray();
                    }
                    else
                    {
                        current.Kind = string.Empty;
                    }
                    current.Namespace = words[0];
                    current.ClassName = words.Length > 1 ? words[1] : null;
                    entries.Add(current);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current != null && eq > 0)
                {
                    current.Lines.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
                }
            }
            return entries;
        }

        private static void Save(List<Entry> entries)
        {
            var text = new StringBuilder("# WMI repository of the System.Management stand-in (see WmiRepository.cs)\n");
            foreach (Entry entry in entries)
            {
                text.Append("\n[").Append(entry.Kind.Length > 0 ? entry.Kind + " " : string.Empty).Append(entry.Namespace);
                text.Append(entry.ClassName != null ? " " + entry.ClassName : string.Empty).Append("]\n");
                foreach (var line in entry.Lines)
                {
                    text.Append(line.Key).Append(" = ").Append(line.Value).Append('\n');
                }
            }
            File.WriteAllText(StatePath, text.ToString());
        }

        internal static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        internal static void Change(Action<List<Entry>> change)
        {
            lock (Sync)
            {
                List<Entry> entries = Load();
                change(entries);
                Save(entries);
            }
        }

        /// <summary>A namespace exists when the file names it or holds a class or instance in it or below it.</summary>
        internal static void CheckNamespace(List<Entry> entries, string ns)
        {
            if (!entries.Any(e => Same(e.Namespace, ns) || e.Namespace.StartsWith(ns + @"\", StringComparison.OrdinalIgnoreCase)))
            {
                throw new ManagementException(ManagementStatus.InvalidNamespace, "Invalid namespace " + ns);
            }
        }

        /// <summary>The class definition; a class with instances and no definition has the properties of its instances.</summary>
        internal static Entry FindClass(List<Entry> entries, string ns, string className)
        {
            CheckNamespace(entries, ns);
            Entry definition = entries.FirstOrDefault(e => e.Kind == "class" && Same(e.Namespace, ns) && Same(e.ClassName, className));
            if (definition != null)
            {
                return definition;
            }
            List<Entry> instances = Instances(entries, ns, className);
            if (instances.Count == 0)
            {
                throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class " + className);
            }
            var implicitClass = new Entry { Kind = "class", Namespace = ns, ClassName = className };
            foreach (string name in instances.SelectMany(i => i.Lines.Select(l => l.Key)).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                implicitClass.Lines.Add(new KeyValuePair<string, string>(name, "String"));
            }
            return implicitClass;
        }

        internal static List<Entry> Instances(List<Entry> entries, string ns, string className)
        {
            return entries.Where(e => e.Kind.Length == 0 && Same(e.Namespace, ns) && Same(e.ClassName, className)).ToList();
        }

        internal static List<string> KeyNames(Entry classEntry)
        {
            return classEntry.Lines.Where(l => l.Value.EndsWith(" key", StringComparison.OrdinalIgnoreCase)).Select(l => l.Key).ToList();
        }

        /// <summary>Whether two instances of the class stand for the same object: all keys equal (or, without keys, one instance).</summary>
        internal static bool SameKeys(Entry classEntry, Entry a, Entry b)
        {
            return KeyNames(classEntry).All(k => Same(Value(a, k), Value(b, k)));
        }

        private static string Value(Entry entry, string name)
        {
            return string.Join("\n", entry.Lines.Where(l => Same(l.Key, name)).Select(l => l.Value));
        }
    }
}
