namespace Intel.Ipc.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Binds the native I2C access table. Raw transfers return an operation token rather than data.
    /// </summary>
    internal class Service_I2cAccess
    {
        /// Return Type: IPC_Error_Codes->Enum->int
        ///i2cBusId: unsigned int
        ///idbyte: BYTE
        ///byteCount: unsigned int
        ///options: unsigned int
        ///operationToken: IPC_OperationToken*
        public delegate IPC_Error_Codes I2cRawReadDelegate([In()] uint i2cBusId, [In()] byte idbyte, [In()] uint byteCount, [In()] uint options, out ulong operationToken);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///i2cBusId: unsigned int
        ///idbyte: BYTE
        ///byteBuffer: BYTE*
        ///byteCount: unsigned int
        ///options: unsigned int
        ///operationToken: IPC_OperationToken*
        public delegate IPC_Error_Codes I2cRawWriteDelegate([In()] uint i2cBusId, [In()] byte idbyte, [In()] byte[] byteBuffer, [In()] uint byteCount, [In()] uint options, out ulong operationToken);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///i2cBusId: unsigned int
        ///operationToken: IPC_OperationToken*
        public delegate IPC_Error_Codes LockDelegate([In()] uint i2cBusId, out ulong operationToken);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///i2cBusId: unsigned int
        ///operationToken: IPC_OperationToken*
        public delegate IPC_Error_Codes UnlockDelegate([In()] uint i2cBusId, out ulong operationToken);

        /// <summary>
        /// Only byteCount and options reach native code with the request. The read result is not
        /// returned through this call, only a token.
        /// </summary>
        public I2cRawReadDelegate I2cRawRead;

        /// <summary>
        /// byteBuffer has no SizeParamIndex, so byteCount is the only length native code sees. It
        /// must not exceed byteBuffer.Length.
        /// </summary>
        public I2cRawWriteDelegate I2cRawWrite;

        /// <summary>
        /// Locks a single bus, identified by i2cBusId, and returns a token through the out
        /// parameter.
        /// </summary>
        public LockDelegate Lock;

        public UnlockDelegate Unlock;

        /// <summary>
        /// service must point to a native IPCAPI_Service_I2cAccess table with all four function
        /// pointers non-null.
        /// </summary>
        public Service_I2cAccess(IntPtr service)
        {
            IPCAPI_Service_I2cAccess api = ((IPCAPI_Service_I2cAccess)(Marshal.PtrToStructure(service, typeof(IPCAPI_Service_I2cAccess))));
            this.I2cRawRead = ((I2cRawReadDelegate)(Marshal.GetDelegateForFunctionPointer(api.I2cRawReadPointer, typeof(I2cRawReadDelegate))));
            this.I2cRawWrite = ((I2cRawWriteDelegate)(Marshal.GetDelegateForFunctionPointer(api.I2cRawWritePointer, typeof(I2cRawWriteDelegate))));
            this.Lock = ((LockDelegate)(Marshal.GetDelegateForFunctionPointer(api.LockPointer, typeof(LockDelegate))));
            this.Unlock = ((UnlockDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnlockPointer, typeof(UnlockDelegate))));
        }
    }
}
