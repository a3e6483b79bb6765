// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Linq;

namespace System.Management
{
    /// <summary>Runs a WQL data query (SELECT ... FROM Class [WHERE ...]) or an ASSOCIATORS OF query on the repository.</summary>
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher()
            : this(new ManagementScope(), new ObjectQuery())
        {
        }

        public ManagementObjectSearcher(string queryString)
            : this(new ManagementScope(), new ObjectQuery(queryString))
        {
        }

        public ManagementObjectSearcher(string scope, string queryString)
            : this(new ManagementScope(scope), new ObjectQuery(queryString))
        {
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            Scope = scope;
            Query = query;
        }

        public ManagementScope Scope { get; set; }

        public ObjectQuery Query { get; set; }

        public ManagementObjectCollection Get()
        {
            if (AssociatorsQuery.Is(Query.QueryString))
            {
                return new ManagementObjectCollection(AssociatorsQuery.Run(Scope.Namespace, Query.QueryString));
            }
            var query = new WqlQuery(Query.QueryString);
            var entries = WmiRepository.Load();
            string ns = Scope.Namespace;
            WmiRepository.Entry classEntry = WmiRepository.FindClass(entries, ns, query.ClassName);
            var found = WmiRepository.Instances(entries, ns, query.ClassName).Select(instance =>
            {
                var item = new ManagementObject();
                item.Fill(classEntry, instance);
                return item;
            }).Where(query.Matches).ToList();
            foreach (ManagementObject item in found)
            {
                query.Select(item);
            }
            return new ManagementObjectCollection(found.Cast<ManagementBaseObject>().ToList());
        }

        public void Dispose()
        {
        }
    }
}
