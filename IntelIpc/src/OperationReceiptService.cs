/*
 * Acts on the operation receipt tokens returned by the other service wrappers: it checks status
 * and error results, cancels, flushes and destroys operations, and reads back values. Results of
 * variable size use a two-call pattern on the same native method. A first call with a zero pointer
 * and a size of 0 reports the byte count needed. A native block of that size is then allocated,
 * filled by a second call, copied into a managed array, and freed in a finally block. Fixed-size
 * values come back through ref parameters. GetInstance caches a single wrapper in a static field,
 * and Dispose clears it.
 */
using Intel.Ipc.Interop;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Intel.Ipc
{
    public class OperationReceiptService : IDisposable
    {
        private Service_OperationReceipt _service;

        private static volatile OperationReceiptService serviceInstance;

        private OperationReceiptService(Service_OperationReceipt service)
        {
            this._service = service;
        }

        /// <summary>
        /// The service argument is used only when no wrapper is cached.
        /// </summary>
        internal static OperationReceiptService GetInstance(Service_OperationReceipt service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new OperationReceiptService(service);
            }
            return serviceInstance;
        }

        public void Cancel(UInt64 operationReceiptToken)
        {
            IPC_Error_Codes ipcError = _service.Cancel(operationReceiptToken);
            Util.CheckError(ipcError);
        }

        public void Flush(UInt64 operationReceiptToken)
        {
            IPC_Error_Codes ipcError = _service.Flush(operationReceiptToken);
            Util.CheckError(ipcError);
        }

        public String GetOperationErrorMessage(UInt64 operationReceiptToken)
        {
            IntPtr bufferPtr = IntPtr.Zero;
            Int32 msgLength = 0;
            // Stays null until the copy succeeds, so the return reads whatever this holds after
            // the try block.
            byte[] managedBuffer = null;

            try
            {
                // Determine number of bytes required to hold the string
                Int32 allocBufferSize = GetOperationErrorMessageDetermineNumBytes(operationReceiptToken);

                // Allocate native buffer
                bufferPtr = Marshal.AllocHGlobal(allocBufferSize);
                
                // Get error string
                IPC_Error_Codes ipcError = _service.GetOperationErrorMessage(operationReceiptToken, bufferPtr, allocBufferSize, ref msgLength);
                // The second call uses the same token with a real block of allocBufferSize bytes.
                // If the first pass reported 20, this is a 20-byte block.
                Util.CheckError(ipcError);
                
                // Copy native buffer to managed buffer
                managedBuffer = new byte[allocBufferSize];
                // The whole block is copied into managed memory before the finally block frees
                // bufferPtr, since the pointer is no longer valid after that.
                Marshal.Copy(bufferPtr, managedBuffer, 0, managedBuffer.Length);
            }
            finally
            {
                // Free the native bufferPtr
                if (bufferPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(bufferPtr);
                }
            }

            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later, so the same bytes can decode differently on each runtime.
            return Encoding.Default.GetString(managedBuffer);
        }

        /// <summary>
        /// First pass of the two-call pattern. It passes IntPtr.Zero with a size of 0, and the only
        /// output it uses is msgLength, which becomes the allocation size for the real call.
        /// </summary>
        private Int32 GetOperationErrorMessageDetermineNumBytes(UInt64 operationReceiptToken)
        {
            IntPtr bufferPtr = IntPtr.Zero;
            Int32 msgLength = 0;

            IPC_Error_Codes ipcError = _service.GetOperationErrorMessage(operationReceiptToken, bufferPtr, 0, ref msgLength);
            Util.CheckError(ipcError);
            
            return msgLength;
        }

        public IPC_OperationStatus GetOperationStatus(UInt64 operationReceiptToken)
        {
            // Pending is only the starting value passed by ref. The service overwrites it with the
            // token's status.
            IPC_OperationStatus status = IPC_OperationStatus.IPC_OperationStatus_Pending;

            IPC_Error_Codes ipcError = _service.GetOperationStatus(operationReceiptToken, ref status);
            Util.CheckError(ipcError);

            return status;
        }

        public IPC_Error_Codes GetOperationErrorResult(UInt64 operationReceiptToken)
        {
            Int32 operationErrorCode = 0;

            // Two codes are involved here. ipcError is the outcome of this query call, while
            // operationErrorCode is the operation's own result.
            IPC_Error_Codes ipcError = _service.GetOperationErrorResult(operationReceiptToken, ref operationErrorCode);
            Util.CheckError(ipcError);

            // The Int32 result is cast straight to IPC_Error_Codes, with no check that it is a
            // defined member.
            return (IPC_Error_Codes)operationErrorCode;
        }

        public void Destroy(UInt64 operationReceiptToken)
        {
            IPC_Error_Codes ipcError = _service.Destroy(operationReceiptToken);
            Util.CheckError(ipcError);
        }

        public void DestroyMany(UInt64[] operationReceiptTokens, UInt32 numTokens)
        {
            IntPtr bufferPtr = IntPtr.Zero;

            try
            {
                // Allocate native buffer
                bufferPtr = Marshal.AllocHGlobal(operationReceiptTokens.Length * sizeof(UInt64));
                

                // Copy managed tokens to native buffer
                byte[] managedBuffer = new byte[operationReceiptTokens.Length * sizeof(UInt64)];
                // The native size comes from operationReceiptTokens.Length at 8 bytes per token,
                // so 4 tokens give 32 bytes. Marshal.Copy has no UInt64[] overload, so
                // Buffer.BlockCopy first flattens the tokens into bytes.
                Buffer.BlockCopy(operationReceiptTokens, 0, managedBuffer, 0, operationReceiptTokens.Length * sizeof(UInt64));
                // After this copy, the service receives the native block plus numTokens. The count
                // the service gets is numTokens, not the array length.
                Marshal.Copy(managedBuffer, 0, bufferPtr, operationReceiptTokens.Length * sizeof(UInt64));

                // Make native call with copied tokens
                IPC_Error_Codes ipcError = _service.DestroyMany(bufferPtr, numTokens);
                Util.CheckError(ipcError);
            }
            finally
            {
                // Free the native bufferPtr
                if (bufferPtr != IntPtr.Zero)
                {
                    // Frees the block whether or not the destroy call or its check throws.
                    Marshal.FreeHGlobal(bufferPtr);
                }
            }
        }

        public byte[] GetValueAsRawBytes(UInt64 operationReceiptToken)
        {
            Int32 msgLength = 0;
            byte[] managedBuffer = null;
            IntPtr bufferPtr = IntPtr.Zero;

            try
            {
                // Determine how many bytes are required to hold the returned value
                Int32 numBytes = GetValueAsRawBytesDetermineNumBytes(operationReceiptToken);

                // allocate unmanaged memory
                bufferPtr = Marshal.AllocHGlobal(numBytes);

                // Fetch raw value from ipc call
                IPC_Error_Codes ipcError = _service.GetValueAsRawBytes(operationReceiptToken, bufferPtr, numBytes, ref msgLength);
                // The second pass fills a block of exactly numBytes, the size reported by
                // GetValueAsRawBytesDetermineNumBytes.
                Util.CheckError(ipcError);

                // copy native memory to managed memory
                managedBuffer = new byte[numBytes];
                // The returned array's length equals the size reported by the first pass. If that
                // pass reports 16, the array has 16 bytes.
                Marshal.Copy(bufferPtr, managedBuffer, 0, managedBuffer.Length);
            }
            finally
            {
                if (bufferPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(bufferPtr);
                }
            }

            return managedBuffer;
        }

        /// <summary>
        /// Public, so callers can learn the raw size without fetching the data. It passes
        /// IntPtr.Zero and 0 and returns the length the service writes into numBytes.
        /// </summary>
        public Int32 GetValueAsRawBytesDetermineNumBytes(UInt64 operationReceiptToken)
        {
            Int32 numBytes = 0;
            IntPtr bufferPtr = IntPtr.Zero;
            
            IPC_Error_Codes ipcError = _service.GetValueAsRawBytes(operationReceiptToken, bufferPtr, 0, ref numBytes);
            Util.CheckError(ipcError);

            return numBytes;
        }

        public Byte GetValueAsUInt8(UInt64 operationReceiptToken)
        {
            Byte val = 0;

            IPC_Error_Codes ipcError = _service.GetValueAsUInt8(operationReceiptToken, ref val);
            Util.CheckError(ipcError);

            return val;
        }

        public UInt16 GetValueAsUInt16(UInt64 operationReceiptToken)
        {
            UInt16 val = 0;

            IPC_Error_Codes ipcError = _service.GetValueAsUInt16(operationReceiptToken, ref val);
            Util.CheckError(ipcError);

            return val;
        }

        public UInt32 GetValueAsUInt32(UInt64 operationReceiptToken)
        {
            UInt32 val = 0;

            IPC_Error_Codes ipcError = _service.GetValueAsUInt32(operationReceiptToken, ref val);
            Util.CheckError(ipcError);

            return val;
        }

        public UInt64 GetValueAsUInt64(UInt64 operationReceiptToken)
        {
            UInt64 val = 0;

            IPC_Error_Codes ipcError = _service.GetValueAsUInt64(operationReceiptToken, ref val);
            Util.CheckError(ipcError);

            return val;
        }

        public IPC_BitData GetValue(UInt64 operationReceiptToken)
        {
            IPC_BitData val = new IPC_BitData();
            // structureSize is set to the unmanaged size of IPC_BitData as computed by
            // Marshal.SizeOf, not its managed size, before val is passed by ref to the service.
            val.structureSize = (UInt32)Marshal.SizeOf(typeof(IPC_BitData));

            IPC_Error_Codes ipcError = _service.GetValue(operationReceiptToken, ref val);
            Util.CheckError(ipcError);
            
            return val;
        }

        public void Dispose()
        {
            // Clears only the static cache.
            serviceInstance = null;
        }
    }
}
