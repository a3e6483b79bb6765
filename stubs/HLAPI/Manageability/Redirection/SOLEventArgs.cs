// Stand-in for the AMT High Level API (HLAPI): a serial-over-LAN session's status, and the bytes the
// host sent when data arrives.
using System;

namespace Intel.Manageability.Redirection
{
    public class SOLEventArgs : EventArgs
    {
        public SOLEventArgs(SOLStatus status, byte[] data = null)
        {
            Status = status;
            Data = data;
        }

        public SOLStatus Status { get; }
        public byte[] Data { get; }
    }
}
