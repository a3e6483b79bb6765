// Stand-in for the AMT High Level API (HLAPI): the AMT's clock.
using System;

namespace Intel.Manageability.TimeSynchronization
{
    public interface ITimeSynchronization
    {
        DateTime GetNetworkTime();
        void SetUtcNetworkTime();
    }
}
