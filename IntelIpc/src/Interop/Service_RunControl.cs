/*
 * Binds the native RunControl service table to ten managed delegates for halting, resuming and
 * single-stepping threads and for querying run state, per device, per domain or for the whole
 * target. The constructor copies the table once and wraps each function pointer. Callers then
 * invoke the fields, check the returned IPC_Error_Codes, and read results from out parameters:
 * either an IPC_RunStates value or an operation token.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// This class encapsulates callback functions to the IpcLib VE RunControl functionality.
    /// </summary> 
    internal class Service_RunControl
    {
        public GetAllRunStatusDelegate GetAllRunStatus;
        public GetRunStatusDelegate GetRunStatus;
        public GetRunStatusManyThreadsDelegate GetRunStatusManyThreads;
        public GoAllDelegate GoAll;
        public GoDelegate Go;
        public HaltAllDelegate HaltAll;
        public HaltDelegate Halt;
        public StepDelegate Step;
        public HaltAllInDomainDelegate HaltAllInDomain;
        public GoAllInDomainDelegate GoAllInDomain;

        /// <summary>
        /// Binding order differs from field order but has no effect, since each delegate is built
        /// independently from the copied table; any zero pointer in it makes
        /// GetDelegateForFunctionPointer throw and aborts construction.
        /// </summary>
        public Service_RunControl(IntPtr service)
        {
            IPCAPI_Service_RunControl api = (IPCAPI_Service_RunControl)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_RunControl));
            Halt = (HaltDelegate)Marshal.GetDelegateForFunctionPointer(api.HaltFunctionPointer, typeof(HaltDelegate));
            Go = (GoDelegate)Marshal.GetDelegateForFunctionPointer(api.GoFunctionPointer, typeof(GoDelegate));
            HaltAll = (HaltAllDelegate)Marshal.GetDelegateForFunctionPointer(api.HaltAllFunctionPointer, typeof(HaltAllDelegate));
            GoAll = (GoAllDelegate)Marshal.GetDelegateForFunctionPointer(api.GoAllFunctionPointer, typeof(GoAllDelegate));
            GetRunStatus = (GetRunStatusDelegate)Marshal.GetDelegateForFunctionPointer(api.GetRunStatusFunctionPointer, typeof(GetRunStatusDelegate));
            GetRunStatusManyThreads = (GetRunStatusManyThreadsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetRunStatusManyThreadsFunctionPointer, typeof(GetRunStatusManyThreadsDelegate));
            GetAllRunStatus = (GetAllRunStatusDelegate)Marshal.GetDelegateForFunctionPointer(api.GetAllRunStatusFunctionPointer, typeof(GetAllRunStatusDelegate));
            Step = (StepDelegate)Marshal.GetDelegateForFunctionPointer(api.StepFunctionPointer, typeof(StepDelegate));
            HaltAllInDomain = (HaltAllInDomainDelegate)Marshal.GetDelegateForFunctionPointer(api.HaltAllInDomainFunctionPointer, typeof(HaltAllInDomainDelegate));
            GoAllInDomain = (GoAllInDomainDelegate)Marshal.GetDelegateForFunctionPointer(api.GoAllInDomainFunctionPointer, typeof(GoAllInDomainDelegate));
        }

        public delegate IPC_Error_Codes GetAllRunStatusDelegate(
            [In] uint targetDomainId,

            out IPC_RunStates status);

        public delegate IPC_Error_Codes GetRunStatusDelegate(
            [In] uint deviceId,

            out IPC_RunStates status);

        /// <summary>
        /// Both arrays are raw pointers passed by value, so the caller must allocate unmanaged
        /// buffers holding numStatus device ids and numStatus IPC_RunStates entries, read the
        /// results from statuses after the call, and free both buffers itself.
        /// </summary>
        public delegate IPC_Error_Codes GetRunStatusManyThreadsDelegate(
            [In] IntPtr deviceIds,
            [Out] IntPtr statuses,
            [In] int numStatus);

        public delegate IPC_Error_Codes GoAllDelegate(out ulong operationToken);

        public delegate IPC_Error_Codes GoAllInDomainDelegate(
            [In] uint targetDomainId,

            out ulong operationToken);

        public delegate IPC_Error_Codes GoDelegate(
            [In] uint deviceId,

            out ulong operationToken);

        public delegate IPC_Error_Codes HaltAllDelegate(out ulong operationToken);

        public delegate IPC_Error_Codes HaltAllInDomainDelegate(
            [In] uint targetDomainId,

            out ulong operationToken);

        /// <summary>
        /// Unlike Go and the domain calls, Halt takes the token by ref, so the caller must
        /// initialize it and its value is passed into native code, which may update it.
        /// </summary>
        public delegate IPC_Error_Codes HaltDelegate(
            [In] uint deviceId,
            [In, Out] ref ulong operationToken);

        public delegate IPC_Error_Codes StepDelegate(
            [In] uint deviceId,
            [In] IPC_StepTypes stepType,
            [In] int numSteps,

            out ulong operationToken);
    }
}
