using System;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    public class I2cAccessService : IDisposable
    {
        Service_I2cAccess _service;
        private static volatile I2cAccessService serviceInstance = null;


        private I2cAccessService(Service_I2cAccess service)
        {
            _service = service;
        }
        
        /// <summary>
        /// Retrieves the Service Instance.
        /// </summary>
        /// <returns>IPC-I2cAccess Service instance</returns>
        internal static I2cAccessService GetInstance(Service_I2cAccess service)
        {
            // Same lazy singleton as the other services: not atomic, and the argument is ignored
            // once an instance exists.
            if (serviceInstance == null)
            {
                serviceInstance = new I2cAccessService(service);
            }
            return serviceInstance;
        }

        /// <summary>
        /// Performs an I2C ‘read’ operation.
        /// </summary>
        /// <param name="i2cBusId">The requested I2C bus identifier.</param>
        /// <param name="idbyte">Specifies the I2C address of the device to be accessed.</param>
        /// <param name="byteCount">Specifies the number of bytes to read.</param>
        /// <param name="options">Specifies operation options.</param>
        /// <returns>An ID that is used to locate the result in the queue.</returns>
        public ulong I2cRawRead(uint i2cBusId, byte idbyte, int byteCount, uint options)
        {
            ulong txnId = 0UL;
            // The bytes are not returned here. The transaction id is the only handle to the result
            // of the read.
            IPC_Error_Codes ret = _service.I2cRawRead(i2cBusId, idbyte, (uint)byteCount, options, out txnId);
            Util.CheckError(ret);

            return txnId;
        }

        /// <summary>
        /// Performs an I2C ‘write’ operation.
        /// </summary>
        /// <param name="i2cBusId">The requested I2C bus identifier.</param>
        /// <param name="idbyte">Specifies the I2C address of the device to be accessed.</param>
        /// <param name="byteBuffer">Specifies the buffer containing the bytes to be written.</param>
        /// <param name="byteCount">Specifies the number of bytes to write.</param>
        /// <param name="options">Specifies operation options.</param>
        /// <returns>An ID that is used to locate the result in the queue.</returns>
        public ulong I2cRawWrite(uint i2cBusId, byte idbyte, byte[] byteBuffer, int byteCount, uint options)
        {
            ulong txnId = 0UL;
            // byteCount is sent separately from byteBuffer and is not checked against its length.
            // It must not exceed byteBuffer.Length.
            IPC_Error_Codes ret = _service.I2cRawWrite(i2cBusId, idbyte,
                byteBuffer, (uint)byteCount, options, out txnId);
            Util.CheckError(ret);
            return txnId;
        }

        /// <summary>
        /// Lock the I2C bus. This call ensures that all transactions submitted using the corresponding transaction 
        /// ID are guaranteed to be performed without interruption, by blocking other threads and 
        /// preventing other threads from submitting I2C transactions.
        /// </summary>
        /// <returns>An ID that is used to locate the result in the queue.</returns>
        public ulong Lock(uint i2cBusId)
        {
            ulong txnId = 0UL;
            // Transactions that should run without interruption must be submitted after this lock
            // and before Unlock on the same bus.
            IPC_Error_Codes ret = _service.Lock(i2cBusId, out txnId);
            Util.CheckError(ret);
            return txnId;
        }

        /// <summary>
        /// Unlock the I2C bus.
        /// </summary>
        /// <returns>An ID that is used to locate the result in the queue.</returns>
        public ulong Unlock(uint i2cBusId)
        {
            ulong txnId = 0UL;
            IPC_Error_Codes ret = _service.Unlock(i2cBusId, out txnId);
            Util.CheckError(ret);
            return txnId;
        }


        public void Dispose()
        {
            serviceInstance = null;
        }
    }
}
