// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    public class ManagementScope
    {
        public ManagementScope()
            : this(@"root\cimv2")
        {
        }

        public ManagementScope(string path)
            : this(path, null)
        {
        }

        public ManagementScope(string path, ConnectionOptions options)
        {
            Path = new ManagementPath(path);
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; set; }

        public ConnectionOptions Options { get; set; }

        internal string Namespace
        {
            get { return WmiRepository.NormalizeNamespace(Path.NamespacePath); }
        }

        public void Connect()
        {
            var entries = WmiRepository.Load();
            WmiRepository.CheckNamespace(entries, Namespace);
        }
    }
}
