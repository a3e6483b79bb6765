namespace Intel.Ipc.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A static class that provides access to the IPC APIs.  
    /// This class is implemented to closely resemble the C++ header file: IpcApiAccess.h
    /// 
    /// All P/Invoke calls to the x64 API's are contained in this file
    /// </summary>
    internal static class IpcApiAccess_x64
    {
        /// <summary> DLL name </summary>
        private const string DLLNAME = "IpcApiAccess_x64.dll";


        #region Ipc C API Access

        /// <summary>
        /// CharSet.Auto sends the URL as UTF-16 on Windows, while ExactSpelling stops the
        /// marshaller from looking for an A or W suffixed export.
        /// </summary>
        [DllImport(DLLNAME, ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 IPC_Connect(string remoteURL);

        /// <summary>
        /// The out flag tells whether the library runs inside the calling process.
        /// </summary>
        [DllImport(DLLNAME, ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 IPC_ConnectInSameProcess(out Int32 inSameProcessMode);

        /// <summary>
        /// Every call returns a UInt32 that is meant to be read as an IPC_Error_Codes value, where
        /// 0 means success.
        /// </summary>
        [DllImport(DLLNAME, ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 IPC_GetConnectionStatus(out IPC_ConnectStatus status);

        /// <summary>
        /// fileVersion is passed by ref so that its structureSize, set by the caller, reaches the
        /// native side. Leaving it unset may return IPC_Error_Structure_Size_Not_Initialized.
        /// </summary>
        [DllImport(DLLNAME, ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 IPC_GetAPIVersion(ref IPC_Version fileVersion, out UInt32 headerVersion);

        [DllImport(DLLNAME, ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 IPC_Disconnect();      

        /// <summary>
        /// The returned pointer points at a native table of function pointers. Read it into the
        /// IPCAPI_Service_* struct that matches serviceId.
        /// </summary>
        [DllImport(DLLNAME, ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 IPC_GetService(IPC_ServiceId serviceId, out IntPtr service);

        /// <summary>
        /// The result is a pointer to an ANSI string, not a managed string, so the marshaller never
        /// takes ownership of it. Read it with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport(DLLNAME, ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr IPC_GetLastErrorMessage(UInt32 errorCode);

        #endregion
    }
}
