/*
 * Exposes register, MSR and CPUID access over a Service_Register as one process-wide instance.
 * Every method hands its arguments to the native call and passes the returned code to
 * Util.CheckError, which throws IpcException on anything but IPC_Error_No_Error. Only after that
 * check does it return the read value or handle.
 */
using Intel.Ipc.Interop;
using System;

namespace Intel.Ipc
{
    public class RegisterService : IDisposable
    {
        #region fields
        Service_Register _service;
        static volatile RegisterService serviceInstance;
        #endregion fields 

        private RegisterService(Service_Register service)
        {
            _service = service;
        }

        /// <summary>
        /// The first call stores its service; later calls return that instance and ignore their
        /// argument until Dispose clears the static field.
        /// </summary>
        internal static RegisterService GetInstance(Service_Register service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new RegisterService(service);
            }

            return serviceInstance;
        }

        #region Public Methods
        public UInt64 ReadMsr(uint threadDeviceId, uint msrIndex)
        {
            UInt64 pdata = 0;
            IPC_Error_Codes ret = _service.ReadMsr(threadDeviceId, msrIndex, out pdata);
            Util.CheckError(ret);
            return pdata;
        }
        /// <summary>
        /// Returns the handle filled in by the native call rather than the written value; the
        /// handle starts at zero and is passed by ref.
        /// </summary>
        public UInt64 WriteMsr(uint threadDeviceId, uint msrIndex, ref IPC_BitData data)
        {
            UInt64 handl = 0;

            IPC_Error_Codes ret = _service.WriteMsr(threadDeviceId, msrIndex, ref data, ref handl);
            Util.CheckError(ret);
            return handl;
        }

        public UInt64 ReadRegister(UInt32 threadDeviceId, string regsiterName)
        {
            UInt64 pdata = 0;
            IPC_Error_Codes ret = _service.ReadRegister(threadDeviceId, regsiterName, ref pdata);
            Util.CheckError(ret);
            return pdata;
        }
        public UInt64 WriteRegister(UInt32 threadDeviceId, string regsiterName, ref IPC_BitData data)
        {
            UInt64 handl = 0;

            IPC_Error_Codes ret = _service.WriteRegister(threadDeviceId, regsiterName, ref data, ref handl);
            Util.CheckError(ret);
            return handl;
        }

        public UInt64 ReadCPUIDValue(UInt32 deviceId, UInt32 inputEax, UInt32 inputEcx,             IPC_CPUID_OutputRegisters whichRegister)
        {
            UInt64 pdata = 0;
            IPC_Error_Codes ret = _service.ReadCPUIDValue(deviceId, inputEax, inputEcx, whichRegister, out pdata);
            Util.CheckError(ret);
            return pdata;
        }
        #endregion Public Methods

        #region Dispose
        /// <summary>
        /// Only resets the shared instance; the wrapped service is left as is, and existing
        /// references still hold it.
        /// </summary>
        public void Dispose()
        {
            serviceInstance = null;
        }
        #endregion Dispose
    }
}
