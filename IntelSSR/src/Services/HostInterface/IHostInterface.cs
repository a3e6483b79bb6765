using System;

namespace Intel.SSR.Services.HostInterface
{
    /// <summary>
    /// Register access on the host (memory-mapped device space), handed in by the tool that owns it.
    /// </summary>
    public interface IHostInterface
    {
        UInt32 HTreadUint(UInt64 address);

        /// <summary>Writes the low size bytes of data at address.</summary>
        void HTwrite(Int64 data, int size, UInt64 address);

        void HTwriteUint(UInt64 address, UInt32 data);
    }
}
