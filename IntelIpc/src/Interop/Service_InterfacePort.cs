/*
 * Turns a native table of interface-port function pointers into managed delegates that can be
 * called directly. The constructor copies the table from unmanaged memory into an
 * IPCAPI_Service_InterfacePort value. It then wraps each of the nine entries in a matching
 * delegate type stored in a public field. Every call takes a port id, reports its outcome as an
 * IPC_Error_Codes value, and hands results back through out parameters.
 */
namespace Intel.Ipc.Interop
{
    using System;
    using System.Runtime.InteropServices;

    internal class Service_InterfacePort
    {
        public delegate IPC_Error_Codes CloseWindowDelegate([In] UInt32 portId);

        public delegate IPC_Error_Codes GetInterfacePortConfigurationDelegate([In] UInt32 portId, out IPC_InterfacePortConfiguration pConfiguration);

        public delegate IPC_Error_Codes GetInterfacePortStateDelegate([In] UInt32 portId, out IPC_InterfacePortStates pState);

        public delegate IPC_Error_Codes IsDataAvailableDelegate([In] UInt32 portId, out IPC_BOOL pIsDataAvailable);

        public delegate IPC_Error_Codes OpenWindowDelegate([In] UInt32 portId, [In] ref IPC_InterfacePortConfiguration pConfiguration);

        /// <summary>
        /// The caller owns the unmanaged buffer behind ptr and must make it at least bufferSize
        /// bytes; pReturnedDataLength reports how many bytes were actually filled.
        /// </summary>
        public delegate IPC_Error_Codes ReadDelegate([In] UInt32 portId, [In] UInt32 bufferSize, [Out] IntPtr ptr, out UInt32 pReturnedDataLength);

        /// <summary>
        /// Instead of a managed buffer, the shared-memory variants move data to or from a region
        /// named by sharedMemoryHandle, starting bufferOffset bytes into it.
        /// </summary>
        public delegate IPC_Error_Codes ReadToSharedMemoryDelegate([In] UInt32 portId, [In] UInt32 bytesToRead, [In] UInt32 bufferOffset, [In] UInt64 sharedMemoryHandle, out UInt32 pReturnedDataLength);

        /// <summary>
        /// The managed array is marshaled in for the call; bufferSize tells the native side how
        /// many of its bytes to send, and pWrittenDataLength reports how many were written.
        /// </summary>
        public delegate IPC_Error_Codes WriteDelegate([In] UInt32 portId, [In] UInt32 bufferSize, [In] byte[] pBuffer, out UInt32 pWrittenDataLength);

        public delegate IPC_Error_Codes WriteFromSharedMemoryDelegate([In] UInt32 portId, [In] UInt32 bytesToWrite, [In] UInt32 bufferOffset, [In] UInt64 sharedMemoryHandle, out UInt32 pWrittenDataLength);

        public CloseWindowDelegate CloseWindow;
        public GetInterfacePortConfigurationDelegate GetInterfacePortConfiguration;
        public GetInterfacePortStateDelegate GetInterfacePortState;
        public IsDataAvailableDelegate IsDataAvailable;
        public OpenWindowDelegate OpenWindow;
        public ReadDelegate Read;
        public ReadToSharedMemoryDelegate ReadToSharedMemory;
        public WriteDelegate Write;
        public WriteFromSharedMemoryDelegate WriteFromSharedMemory;

        /// <summary>
        /// service must point to a native table laid out like IPCAPI_Service_InterfacePort. The
        /// copied table is not kept, but the native functions must stay loaded while the delegates
        /// are used.
        /// </summary>
        public Service_InterfacePort(IntPtr service)
        {
            IPCAPI_Service_InterfacePort service_InterfacePort = (IPCAPI_Service_InterfacePort)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_InterfacePort));

            // GetDelegateForFunctionPointer throws on a null pointer, so an empty entry anywhere
            // in the table makes construction fail instead of leaving a partly filled wrapper.
            GetInterfacePortConfiguration = (GetInterfacePortConfigurationDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.GetInterfacePortConfigurationPointer, typeof(GetInterfacePortConfigurationDelegate));
            GetInterfacePortState = (GetInterfacePortStateDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.GetInterfacePortStatePointer, typeof(GetInterfacePortStateDelegate));
            OpenWindow = (OpenWindowDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.OpenWindowPointer, typeof(OpenWindowDelegate));
            Read = (ReadDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.ReadPointer, typeof(ReadDelegate));
            CloseWindow = (CloseWindowDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.CloseWindowPointer, typeof(CloseWindowDelegate));
            IsDataAvailable = (IsDataAvailableDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.IsDataAvailablePointer, typeof(IsDataAvailableDelegate));
            Write = (WriteDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.Write, typeof(WriteDelegate));
            ReadToSharedMemory = (ReadToSharedMemoryDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.ReadToSharedMemory, typeof(ReadToSharedMemoryDelegate));
            WriteFromSharedMemory = (WriteFromSharedMemoryDelegate)Marshal.GetDelegateForFunctionPointer(service_InterfacePort.WriteFromSharedMemory, typeof(WriteFromSharedMemoryDelegate));
        }
    }
}
