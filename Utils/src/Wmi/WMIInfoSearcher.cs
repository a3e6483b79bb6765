using System.Collections.Generic;
using System.Management;

namespace Utils.Wmi
{
    /// <summary>
    /// Runs WMI queries on this machine; the agent serves it as IWmi.
    /// </summary>
    public class WMIInfoSearcher : IWmi
    {
        /// <summary>
        /// The field of the first instance of the class (whose searchCratiria property contains
        /// expectedSearchCratiria, when given) that has it; empty when none has.
        /// </summary>
        public string GetFieldFromWMIQuery(string scope, string queryClassName, string searchCratiria, string expectedSearchCratiria, string fieldNameToReterive)
        {
            var values = Values(scope, Query(queryClassName, searchCratiria, expectedSearchCratiria), fieldNameToReterive);
            return values.Count > 0 ? values[0] : string.Empty;
        }

        public string GetWMIFreeQuery(string scope, string fullQueryString, string fieldNameToReterive)
        {
            var values = Values(scope, fullQueryString, fieldNameToReterive);
            return values.Count > 0 ? values[0] : string.Empty;
        }

        /// <summary>
        /// The field of every matching instance, one a line.
        /// </summary>
        public string GetFieldFromWMIObjectCollection(string scope, string queryClassName, string searchCratiria, string expectedSearchCratiria, string fieldNameToReterive)
        {
            return string.Join("\n", Values(scope, Query(queryClassName, searchCratiria, expectedSearchCratiria), fieldNameToReterive));
        }

        public string FindVersionByFilePath(string filePath)
        {
            return GetWMIFreeQuery("root\\CIMV2", string.Format("SELECT Version FROM CIM_DataFile WHERE Name = '{0}'", filePath.Replace("\\", "\\\\").Replace("'", "\\'")), "Version");
        }

        private static string Query(string className, string searchCratiria, string expectedSearchCratiria)
        {
            string query = "SELECT * FROM " + className;
            if (!string.IsNullOrEmpty(searchCratiria))
            {
                query += string.Format(" WHERE {0} LIKE '%{1}%'", searchCratiria, (expectedSearchCratiria ?? string.Empty).Replace("'", "\\'"));
            }
            return query;
        }

        private static List<string> Values(string scope, string query, string field)
        {
            var values = new List<string>();
            using (var searcher = new ManagementObjectSearcher(scope, query))
            {
                foreach (ManagementBaseObject instance in searcher.Get())
                {
                    object value = instance[field];
                    if (value != null)
                    {
                        values.Add(value.ToString());
                    }
                }
            }
            return values;
        }
    }
}
