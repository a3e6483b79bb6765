/*
 * Exposes the native Register service as five managed delegates covering MSR reads and writes,
 * named register reads and writes, and CPUID reads. The constructor snapshots the native function
 * table at the given pointer and binds each entry to its delegate type. Afterwards each field is a
 * direct call into native code that returns an IPC_Error_Codes and hands back an operation token.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// This class encapsulates callback functions to the IpcLib VE Register functionality.
    /// </summary> 
    internal class Service_Register
    {
        public ReadMsrDelegate ReadMsr;
        public WriteMsrDelegate WriteMsr;
        public ReadRegisterDelegate ReadRegister;
        public WriteRegisterDelegate WriteRegister;
        public ReadCPUIDValuePointerDelegate ReadCPUIDValue;

        /// <summary>
        /// Requires a valid pointer to an IPCAPI_Service_Register; the table is copied once by
        /// PtrToStructure, and any zero entry makes GetDelegateForFunctionPointer throw.
        /// </summary>
        public Service_Register(IntPtr service)
        {
            IPCAPI_Service_Register api = (IPCAPI_Service_Register)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_Register));
            ReadMsr = (ReadMsrDelegate)Marshal.GetDelegateForFunctionPointer(api.ReadMsrPointer, typeof(ReadMsrDelegate));
            WriteMsr = (WriteMsrDelegate)Marshal.GetDelegateForFunctionPointer(api.WriteMsrPointer, typeof(WriteMsrDelegate));
            ReadRegister = (ReadRegisterDelegate)Marshal.GetDelegateForFunctionPointer(api.ReadRegisterPointer, typeof(ReadRegisterDelegate));
            WriteRegister = (WriteRegisterDelegate)Marshal.GetDelegateForFunctionPointer(api.WriteRegisterPointer, typeof(WriteRegisterDelegate));
            ReadCPUIDValue = (ReadCPUIDValuePointerDelegate)Marshal.GetDelegateForFunctionPointer(api.ReadCPUIDValuePointer, typeof(ReadCPUIDValuePointerDelegate));
        }

        public delegate IPC_Error_Codes ReadCPUIDValuePointerDelegate(
            [In] uint deviceId,
            [In] uint inputEax,
            [In] uint inputEcx,
            [In] IPC_CPUID_OutputRegisters whichRegister,

            out ulong operationToken);

        public delegate IPC_Error_Codes ReadMsrDelegate(
            [In] uint threadDeviceId,
            [In] uint msrIndex,

            out ulong operationToken);

        /// <summary>
        /// registerName uses the default delegate string marshaling, and the ref token means the
        /// caller must initialize it and its value is sent into native code and read back, unlike
        /// the out tokens of the MSR and CPUID reads.
        /// </summary>
        public delegate IPC_Error_Codes ReadRegisterDelegate(
            [In] uint threadDeviceId,
            [In] string registerName,
            [In, Out] ref ulong operationToken);

        /// <summary>
        /// bitData is passed by reference in both directions, so native code reads the caller's
        /// struct and any changes it makes are copied back after the call.
        /// </summary>
        public delegate IPC_Error_Codes WriteMsrDelegate(
            [In] uint threadDeviceId,
            [In] uint msrIndex,
            [In, Out] ref IPC_BitData bitData,
            [In, Out] ref ulong operationToken);

        public delegate IPC_Error_Codes WriteRegisterDelegate(
            [In] uint threadDeviceId,
            [In] string registerName,
            [In, Out] ref IPC_BitData bitData,
            [In, Out] ref ulong operationToken);
    }
}
