// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Linq;

namespace System.Management
{
    /// <summary>A WMI instance; Put writes it to the repository (replacing the one with the same keys), Delete removes it.</summary>
    public class ManagementObject : ManagementBaseObject
    {
        internal bool IsClass;

        public ManagementObject()
        {
        }

        /// <summary>The instance at a path such as \\.\root\cimv2:Win32_Share.Name='x'.</summary>
        public ManagementObject(string path)
        {
            var objectPath = new ManagementPath(path);
            NamespaceName = WmiRepository.NormalizeNamespace(objectPath.NamespacePath);
            ClassNameValue = objectPath.ClassName;
            var entries = WmiRepository.Load();
            WmiRepository.Entry classEntry = WmiRepository.FindClass(entries, NamespaceName, ClassNameValue);
            var wanted = new ManagementBaseObject();
            wanted.Fill(classEntry, null);
            foreach (string pair in objectPath.KeyText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameValue = pair.Split(new[] { '=' }, 2);
                wanted.Properties[nameValue[0].Trim()].Value = nameValue[1].Trim().Trim('\'', '"');
            }
            WmiRepository.Entry instance = WmiRepository.Instances(entries, NamespaceName, ClassNameValue)
                .FirstOrDefault(i => WmiRepository.SameKeys(classEntry, i, wanted.ToEntry()));
            if (instance == null)
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found: " + path);
            }
            Fill(classEntry, instance);
        }

        public ManagementScope Scope
        {
            get { return new ManagementScope(NamespaceName); }
        }

        public ManagementPath Path
        {
            get
            {
                string path = @"\\.\" + NamespaceName + ":" + ClassNameValue;
                if (!IsClass)
                {
                    path += string.Concat(Properties.Cast<PropertyData>().Where(p => p.Qualifiers.Has("Key"))
                        .Select((p, i) => (i == 0 ? "." : ",") + p.Name + "=\"" + p.Value + "\""));
                }
                return new ManagementPath(path);
            }
        }

        public ManagementPath Put()
        {
            WmiRepository.Change(entries =>
            {
                if (IsClass)
                {
                    WmiRepository.CheckNamespace(entries, NamespaceName);
                    entries.RemoveAll(e => e.Kind == "class" && WmiRepository.Same(e.Namespace, NamespaceName) && WmiRepository.Same(e.ClassName, ClassNameValue));
                    entries.Add(ToClassEntry());
                    return;
                }
                WmiRepository.Entry classEntry = WmiRepository.FindClass(entries, NamespaceName, ClassNameValue);
                WmiRepository.Entry entry = ToEntry();
                WmiRepository.Entry existing = WmiRepository.Instances(entries, NamespaceName, ClassNameValue)
                    .FirstOrDefault(e => WmiRepository.KeyNames(classEntry).Count > 0 && WmiRepository.SameKeys(classEntry, e, entry));
                if (existing != null)
                {
                    entries[entries.IndexOf(existing)] = entry;
                }
                else
                {
                    entries.Add(entry);
                }
            });
            return Path;
        }

        public virtual void Delete()
        {
            WmiRepository.Change(entries =>
            {
                WmiRepository.Entry classEntry = WmiRepository.FindClass(entries, NamespaceName, ClassNameValue);
                WmiRepository.Entry entry = ToEntry();
                WmiRepository.Entry instance = WmiRepository.Instances(entries, NamespaceName, ClassNameValue)
                    .FirstOrDefault(e => WmiRepository.SameKeys(classEntry, e, entry));
                if (instance == null)
                {
                    throw new ManagementException(ManagementStatus.NotFound, "Not found: " + Path);
                }
                entries.Remove(instance);
            });
        }

        /// <summary>The repository holds data, not providers: only Win32_Share has methods (ShareProvider).</summary>
        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            if (ShareProvider.Serves(ClassNameValue))
            {
                return ShareProvider.Parameters(methodName);
            }
            throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method " + ClassNameValue + "." + methodName);
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            if (ShareProvider.Serves(ClassNameValue))
            {
                return ShareProvider.Invoke(this, methodName, inParameters);
            }
            return (ManagementBaseObject)InvokeMethod(methodName, new object[0]);
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            if (ShareProvider.Serves(ClassNameValue))
            {
                return ShareProvider.Invoke(this, methodName, args);
            }
            throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method " + ClassNameValue + "." + methodName);
        }
    }
}
