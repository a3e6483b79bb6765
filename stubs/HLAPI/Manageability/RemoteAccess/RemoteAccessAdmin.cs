// Stand-in for the AMT High Level API (HLAPI): remote access kept in the device as the firmware keeps
// it, so WS-Man reads the same: AMT_ManagementPresenceRemoteSAP (one per MPS: Name, AccessInfo, Port,
// CN, Username), AMT_RemoteAccessPolicyRule (PolicyRuleName, Trigger, TunnelLifeTime in seconds) and
// AMT_RemoteAccessPolicyAppliesToMPS (PolicySet -> rule, ManagedElement -> MPS, OrderOfAccess).
// A user-initiated trigger's permission sets AMT_UserInitiatedConnectionService EnabledState.
using System.Collections.Generic;
using System.Linq;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.RemoteAccess
{
    internal class RemoteAccessAdmin : IRemoteAccess
    {
        internal const string Mps = "AMT_ManagementPresenceRemoteSAP", Rule = "AMT_RemoteAccessPolicyRule",
            Binding = "AMT_RemoteAccessPolicyAppliesToMPS", UserInitiatedService = "AMT_UserInitiatedConnectionService",
            Service = "AMT_RemoteAccessService";
        private readonly AmtDevice _device;

        public RemoteAccessAdmin(AmtDevice device)
        {
            _device = device;
            Local = new LocalRemoteAccess(device);
        }

        public ILocalRemoteAccess Local { get; }

        public void CreateTrigger(Trigger trigger, MPS mps)
        {
            CreateTrigger(trigger, new MPSList(new MPSPair(mps)));
        }

        /// <summary>
        /// Adds the MPSs not yet known, replaces the rule of the trigger's kind and binds it to
        /// each MPS of the list in order.
        /// </summary>
        public void CreateTrigger(Trigger trigger, MPSList mpsList)
        {
            var servers = mpsList.Pairs.SelectMany(p => new[] { p.Primary, p.Secondary }).Where(m => m != null).ToList();
            if (servers.Count == 0 || servers.Any(m => string.IsNullOrEmpty(m.AccessInfo) || m.Port == 0))
                throw new RemoteAccessManageabiltyException("A trigger needs at least one MPS with an address and a port");
            lock (_device.Sync)
            {
                var rule = new CimInstance(Rule);
                rule["PolicyRuleName"] = trigger.PolicyRuleName;
                rule["Trigger"] = trigger.TriggerIndex.ToString();
                rule["TunnelLifeTime"] = (trigger.TunnelLifeTime * 60).ToString();
                _device.Remove(CimReference.To(rule, "PolicyRuleName"));
                _device.RemoveWhere(Binding, b => b.Values("PolicySet").OfType<CimReference>().Any(r => r.Selectors.Any(k => k.Value == trigger.PolicyRuleName)));
                _device.Add(rule);
                int order = 0;
                foreach (var server in servers)
                {
                    var sap = _device.Find(Mps).FirstOrDefault(s => s["AccessInfo"] == server.AccessInfo && s["Port"] == server.Port.ToString());
                    if (sap == null)
                    {
                        sap = new CimInstance(Mps);
                        sap["Name"] = _device.NewHandle("Intel(r) AMT:Management Presence Server ");
                        sap["AccessInfo"] = server.AccessInfo;
                        sap["Port"] = server.Port.ToString();
                        sap["CN"] = server.CommonName;
                        sap["Username"] = server.UserName;
                        _device.Add(sap);
                    }
                    var binding = new CimInstance(Binding);
                    binding.Add("PolicySet", CimReference.To(rule, "PolicyRuleName"));
                    binding.Add("ManagedElement", CimReference.To(sap, "Name"));
                    binding["OrderOfAccess"] = (order++).ToString();
                    _device.Add(binding);
                }
                if (trigger is UserInitiatedTrigger user && user.Permission != UserInitiatedPermission.SpecificRequestyRedirectionSessionTimedOut)
                    _device.Set(UserInitiatedService, "EnabledState", (uint)user.Permission);
            }
        }

        public List<Trigger> GetAllTriggersDetails()
        {
            var triggers = new List<Trigger>();
            foreach (var rule in _device.Find(Rule))
            {
                uint minutes = uint.Parse(rule["TunnelLifeTime"] ?? "0") / 60;
                Trigger trigger;
                switch (rule["PolicyRuleName"])
                {
                    case "User Initiated":
                        trigger = new UserInitiatedTrigger(minutes, (UserInitiatedPermission)uint.Parse(_device.Get(UserInitiatedService, "EnabledState") ?? "0"));
                        break;
                    case "Alert":
                        trigger = new AlertTrigger(minutes);
                        break;
                    default:
                        continue;
                }
                var addresses = _device.Find(Binding).Where(b => b.Values("PolicySet").OfType<CimReference>().Any(r => _device.Find(r).Contains(rule)))
                    .OrderBy(b => b["OrderOfAccess"])
                    .SelectMany(b => b.Values("ManagedElement").OfType<CimReference>().SelectMany(_device.Find))
                    .Select(s => s["AccessInfo"]).Take(2).ToList();
                for (int i = 0; i < addresses.Count; i++)
                    trigger.MPServersAddress[i] = addresses[i];
                triggers.Add(trigger);
            }
            return triggers;
        }

        public void RemoveAllTriggers()
        {
            lock (_device.Sync)
            {
                _device.Remove(Binding);
                _device.Remove(Rule);
                _device.Remove(Mps);
            }
        }

        public void CloseRemoteAccessConnection()
        {
            _device.Set(Service, "ConnectionStatus", (int)RemoteAccessConnectionStatus.NotConnected);
        }
    }
}
