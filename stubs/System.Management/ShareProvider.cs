// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.IO;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// The methods of Win32_Share, the one class here with a provider: the shares of this machine are its instances.
    /// Create shares a folder that exists under a name not yet shared, an instance's Delete stops sharing it,
    /// SetShareInfo changes its connection limit and description, GetAccessMask answers full access. The return
    /// values are those of the Windows share methods (0 success, 21 invalid parameter, 22 duplicate share,
    /// 24 unknown device or directory).
    /// </summary>
    internal static class ShareProvider
    {
        private const uint FullAccess = 2032127;

        internal static bool Serves(string className)
        {
            return WmiRepository.Same(className, "Win32_Share");
        }

        internal static ManagementBaseObject Parameters(string methodName)
        {
            var parameters = new ManagementBaseObject { ClassNameValue = "__PARAMETERS" };
            string[] names = WmiRepository.Same(methodName, "Create") ? new[] { "Path", "Name", "Type", "MaximumAllowed", "Description", "Password", "Access" }
                : WmiRepository.Same(methodName, "SetShareInfo") ? new[] { "MaximumAllowed", "Description", "Access" }
                : WmiRepository.Same(methodName, "Delete") || WmiRepository.Same(methodName, "GetAccessMask") ? new string[0]
                : throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method Win32_Share." + methodName);
            foreach (string name in names)
            {
                parameters.Properties.Add(name, name == "Type" || name == "MaximumAllowed" ? CimType.UInt32 : name == "Access" ? CimType.Object : CimType.String, false);
            }
            return parameters;
        }

        internal static ManagementBaseObject Invoke(ManagementObject target, string methodName, ManagementBaseObject inParameters)
        {
            inParameters = inParameters ?? Parameters(methodName);
            uint result = 0;
            if (WmiRepository.Same(methodName, "Create"))
            {
                result = Create(target, inParameters);
            }
            else if (WmiRepository.Same(methodName, "Delete"))
            {
                target.Delete();
            }
            else if (WmiRepository.Same(methodName, "SetShareInfo"))
            {
                foreach (string name in new[] { "MaximumAllowed", "Description" }.Where(n => inParameters[n] != null))
                {
                    target[name] = inParameters[name];
                }
                target.Put();
            }
            else if (WmiRepository.Same(methodName, "GetAccessMask"))
            {
                result = FullAccess;
            }
            var outParameters = new ManagementBaseObject { ClassNameValue = "__PARAMETERS" };
            outParameters.Properties.Add("ReturnValue", CimType.UInt32, false);
            outParameters["ReturnValue"] = result;
            return outParameters;
        }

        internal static object Invoke(ManagementObject target, string methodName, object[] args)
        {
            ManagementBaseObject inParameters = Parameters(methodName);
            int i = 0;
            foreach (PropertyData parameter in inParameters.Properties)
            {
                parameter.Value = args != null && i < args.Length ? args[i++] : null;
            }
            return Invoke(target, methodName, inParameters)["ReturnValue"];
        }

        private static uint Create(ManagementObject shares, ManagementBaseObject inParameters)
        {
            string name = inParameters["Name"] as string, path = inParameters["Path"] as string;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(path))
            {
                return 21;
            }
            if (!Directory.Exists(path))
            {
                return 24;
            }
            if (((ManagementClass)shares).GetInstances().Cast<ManagementBaseObject>().Any(s => string.Equals(s["Name"] as string, name, StringComparison.OrdinalIgnoreCase)))
            {
                return 22;
            }
            ManagementObject share = ((ManagementClass)shares).CreateInstance();
            share["Name"] = name;
            share["Path"] = path;
            share["Type"] = inParameters["Type"] ?? 0u;
            share["Description"] = inParameters["Description"];
            share["MaximumAllowed"] = inParameters["MaximumAllowed"];
            share.Put();
            return 0;
        }
    }
}
