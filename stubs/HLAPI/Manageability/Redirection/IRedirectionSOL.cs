// Stand-in for the AMT High Level API (HLAPI): serial-over-LAN, the host's serial console reached
// through the AMT: a session, its status changes, and the bytes that go to and come from the host.
using System;

namespace Intel.Manageability.Redirection
{
    public interface IRedirectionSOL : IRedirectionAdmin
    {
        event EventHandler<SOLEventArgs> OnStatusChange;
        event EventHandler<SOLEventArgs> OnDataReceived;
        void StartSOL();
        void StopSOL();
        void Send(byte[] data);
    }
}
