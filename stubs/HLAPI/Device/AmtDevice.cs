// Stand-in for the Intel AMT firmware of one platform: the management objects (class name ->
// instances with properties) that both the high-level API stand-in and the WS-Man client
// stand-in read and write, so that what one call sets the next one reads. One device is kept per
// address that the state in amt.ini beside this assembly (or the file named by AMT_STATE) names with
// its admin credentials, for the life of the process; each starts from that state. The AMT of the
// engine behind this host's HECI driver (its me.ini AmtAddress) keeps its provisioning state there.
// The firmware methods the callers invoke are carried out here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HLAPI.Device
{
    internal partial class AmtDevice
    {
        public const string ReturnValue = "ReturnValue";
        private const string Success = "0", Duplicate = "2058", NotFound = "2068", InvalidParameter = "36";

        private const string Provisioning = "AMT_SetupAndConfigurationService";
        private static readonly string[] EngineState = { "ProvisioningMode", "ProvisioningState" };

        private static readonly Dictionary<string, AmtDevice> Devices = new Dictionary<string, AmtDevice>(StringComparer.OrdinalIgnoreCase);

        private readonly List<CimInstance> _instances = new List<CimInstance>();
        private int _nextHandle;

        private AmtDevice(string address)
        {
            Address = address;
            Load(StateFile());
        }

        public string Address { get; }

        public object Sync => _instances;

        /// <summary>
        /// The device at this address for its admin user and password (or, for the engine of this
        /// host, its local system account); an address the state names no AMT at cannot be reached,
        /// wrong credentials are refused.
        /// </summary>
        public static AmtDevice At(string address, string user, string password)
        {
            if (string.IsNullOrEmpty(address))
                throw new Intel.Management.Wsman.WsmanUnreachableException("Unable to connect: no address given");
            string[] amt = File.Exists(StateFile()) ? File.ReadLines(StateFile()).TakeWhile(l => !l.Trim().StartsWith("["))
                .Where(l => l.Trim().StartsWith("Amt ") && l.Contains("=")).Select(l => l.Substring(l.IndexOf('=') + 1).Split(',').Select(f => f.Trim()).ToArray())
                .FirstOrDefault(a => a.Length == 3 && string.Equals(a[0], address, StringComparison.OrdinalIgnoreCase)) : null;
            if (amt == null)
                throw new Intel.Management.Wsman.WsmanUnreachableException("Unable to connect to " + address + ": no route to host");
            AmtDevice device;
            lock (Devices)
            {
                if (!Devices.TryGetValue(address, out device))
                    Devices[address] = device = new AmtDevice(address);
            }
            var engine = HeciDriver.MeFirmware.State;
            if (!(user == amt[1] && password == amt[2])
                && !(device.IsEngine && engine.TryGetValue("LocalAccountUser", out var local) && user == local && engine.TryGetValue("LocalAccountPassword", out var secret) && password == secret))
                throw new Intel.Management.Wsman.WsmanException("Unauthorized: the user name or password is wrong (HTTP 401)");
            return device;
        }

        /// <summary>True for the AMT of the engine behind this host's HECI driver (me.ini AmtAddress).</summary>
        private bool IsEngine => HeciDriver.MeFirmware.State.TryGetValue("AmtAddress", out var address) && string.Equals(address, Address, StringComparison.OrdinalIgnoreCase);

        private static string StateFile()
        {
            return Environment.GetEnvironmentVariable("AMT_STATE")
                ?? Path.Combine(Path.GetDirectoryName(typeof(AmtDevice).Assembly.Location), "amt.ini");
        }

        /// <summary>
        /// Reads "[Class]" sections, each one instance, with "Name = value" lines; a name given more
        /// than once makes a list.
        /// </summary>
        private void Load(string path)
        {
            if (!File.Exists(path))
                return;
            CimInstance current = null;
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new CimInstance(line.Substring(1, line.Length - 2).Trim());
                    _instances.Add(current);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current != null && eq > 0)
                    current.Add(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
            }
        }

        public List<CimInstance> Find(string className, IEnumerable<CimSelector> selectors = null)
        {
            lock (Sync)
            {
                if (IsEngine && string.Equals(className, Provisioning, StringComparison.OrdinalIgnoreCase))
                    foreach (var service in _instances.Where(i => string.Equals(i.ClassName, Provisioning, StringComparison.OrdinalIgnoreCase)))
                        foreach (var name in EngineState)
                            service[name] = HeciDriver.MeFirmware.State.TryGetValue(name, out var value) ? value : "0";
                return _instances.Where(i => string.Equals(i.ClassName, className, StringComparison.OrdinalIgnoreCase)
                                             && (selectors == null || i.Matches(selectors))).ToList();
            }
        }

        public List<CimInstance> Find(CimReference reference)
        {
            return Find(reference.ClassName, reference.Selectors);
        }

        /// <summary>
        /// The one settings instance of a class; created empty the first time it is written.
        /// </summary>
        public CimInstance Single(string className)
        {
            lock (Sync)
            {
                var found = Find(className).FirstOrDefault();
                if (found == null)
                    Add(found = new CimInstance(className));
                return found;
            }
        }

        public string Get(string className, string property)
        {
            return Find(className).FirstOrDefault()?[property];
        }

        public void Set(string className, string property, object value)
        {
            lock (Sync)
            {
                Single(className)[property] = value == null ? null : Text(value);
                if (IsEngine && string.Equals(className, Provisioning, StringComparison.OrdinalIgnoreCase) && EngineState.Contains(property))
                    HeciDriver.MeFirmware.State[property] = Text(value);
            }
        }

        public void Add(CimInstance instance)
        {
            lock (Sync)
                _instances.Add(instance);
        }

        public int Remove(CimReference reference)
        {
            lock (Sync)
                return _instances.RemoveAll(i => string.Equals(i.ClassName, reference.ClassName, StringComparison.OrdinalIgnoreCase) && i.Matches(reference.Selectors));
        }

        public int RemoveWhere(string className, Func<CimInstance, bool> condition)
        {
            lock (Sync)
                return _instances.RemoveAll(i => string.Equals(i.ClassName, className, StringComparison.OrdinalIgnoreCase) && condition(i));
        }

        public int Remove(string className)
        {
            lock (Sync)
                return _instances.RemoveAll(i => string.Equals(i.ClassName, className, StringComparison.OrdinalIgnoreCase));
        }

        public string NewHandle(string prefix)
        {
            lock (Sync)
                return prefix + (_nextHandle++);
        }

        /// <summary>
        /// Replaces the properties of the instances the reference picks with the given ones (a put
        /// writes the whole instance: a property left out is cleared).
        /// </summary>
        public void Put(CimReference reference, CimInstance values)
        {
            lock (Sync)
            {
                var targets = Find(reference);
                if (targets.Count == 0)
                    throw new Intel.Management.Wsman.WsmanException("DestinationUnreachable: no instance " + reference);
                foreach (var target in targets)
                {
                    target.Properties.Clear();
                    foreach (var p in values.Properties)
                        target.Properties[p.Key] = new List<object>(p.Value);
                }
            }
        }

        /// <summary>
        /// Carries out a firmware method on the instance the reference picks; the output holds
        /// ReturnValue and any out parameters.
        /// </summary>
        public CimInstance Invoke(CimReference target, string method, CimInstance input)
        {
            var output = new CimInstance(method + "_OUTPUT");
            lock (Sync)
            {
                var instance = Find(target).FirstOrDefault();
                if (instance == null)
                    throw new Intel.Management.Wsman.WsmanException("DestinationUnreachable: no instance " + target);
                output[ReturnValue] = InvokeOn(instance, method, input, output);
            }
            return output;
        }

        private string InvokeOn(CimInstance instance, string method, CimInstance input, CimInstance output)
        {
            switch (instance.ClassName + "." + method)
            {
                case "AMT_PublicKeyManagementService.AddCertificate":
                    return AddUnique("AMT_PublicKeyCertificate", "X509Certificate", input["CertificateBlob"], "Intel(r) AMT Certificate: Handle: ");
                case "AMT_PublicKeyManagementService.AddKey":
                    return AddUnique("AMT_PublicPrivateKeyPair", "DERKey", input["KeyBlob"], "Intel(r) AMT Key: Handle: ");
                case "AMT_SetupAndConfigurationService.CommitChanges":
                    return Success;
                case "AMT_SetupAndConfigurationService.Unprovision":
                    Unprovision();
                    return Success;
                case "AMT_TimeSynchronizationService.GetLowAccuracyTimeSynch":
                    return GetLowAccuracyTimeSynch(instance, output);
                case "AMT_TimeSynchronizationService.SetHighAccuracyTimeSynch":
                    return SetHighAccuracyTimeSynch(instance, input);
                case "CIM_PowerManagementService.RequestPowerStateChange":
                    return RequestPowerStateChange(input["PowerState"]);
                default:
                    if (method == "RequestStateChange")
                    {
                        if (string.IsNullOrEmpty(input["RequestedState"]))
                            return InvalidParameter;
                        instance["EnabledState"] = input["RequestedState"];
                        return Success;
                    }
                    throw new Intel.Management.Wsman.WsmanException("ActionNotSupported: " + instance.ClassName + "." + method);
            }
        }

        private string AddUnique(string className, string property, string blob, string handlePrefix)
        {
            if (string.IsNullOrEmpty(blob))
                return InvalidParameter;
            if (Find(className).Any(i => i[property] == blob))
                return Duplicate;
            var created = new CimInstance(className);
            created["InstanceID"] = NewHandle(handlePrefix);
            created[property] = blob;
            Add(created);
            return Success;
        }

        /// <summary>
        /// Back to the factory state: not provisioned, no control mode, TLS off, no subscriptions,
        /// triggers or certificates.
        /// </summary>
        public void Unprovision()
        {
            Set("AMT_SetupAndConfigurationService", "ProvisioningState", "0");
            Set("AMT_SetupAndConfigurationService", "ProvisioningMode", "0");
            Set("IPS_HostBasedSetupService", "CurrentControlMode", "0");
            foreach (var tls in Find("AMT_TLSSettingData"))
                tls["Enabled"] = "false";
            foreach (var cls in new[] { "AMT_PublicKeyCertificate", "AMT_PublicPrivateKeyPair", "AMT_TLSCredentialContext",
                                        "PETSubscription", "AMT_RemoteAccessPolicyRule", "AMT_RemoteAccessPolicyAppliesToMPS", "AMT_ManagementPresenceRemoteSAP" })
                Remove(cls);
        }

        public static string Text(object value)
        {
            if (value is bool b)
                return b ? "true" : "false";
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
