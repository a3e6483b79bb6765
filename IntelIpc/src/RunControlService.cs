/*
 * Drives run control of target devices through a Service_RunControl. It queries run state per
 * device, per domain or for many threads, and issues go, halt and step commands globally, per
 * domain or per device. One instance is shared process-wide through GetInstance until Dispose
 * clears it. Each call forwards to the native function and routes its return code through
 * Util.CheckError, so failures surface as IpcException. Otherwise it returns the status or the
 * blocking handle the native side produced.
 */
using System;
using Intel.Ipc.Interop;
using System.Runtime.InteropServices;

namespace Intel.Ipc
{
    public class RunControlService : IDisposable
    {
        #region Fields
        Service_RunControl _service;
        static volatile RunControlService serviceInstance;
        #endregion Fields

        #region Constructors
        private RunControlService(Service_RunControl service)
        {
            _service = service;
        }

        /// <summary>
        /// Keeps the service from the first call; later arguments are ignored while an instance
        /// exists.
        /// </summary>
        internal static RunControlService GetInstance(Service_RunControl service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new RunControlService(service);
            }

            return serviceInstance;
        }
        #endregion Constructors

        #region Methods
        public IPC_RunStates GetAllRunStatus(UInt32 targetDomainId)
        {
            IPC_RunStates status;
            IPC_Error_Codes ret = _service.GetAllRunStatus(targetDomainId, out status);
            Util.CheckError(ret);
            return status;
        }

        public IPC_RunStates GetRunStatus(UInt32 deviceId)
        {
            IPC_RunStates status;
            IPC_Error_Codes ret = _service.GetRunStatus(deviceId, out status);
            Util.CheckError(ret);
            return status;
        }

        /// <summary>
        /// Copies the IDs into unmanaged memory as raw 32-bit values, lets the native side fill a
        /// buffer of the same size with statuses, then converts that buffer back entry by entry.
        /// The count sent is the smaller of numStatus and deviceIds.Length, while the result always
        /// has deviceIds.Length entries. With three IDs and numStatus 5, both buffers are 12 bytes,
        /// 3 is sent and 3 states come back.
        /// </summary>
        public IPC_RunStates[] GetRunStatusManyThreads(UInt32[] deviceIds, int numStatus)
        {
            IntPtr unmanagedPointerForDeviceIds = IntPtr.Zero;
            IntPtr unmanagedPointerForStatus = IntPtr.Zero;
            try
            {
                //allocate memory for marshalling dev Ids.
                unmanagedPointerForDeviceIds =
                    Marshal.AllocHGlobal(deviceIds.Length * sizeof(uint));
                byte[] byteArrayForDeviceIds = new byte[deviceIds.Length * sizeof(uint)];
                System.Buffer.BlockCopy(deviceIds, 0, byteArrayForDeviceIds, 0, deviceIds.Length * sizeof(uint));
                Marshal.Copy(byteArrayForDeviceIds, 0, unmanagedPointerForDeviceIds, deviceIds.Length * sizeof(uint));

                //allocate memory for marshalling the resulting status array.
                unmanagedPointerForStatus =
                    Marshal.AllocHGlobal(deviceIds.Length * sizeof(uint));
                
                //call run status
                IPC_Error_Codes ret = _service.GetRunStatusManyThreads(unmanagedPointerForDeviceIds, unmanagedPointerForStatus, Math.Min(numStatus, deviceIds.Length));
                Util.CheckError(ret);

                //convert unmanaged memory for status as a managed array.
                IPC_RunStates[] runStatus = new IPC_RunStates[deviceIds.Length];
                // The byte array is reallocated at the status buffer's size before the read-back.
                byteArrayForDeviceIds = new byte[deviceIds.Length * sizeof(uint)];
                Marshal.Copy(unmanagedPointerForStatus, byteArrayForDeviceIds, 0, byteArrayForDeviceIds.Length);
                int[] intStatus = new int[deviceIds.Length];
                // Status words are read as int and then cast to IPC_RunStates one at a time.
                System.Buffer.BlockCopy(byteArrayForDeviceIds, 0, intStatus, 0, byteArrayForDeviceIds.Length);
                for (int i = 0; i < intStatus.Length; i++)
                {
                    runStatus[i] = (IPC_RunStates)intStatus[i];
                }

                return runStatus;
            }
            finally
            {
                // Each pointer stays IntPtr.Zero until its allocation succeeds, so these checks
                // free only what was allocated. This holds whether the call returned normally or
                // CheckError threw.
                if (unmanagedPointerForDeviceIds != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(unmanagedPointerForDeviceIds);
                }

                if (unmanagedPointerForStatus != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(unmanagedPointerForStatus);
                }
            }

        }
        public UInt64 GoAll()
        {
            UInt64 blockingHandle = 0;

            IPC_Error_Codes ret = _service.GoAll(out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        public UInt64 Go(UInt32 deviceId)
        {
            UInt64 blockingHandle = 0;

            IPC_Error_Codes ret = _service.Go(deviceId, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        public UInt64 HaltAll()
        {
            UInt64 blockingHandle = 0;

            IPC_Error_Codes ret = _service.HaltAll(out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        public UInt64 Halt(UInt32 deviceId)
        {
            UInt64 blockingHandle = 0;

            // Halt passes the handle by ref where the other commands use out; it starts at zero
            // either way.
            IPC_Error_Codes ret = _service.Halt(deviceId, ref blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        public UInt64 Step(UInt32 deviceId, IPC_StepTypes stepType, int numSteps)
        {
            UInt64 blockingHandle = 0;

            // stepType and numSteps pass straight through to the native side.
            IPC_Error_Codes ret = _service.Step(deviceId, stepType, numSteps, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        public UInt64 HaltAllInDomain(UInt32 targetDomainId)
        {
            UInt64 blockingHandle = 0;

            IPC_Error_Codes ret = _service.HaltAllInDomain(targetDomainId, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        public UInt64 GoAllInDomain(UInt32 targetDomainId)
        {
            UInt64 blockingHandle = 0;

            IPC_Error_Codes ret = _service.GoAllInDomain(targetDomainId, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        #endregion Methods

        #region Dispose
        /// <summary>
        /// Clears only the shared instance, so the next GetInstance builds a new one.
        /// </summary>
        public void Dispose()
        {
            serviceInstance = null;
        }
        #endregion Dispose
    }
}
