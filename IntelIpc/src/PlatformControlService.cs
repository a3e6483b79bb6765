/*
 * Wraps an unmanaged platform control service for power-cycling and resetting a target and for
 * reading its power status. GetInstance caches a single wrapper from the first service it
 * receives, and Dispose clears it. The power-cycle and reset calls return receipt tokens, while
 * the status call returns a Boolean directly.
 */
using Intel.Ipc.Interop;
using System;

namespace Intel.Ipc
{
    public class PlatformControlService : IDisposable
    {
        private Service_PlatformControl _service;

        private static volatile PlatformControlService serviceInstance;

        private PlatformControlService(Service_PlatformControl service)
        {
            this._service = service;
        }

        /// <summary>
        /// The service argument is used only when no wrapper is cached.
        /// </summary>
        internal static PlatformControlService GetInstance(Service_PlatformControl service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new PlatformControlService(service);
            }
            return serviceInstance;
        }

        public UInt64 PowerCycleTarget(UInt32 debugPortId)
        {
            UInt64 token = 0;

            IPC_Error_Codes ipcError = _service.PowerCycleTarget(debugPortId, out token);
            Util.CheckError(ipcError);

            return token;
        }

        public Boolean GetTargetPowerStatus()
        {
            IPC_BOOL powerCycleStatus = IPC_BOOL.IPC_FALSE;

            IPC_Error_Codes ipcError = _service.GetTargetPowerStatus(out powerCycleStatus);
            Util.CheckError(ipcError);

            const Boolean powerCycleOccurring = true;
            const Boolean noPowerCyclePending = false;
            // Only IPC_TRUE maps to true; IPC_FALSE and any other enum value give false.
            if(powerCycleStatus != IPC_BOOL.IPC_TRUE) return noPowerCyclePending;
             
            return powerCycleOccurring;
        }

        public UInt64 ResetTarget(UInt32 debugPortId)
        {
            UInt64 token = 0;

            IPC_Error_Codes ipcError = _service.ResetTarget(debugPortId, out token);
            Util.CheckError(ipcError);

            return token;
        }

        public UInt64 ResetTarget()
        {
            // Passes UInt32.MaxValue (4294967295) as debugPortId to the one-argument overload.
            return ResetTarget(UInt32.MaxValue);
        }

        public void Dispose()
        {
            // Resets the cache so that the next GetInstance builds a new wrapper.
            serviceInstance = null;
        }
    }
}
