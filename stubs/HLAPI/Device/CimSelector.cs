// Stand-in for the Intel AMT firmware: one key condition (Name='value' or Name!='value') that
// picks instances of a class, as written in the WS-Man query strings the callers build.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace HLAPI.Device
{
    internal class CimSelector
    {
        private static readonly Regex Condition = new Regex(@"(\w+)\s*(!?=)\s*'([^']*)'");
        private static readonly Regex Query = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(.*))?$", RegexOptions.IgnoreCase);

        public CimSelector(string name, string value, bool notEqual = false)
        {
            Name = name;
            Value = value;
            NotEqual = notEqual;
        }

        public string Name { get; }
        public string Value { get; }
        public bool NotEqual { get; }

        /// <summary>
        /// Splits "SELECT * FROM Class WHERE A='x' AND B!='y'" (or a plain class name) into the class
        /// name and its conditions.
        /// </summary>
        public static string Parse(string query, List<CimSelector> selectors)
        {
            var m = Query.Match(query ?? string.Empty);
            string className = m.Success ? m.Groups[1].Value : (query ?? string.Empty).Trim();
            if (m.Success && m.Groups[2].Success)
            {
                foreach (Match c in Condition.Matches(m.Groups[2].Value))
                    selectors.Add(new CimSelector(c.Groups[1].Value, c.Groups[3].Value, c.Groups[2].Value == "!="));
            }
            return className;
        }

        public override string ToString()
        {
            return Name + (NotEqual ? "!='" : "='") + Value + "'";
        }
    }
}
