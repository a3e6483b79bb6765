// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// A WMI class: bound to the repository's definition when its path names one, else a new class whose name
    /// (__CLASS) and properties the caller sets before Put.
    /// </summary>
    public class ManagementClass : ManagementObject
    {
        public ManagementClass()
            : this(new ManagementScope(), new ManagementPath(), null)
        {
        }

        public ManagementClass(string path)
            : this(new ManagementPath(path), null)
        {
        }

        public ManagementClass(ManagementPath path, ObjectGetOptions options)
            : this(new ManagementScope(path.NamespacePath), path, options)
        {
        }

        public ManagementClass(string scope, string path, ObjectGetOptions options)
            : this(new ManagementScope(scope), new ManagementPath(path), options)
        {
        }

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            IsClass = true;
            NamespaceName = path.NamespacePath.Length > 0 ? WmiRepository.NormalizeNamespace(path.NamespacePath) : scope.Namespace;
            ClassNameValue = path.ClassName;
            var entries = WmiRepository.Load();
            WmiRepository.CheckNamespace(entries, NamespaceName);
            if (ClassNameValue.Length > 0)
            {
                Fill(WmiRepository.FindClass(entries, NamespaceName, ClassNameValue), null);
            }
        }

        public ManagementObjectCollection GetInstances()
        {
            var entries = WmiRepository.Load();
            WmiRepository.Entry classEntry = WmiRepository.FindClass(entries, NamespaceName, ClassNameValue);
            return new ManagementObjectCollection(WmiRepository.Instances(entries, NamespaceName, ClassNameValue).Select(instance =>
            {
                var item = new ManagementObject();
                item.Fill(classEntry, instance);
                return (ManagementBaseObject)item;
            }).ToList());
        }

        public ManagementObject CreateInstance()
        {
            var instance = new ManagementObject();
            instance.Fill(ToClassEntry(), null);
            return instance;
        }

        /// <summary>Deletes the class with its instances.</summary>
        public override void Delete()
        {
            WmiRepository.Change(entries =>
            {
                WmiRepository.FindClass(entries, NamespaceName, ClassNameValue);
                entries.RemoveAll(e => e.Kind != "namespace" && WmiRepository.Same(e.Namespace, NamespaceName) && WmiRepository.Same(e.ClassName, ClassNameValue));
                if (!entries.Any(e => WmiRepository.Same(e.Namespace, NamespaceName)))
                {
                    entries.Add(new WmiRepository.Entry { Kind = "namespace", Namespace = NamespaceName });
                }
            });
        }
    }
}
