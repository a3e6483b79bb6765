namespace Intel.Ipc.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    
    
    /// <summary>
    /// API group to access Intel(R) IPC capabilities, they may be located on the local and/or the remote platform(s)
    /// Low level IPC API access. All functions return IPC_SUCCESS upon success or one of the error values
    ///     in the enumeration IPC_Result
    /// </summary>
    internal static class IpcApiAccess_x86
    {
        
        /// <summary>
        /// The file name is resolved at first call to any entry point below, not at type load; if
        /// the 32-bit library cannot be found or loaded, that first call throws
        /// DllNotFoundException or BadImageFormatException rather than returning an IPC status
        /// code.
        /// </summary>
        private const string DLLNAME = "IpcApiAccess_x86.dll";
        
        /// <summary>
        /// Connect to local and/or remote platform
        /// </summary>
        /// <param name="remoteURL">URL of remote server, NULL if only local system should be acceessed</param>
        /// <returns>IPC execution status</returns>
        [DllImport(DLLNAME, CallingConvention=CallingConvention.StdCall, EntryPoint="IPC_Connect", ExactSpelling=true, CharSet=CharSet.Auto)]
        internal static extern uint IPC_Connect(
                    [MarshalAs(UnmanagedType.LPTStr)]
                    string remoteURL);
        
        /// <summary>
        /// Connect to services in the same process.
        /// inSameProcessMode
        /// - NO_IPC_CONNECTION_PROCESS_MODE Not connected at all
        /// - IPC_CONNECTION_PROCESS_MODE    Connected by inprocess
        /// - IPC_CONNECTION_OOP_MODE        Connected by openProcess
        /// - IPC_CONNECTION_OOAPP_MODE      Connected by serviceManager
        /// </summary>
        /// <param name="inSameProcessMode">OUT - Type of inter process communication is established       </param>
        /// <returns>IPC execution status</returns>
        [DllImport(DLLNAME, CallingConvention=CallingConvention.StdCall, EntryPoint="IPC_ConnectInSameProcess", ExactSpelling=true, CharSet=CharSet.Auto)]
        internal static extern uint IPC_ConnectInSameProcess(out int inSameProcessMode);
        
        /// <summary>
        /// Get the IPC connection status
        /// see also: IPC_IsConnected , IPC_IsInSameProcess, IPC_IsUsingOutofProcess , IPC_IsOutofProcessOverNetwork, IPC_IsUsingOutofProcessApp
        /// </summary>
        /// <param name="status">IPC connection status - IPC_ConnectStatus</param>
        /// <returns>IPC execution status</returns>
        [DllImport(DLLNAME, CallingConvention=CallingConvention.StdCall, EntryPoint="IPC_GetConnectionStatus", ExactSpelling=true, CharSet=CharSet.Auto)]
        internal static extern uint IPC_GetConnectionStatus(out IPC_ConnectStatus status);
        
        /// <summary>
        /// Query the IPC API version.
        /// The Intel(R) IPC version consists of three parts: Major.minor.build
        ///   - major and minor will only be changed, if the client code needs to change due
        ///   to some internal structural change in the API.
        ///   - The build number will be incremented by one for every build.
        ///   The integrity of the version number of the binaries and the headers can be checked using the
        ///   integer return value which contains the header version
        /// </summary>
        /// <param name="fileVersion">Version of IPC API as specified in the VERSION file</param>
        /// <param name="headerVersion">Version of IPC header as defined in this header</param>
        /// <returns>IPC execution status</returns>
        [DllImport(DLLNAME, CallingConvention=CallingConvention.StdCall, EntryPoint="IPC_GetAPIVersion", ExactSpelling=true, CharSet=CharSet.Auto)]
        internal static extern uint IPC_GetAPIVersion(
                    ref IPC_Version fileVersion, 
                    out uint headerVersion);
        
        /// <summary>
        /// Public method exposed to application level client.
        /// Releases all the services from IPC Service manager and closes the connection that was opened to remote service.
        /// Closes the connection with the remote RPC server.
        /// </summary>
        /// <returns>IPC execution status</returns>
        [DllImport(DLLNAME, CallingConvention=CallingConvention.StdCall, EntryPoint="IPC_Disconnect", ExactSpelling=true, CharSet=CharSet.Auto)]
        internal static extern uint IPC_Disconnect();
        
        /// <summary>
        /// Get a specific Intel(R) IPC service to make calls on
        /// </summary>
        /// <param name="serviceId">service ID as specified in IPC_ServiceId</param>
        /// <param name="service">the corresponding service API specific to serviceId, such as IPC_ServiceCMD_API</param>
        /// <returns>IPC execution status</returns>
        [DllImport(DLLNAME, CallingConvention=CallingConvention.StdCall, EntryPoint="IPC_GetService", ExactSpelling=true, CharSet=CharSet.Auto)]
        internal static extern uint IPC_GetService(IPC_ServiceId serviceId, out System.IntPtr service);
        
        /// <summary>
        /// This entry is declared with CharSet.Ansi while the others use CharSet.Auto, and it
        /// returns a raw pointer instead of a marshalled string, so callers must read it with
        /// Marshal.PtrToStringAnsi. The marshaller never frees the returned buffer, and the pointer
        /// may be null, which PtrToStringAnsi turns into a null string.
        /// </summary>
        [DllImport(DLLNAME, CallingConvention=CallingConvention.StdCall, EntryPoint="IPC_GetLastErrorMessage", ExactSpelling=true, CharSet=CharSet.Ansi)]
        internal static extern System.IntPtr IPC_GetLastErrorMessage(uint errorCode);
    }
}
