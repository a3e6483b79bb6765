/*
 * Wraps an unmanaged memory service so that memory and I/O port reads and writes on a thread
 * device can be queued from managed code. GetInstance caches a single wrapper in a static field
 * from the first service it receives, and Dispose clears that field. Each method passes its
 * arguments through, hands the error code to Util.CheckError, and returns only a receipt token.
 * Read results are not returned here; OperationReceiptService's value getters take the token
 * instead.
 */
using Intel.Ipc.Interop;
using System;

namespace Intel.Ipc
{
    public class MemoryService : IDisposable
    {
        private Service_Memory _service;

        private static volatile MemoryService serviceInstance;

        private MemoryService(Service_Memory service)
        {
            this._service = service;
        }

        /// <summary>
        /// The service argument matters only while the cache is empty.
        /// </summary>
        internal static MemoryService GetInstance(Service_Memory service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new MemoryService(service);
            }
            return serviceInstance;
        }

        public UInt64 ReadMemory(UInt32 threadDeviceId, IPC_Address address, int numBytes)
        {
            // Unlike the JTAG wrappers, the token goes to the service by ref, so the service
            // receives the starting value 0 before writing the real token.
            UInt64 opReceiptToken = 0;
            
            // numBytes stays an int here. Unlike the JTAG counts, it is not cast.
            IPC_Error_Codes ipcError = _service.ReadMemory(threadDeviceId, ref address, numBytes, ref opReceiptToken);
            Util.CheckError(ipcError);

            return opReceiptToken;
        }

        public UInt64 ReadMemoryWithAccessWidth(UInt32 threadDeviceId, IPC_Address address, int numBytes, IPC_MemoryAccessWidths accessWidth)
        {
            UInt64 opReceiptToken = 0;

            // accessWidth is passed through unchanged to the width-specific service call.
            IPC_Error_Codes ipcError = _service.ReadMemoryWithAccessWidth(threadDeviceId, ref address, numBytes, accessWidth, ref opReceiptToken);
            Util.CheckError(ipcError);

            return opReceiptToken;
        }
        
        public UInt64 WriteMemory(UInt32 threadDeviceId, IPC_Address address, int numBytes, IPC_BitData data)
        {
            UInt64 opReceiptToken = 0;

            // data goes by ref together with the address. numBytes is not compared with the size
            // of data here.
            IPC_Error_Codes ipcError = _service.WriteMemory(threadDeviceId, ref address, numBytes, ref data, ref opReceiptToken);
            Util.CheckError(ipcError);

            return opReceiptToken;
        }

        public UInt64 WriteMemoryWithAccessWidth(UInt32 threadDeviceId, IPC_Address address, int numBytes, IPC_MemoryAccessWidths accessWidth, IPC_BitData data)
        {
            UInt64 opReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.WriteMemoryWithAccessWidth(threadDeviceId, ref address, numBytes, accessWidth, ref data, ref opReceiptToken);
            Util.CheckError(ipcError);

            return opReceiptToken;
        }

        public UInt64 ReadIO(UInt32 threadDeviceId, Int32 ioPort, IPC_PortDataSizes dataSize)
        {
            UInt64 opReceiptToken = 0;

            // dataSize selects the port width. The value that is read is not returned here, only
            // the token.
            IPC_Error_Codes ipcError = _service.ReadIO(threadDeviceId, ioPort, dataSize, ref opReceiptToken);
            Util.CheckError(ipcError);

            return opReceiptToken;
        }

        public UInt64 WriteIO(UInt32 threadDeviceId, Int32 ioPort, IPC_PortDataSizes dataSize, UInt32 value)
        {
            UInt64 opReceiptToken = 0;

            // value is a UInt32 whatever dataSize selects; the service receives both values as
            // given.
            IPC_Error_Codes ipcError = _service.WriteIO(threadDeviceId, ioPort, dataSize, value, ref opReceiptToken);
            Util.CheckError(ipcError);

            return opReceiptToken;
        }

        public void Dispose()
        {
            // Clears only the static cache.
            serviceInstance = null;
        }
    }
}
