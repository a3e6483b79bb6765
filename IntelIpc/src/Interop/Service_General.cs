/*
 * Wraps a native table of function pointers for general services. The constructor copies the
 * unmanaged IPCAPI_Service_General struct at the given address into managed memory, then turns
 * each of its five entries into a typed delegate stored in a public field. Callers invoke those
 * fields directly and receive IPC_Error_Codes back. The shared-memory trio works on a UInt64
 * handle: AllocateSharedMemory produces it, GetSharedMemoryAddress maps it to a pointer, and
 * FreeSharedMemory releases it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Intel.Ipc.Interop
{
    class Service_General
    {
        #region delegate prototypes

        public delegate IPC_Error_Codes GetImplementationVersionDelegate([In, Out]ref IPC_Version version);

        /// <summary>
        /// The identifier is marshalled as an ANSI string in the out direction, into the caller's
        /// buffer.
        /// </summary>
        public delegate IPC_Error_Codes GetImplementationIdentifierDelegate(
        [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder identifier);


        public delegate IPC_Error_Codes AllocateSharedMemoryDelegate(
          [In] UInt32 memorySize,
          out UInt64 handle);

        public delegate IPC_Error_Codes FreeSharedMemoryDelegate([In] UInt64 handle);


        public delegate IPC_Error_Codes GetSharedMemoryAddressDelegate(
          [In] UInt64 handle,
          out IntPtr ptr);
        #endregion delegate prototypes

        public GetImplementationVersionDelegate GetImplementationVersion;
        public GetImplementationIdentifierDelegate GetImplementationIdentifier;
        public AllocateSharedMemoryDelegate AllocateSharedMemory;
        public GetSharedMemoryAddressDelegate GetSharedMemoryAddress;
        public FreeSharedMemoryDelegate FreeSharedMemory;

        public Service_General(IntPtr service)
        {
            // The struct is copied once here, so the delegates bind to the pointers as they were
            // at construction and later changes to the native table are not seen.
            IPCAPI_Service_General serviceInternal = (IPCAPI_Service_General)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_General));

            GetImplementationVersion = (GetImplementationVersionDelegate)Marshal.GetDelegateForFunctionPointer(
                         serviceInternal.GetImplementationVersionPointer, typeof(GetImplementationVersionDelegate));
            GetImplementationIdentifier = (GetImplementationIdentifierDelegate)Marshal.GetDelegateForFunctionPointer(
                         serviceInternal.GetImplementationIdentifierPointer, typeof(GetImplementationIdentifierDelegate));

            AllocateSharedMemory = (AllocateSharedMemoryDelegate)Marshal.GetDelegateForFunctionPointer(
                         serviceInternal.AllocateSharedMemoryPointer, typeof(AllocateSharedMemoryDelegate));
            GetSharedMemoryAddress = (GetSharedMemoryAddressDelegate)Marshal.GetDelegateForFunctionPointer(
                         serviceInternal.GetSharedMemoryAddressPointer, typeof(GetSharedMemoryAddressDelegate));
            FreeSharedMemory = (FreeSharedMemoryDelegate)Marshal.GetDelegateForFunctionPointer(
                         serviceInternal.FreeSharedMemoryPointer, typeof(FreeSharedMemoryDelegate));
        }
    }
}
