using System;
using System.Runtime.InteropServices;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    /// <summary>
    /// Interface-port settings laid out to match the native structure.
    /// </summary>
    public struct IPC_InterfacePortConfiguration
    {
        /// The size of this structure - MUST be initially populated by the caller prior to passing it to the IPCAPI_Service_Config service
        /// This is to ensure proper version control of the structure since it's possible to have multiple instantiations of the structure
        /// <see cref="IPC_OperationResult.errorCode" />
        public UInt32 structureSize;

        /// <see cref="IPC_InterfacePortDataCaptureTypes"/>
        public IPC_InterfacePortDataCaptureTypes dataCaptureType;

        /// The name of the file that data capture is being routed to when dataCaptureType is set to IPC_InterfacePortDataCaptureType_File
        /// Will be null if not configured for File-based data capture
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Consts.IPC_IP_MAX_FILENAME_LENGTH)]
        public string fileName;

        /// The full file path that data capture is being routed to when dataCaptureType is set to IPC_InterfacePortDataCaptureType_File
        /// Will be null if not configured for File-based data capture
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Consts.IPC_IP_MAX_PATH_LENGTH)]
        public string filePath;

        /// The Port access modes available on this port - examples: Read, Write, Atomic, Dynamic, WriteMask, etc
        public IPC_InterfacePortAccessModes accessModes;
               
    }

    /// <summary>
    /// Explicit values so the managed and native sides agree.
    /// </summary>
    public enum IPC_InterfacePortDataCaptureTypes : int
    {
        IPC_InterfacePortDataCaptureType_Stream = 0,
        IPC_InterfacePortDataCaptureType_File = 1
    }
}
