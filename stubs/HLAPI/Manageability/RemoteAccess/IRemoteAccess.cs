// Stand-in for the AMT High Level API (HLAPI): remote access (CIRA): the management presence servers
// (MPS) the AMT tunnels to and the triggers (policies) that open the tunnel.
using System.Collections.Generic;

namespace Intel.Manageability.RemoteAccess
{
    public interface IRemoteAccess
    {
        ILocalRemoteAccess Local { get; }
        void CreateTrigger(Trigger trigger, MPS mps);
        void CreateTrigger(Trigger trigger, MPSList mpsList);
        List<Trigger> GetAllTriggersDetails();
        void RemoveAllTriggers();
        void CloseRemoteAccessConnection();
    }
}
