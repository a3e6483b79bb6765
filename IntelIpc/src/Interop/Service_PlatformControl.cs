/*
 * Turns a native PlatformControl service table into three callable managed delegates for power
 * cycling, reset and power status queries. The constructor copies the table at the given pointer
 * and wraps each function pointer, after which callers invoke the public fields directly; each
 * call returns an IPC_Error_Codes value and delivers its result through an out parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// This class encapsulates callback functions to the IpcLib VE PlatformControl functionality.
    /// </summary> 
    internal class Service_PlatformControl
    {
        public PowerCycleTargetDelegate PowerCycleTarget;
        public GetTargetPowerStatusDelegate GetTargetPowerStatus;
        public ResetTargetDelegate ResetTarget;

        /// <summary>
        /// service must point to a valid IPCAPI_Service_PlatformControl; the table is copied once,
        /// so later changes to native memory are not seen, and a zero function pointer makes
        /// GetDelegateForFunctionPointer throw and aborts construction.
        /// </summary>
        public Service_PlatformControl(IntPtr service)
        {
            IPCAPI_Service_PlatformControl api = (IPCAPI_Service_PlatformControl)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_PlatformControl));
            PowerCycleTarget = (PowerCycleTargetDelegate)Marshal.GetDelegateForFunctionPointer(api.PowerCycleTargetPointer, typeof(PowerCycleTargetDelegate));
            GetTargetPowerStatus = (GetTargetPowerStatusDelegate)Marshal.GetDelegateForFunctionPointer(api.GetTargetPowerStatusPointer, typeof(GetTargetPowerStatusDelegate));
            ResetTarget = (ResetTargetDelegate)Marshal.GetDelegateForFunctionPointer(api.ResetTargetPointer, typeof(ResetTargetDelegate));
        }

        public delegate IPC_Error_Codes GetTargetPowerStatusDelegate(

            out IPC_BOOL status);

        public delegate IPC_Error_Codes PowerCycleTargetDelegate([In] uint debugPortId,

            out ulong operationToken);

        public delegate IPC_Error_Codes ResetTargetDelegate([In] uint debugPortId,

            out ulong operationToken);
    }
}
