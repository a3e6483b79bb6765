// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    /// <summary>
    /// A WMI object path: [\\server\namespace:]Class[.Key='value',...]; a path without a colon that names a
    /// namespace (starts with \\ or "root") has no class.
    /// </summary>
    public class ManagementPath
    {
        private string _path;

        public ManagementPath()
            : this(string.Empty)
        {
        }

        public ManagementPath(string path)
        {
            _path = path ?? string.Empty;
        }

        public string Path
        {
            get { return _path; }
            set { _path = value ?? string.Empty; }
        }

        public string NamespacePath
        {
            get
            {
                int colon = _path.IndexOf(':');
                if (colon >= 0)
                {
                    return _path.Substring(0, colon);
                }
                return IsNamespaceOnly ? _path : string.Empty;
            }
        }

        public string ClassName
        {
            get
            {
                if (IsNamespaceOnly)
                {
                    return string.Empty;
                }
                string relative = RelativePath;
                int dot = relative.IndexOf('.');
                return dot < 0 ? relative : relative.Substring(0, dot);
            }
        }

        public string RelativePath
        {
            get
            {
                int colon = _path.IndexOf(':');
                return colon >= 0 ? _path.Substring(colon + 1) : (IsNamespaceOnly ? string.Empty : _path);
            }
        }

        internal string KeyText
        {
            get
            {
                string relative = RelativePath;
                int dot = relative.IndexOf('.');
                return dot < 0 ? string.Empty : relative.Substring(dot + 1);
            }
        }

        private bool IsNamespaceOnly
        {
            get
            {
                string p = _path.Replace('/', '\\');
                return _path.IndexOf(':') < 0 && (p.StartsWith(@"\\") || p.StartsWith("root", StringComparison.OrdinalIgnoreCase));
            }
        }

        public override string ToString()
        {
            return _path;
        }
    }
}
