// Stand-in for the AMT High Level API (HLAPI): the host's side of remote access. A user-initiated
// connection opens when a user-initiated trigger is bound to an MPS and the connection service lets
// the OS start it (EnabledState 32770 or 32771); the connection status is kept in the device's
// AMT_RemoteAccessService ConnectionStatus.
using System.Linq;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.RemoteAccess
{
    internal class LocalRemoteAccess : ILocalRemoteAccess
    {
        private const uint OsEnabled = 2;
        private readonly AmtDevice _device;

        public LocalRemoteAccess(AmtDevice device)
        {
            _device = device;
        }

        public void OpenUserInitiatedConnection()
        {
            bool bound = _device.Find(RemoteAccessAdmin.Binding).Any(b => b.Values("PolicySet").OfType<CimReference>()
                .SelectMany(_device.Find).Any(rule => rule["PolicyRuleName"] == "User Initiated"));
            if (!bound)
                throw new RemoteAccessManageabiltyException("No user initiated trigger with an MPS is set");
            uint.TryParse(_device.Get(RemoteAccessAdmin.UserInitiatedService, "EnabledState"), out uint state);
            if ((state & 0x8000) == 0 || (state & OsEnabled) == 0)
                throw new RemoteAccessManageabiltyException("User initiated connections from the OS are disabled");
            _device.Set(RemoteAccessAdmin.Service, "ConnectionStatus", (int)RemoteAccessConnectionStatus.Connected);
        }

        public void CloseUserInitiatedConnection()
        {
            _device.Set(RemoteAccessAdmin.Service, "ConnectionStatus", (int)RemoteAccessConnectionStatus.NotConnected);
        }

        public RemoteAccessConnectionSettings GetRemoteAccessConnectionSettings()
        {
            int.TryParse(_device.Get(RemoteAccessAdmin.Service, "ConnectionStatus"), out int status);
            return new RemoteAccessConnectionSettings { ConnectionStatus = (RemoteAccessConnectionStatus)status };
        }
    }
}
