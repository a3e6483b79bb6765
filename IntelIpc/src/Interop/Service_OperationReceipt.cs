/*
 * Wraps the native operation-receipt service, the other half of the token scheme used by
 * Service_Memory. An operation yields a 64-bit token, and the delegates here use that token to
 * read its status, error code, error text and result value. They can also cancel or flush the
 * operation and destroy one or many tokens. The constructor copies the native function table once
 * and turns each pointer into a Cdecl delegate.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// Delegates are fixed at construction and hold no token state of their own. The caller owns
    /// each token and decides when to destroy it.
    /// </summary>
    internal class Service_OperationReceipt
    {
        #region C API Definitions for Service_OperationReceipt

        /// <summary>
        /// Reads the result into the caller's IPC_BitData; the GetValueAs delegates below return it
        /// as a fixed-width integer instead.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetValueDelegate([In] UInt64 operationToken, [In, Out] ref IPC_BitData data);
        public GetValueDelegate GetValue;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetValueAsUInt64Delegate([In] UInt64 operationToken, [In, Out] ref UInt64 data);
        public GetValueAsUInt64Delegate GetValueAsUInt64;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetValueAsUInt32Delegate([In] UInt64 operationToken, [In, Out] ref UInt32 data);
        public GetValueAsUInt32Delegate GetValueAsUInt32;

        /// <summary>
        /// The UInt16 and byte variants complete the set of fixed widths, so the caller picks the
        /// delegate matching the size it expects back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetValueAsUInt16Delegate([In] UInt64 operationToken, [In, Out] ref UInt16 data);
        public GetValueAsUInt16Delegate GetValueAsUInt16;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetValueAsUInt8Delegate([In] UInt64 operationToken, [In, Out] ref byte data);
        public GetValueAsUInt8Delegate GetValueAsUInt8;

        /// <summary>
        /// data is a caller-allocated unmanaged block of at least maxByteCount bytes. byteCount
        /// comes back through ref with the number of bytes reported. The caller copies those bytes
        /// out, for example with Marshal.Copy, and then frees the block.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetValueAsRawBytesDelegate([In] UInt64 operationToken, IntPtr data, [In] int maxByteCount, [In, Out] ref int byteCount);
        public GetValueAsRawBytesDelegate GetValueAsRawBytes;

        /// <summary>
        /// Cancel, Destroy and Flush each take a single token; Destroy also has a batch form,
        /// DestroyMany.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes CancelDelegate([In] UInt64 operationToken);
        public CancelDelegate Cancel;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes DestroyDelegate([In] UInt64 operationToken);
        public DestroyDelegate Destroy;

        /// <summary>
        /// operationReceiptTokens points to numTokens contiguous UInt64 tokens in unmanaged memory
        /// that the caller lays out and frees. For example, three tokens need a 24-byte block.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes DestroyManyDelegate([In] IntPtr operationReceiptTokens, [In] UInt32 numTokens);
        public DestroyManyDelegate DestroyMany;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes FlushDelegate([In] UInt64 operationToken);
        public FlushDelegate Flush;

        /// <summary>
        /// Same buffer contract as GetValueAsRawBytes: the caller supplies data with room for
        /// maxByteCount bytes and reads byteCount back. The message arrives as bytes, so decoding
        /// it is left to the caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetOperationErrorMessageDelegate(
            [In] UInt64 operationToken,
            IntPtr data,
            [In] Int32 maxByteCount,
            [In, Out] ref Int32 byteCount);
        public GetOperationErrorMessageDelegate GetOperationErrorMessage;

        /// <summary>
        /// Two codes are kept apart here. The IPC_Error_Codes return says whether the query itself
        /// worked, while operationErrorCode carries the operation's own error as a plain Int32.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetOperationErrorResultDelegate([In] UInt64 operationToken, [In, Out] ref Int32 operationErrorCode);
        public GetOperationErrorResultDelegate GetOperationErrorResult;

        /// <summary>
        /// The status is written into the caller's IPC_OperationStatus by reference.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetOperationStatusDelegate(
            [In] UInt64 operationToken, [In, Out] ref IPC_OperationStatus operationStatus);
        public GetOperationStatusDelegate GetOperationStatus;

        #endregion C API Definitions for Service_OperationReceipt

        /// <summary>
        /// Constructor, takes as an argument the pointer returned
        /// from the IPCAPI_GetService(IPC_SERVICE_OPERATIONSUPERVISOR)
        /// function.  Retrieves exported delegate function pointers
        /// from the Service interface and stores them as C# delegates.
        /// Such delegates can later be invoked from C#.
        /// </summary>
        /// <param name="service"> must not be null.
        ///        service=IPCAPI_GetService(IPC_SERVICE_OPERATIONSUPERVISOR).</param>
        public Service_OperationReceipt(IntPtr service)
        {
            // The assignments below run in a different order from the declarations. Each one is
            // independent of the others, so the order has no effect.
            IPCAPI_Service_OperationReceipt myInterface = (IPCAPI_Service_OperationReceipt)Marshal.PtrToStructure(
               service, typeof(IPCAPI_Service_OperationReceipt));

            // Each GetDelegateForFunctionPointer call relies on the delegate type matching the
            // native export exactly; a mismatch is not detected until the delegate is invoked.
            Cancel = (CancelDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.CancelFunctionPointer, typeof(CancelDelegate));

            Destroy = (DestroyDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.DestroyFunctionPointer, typeof(DestroyDelegate));

            DestroyMany = (DestroyManyDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.DestroyManyFunctionPointer, typeof(DestroyManyDelegate));

            Flush = (FlushDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.FlushFunctionPointer, typeof(FlushDelegate));

            GetOperationErrorMessage = (GetOperationErrorMessageDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetOperationErrorMessageFunctionPointer, typeof(GetOperationErrorMessageDelegate));

            GetOperationErrorResult = (GetOperationErrorResultDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetOperationErrorResultFunctionPointer, typeof(GetOperationErrorResultDelegate));

            GetOperationStatus = (GetOperationStatusDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetOperationStatusFunctionPointer, typeof(GetOperationStatusDelegate));

            GetValue = (GetValueDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetValueFunctionPointer, typeof(GetValueDelegate));

            GetValueAsUInt64 = (GetValueAsUInt64Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetValueAsUInt64FunctionPointer, typeof(GetValueAsUInt64Delegate));

            GetValueAsUInt32 = (GetValueAsUInt32Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetValueAsUInt32FunctionPointer, typeof(GetValueAsUInt32Delegate));

            GetValueAsUInt16 = (GetValueAsUInt16Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetValueAsUInt16FunctionPointer, typeof(GetValueAsUInt16Delegate));

            GetValueAsUInt8 = (GetValueAsUInt8Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetValueAsUInt8FunctionPointer, typeof(GetValueAsUInt8Delegate));

            GetValueAsRawBytes = (GetValueAsRawBytesDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetValueAsRawBytesFunctionPointer, typeof(GetValueAsRawBytesDelegate));
        }
    }
}
