/*
 * Wraps the Service_InterfacePort interop service behind a single shared instance, giving each
 * interface port configuration and state queries, window open/close, and data reads. Every call
 * hands the port ID to the service and passes the returned error code to Util.CheckError before
 * any output is used. Read first asks IsDataAvailable and only then copies data through a
 * temporary unmanaged buffer, while ReadToSharedMemory writes straight into a shared memory region
 * identified by a handle.
 */
using System;
using System.Runtime.InteropServices;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    public class InterfacePortService : IDisposable
    {
        Service_InterfacePort _service;
        private static volatile InterfacePortService serviceInstance = null;

        private InterfacePortService(Service_InterfacePort service)
        {
            _service = service;
        }

        /// <summary>
        /// Retrieves the Service Instance.
        /// </summary>
        /// <returns>IPC-InterfacePort Service instance</returns>
        internal static InterfacePortService GetInstance(Service_InterfacePort service)
        {
            // Only the first call's service is kept; later calls return the existing instance
            // until Dispose clears it.
            if (serviceInstance == null)
            {
                serviceInstance = new InterfacePortService(service);
            }

            return serviceInstance;
        }

        public IPC_InterfacePortConfiguration GetInterfacePortConfiguration(uint portId)
        {
            IPC_InterfacePortConfiguration configuration = new IPC_InterfacePortConfiguration();

            // The service fills the configuration through the out parameter; the freshly
            // constructed struct is only a starting value.
            IPC_Error_Codes ret = _service.GetInterfacePortConfiguration(portId, out configuration);
            Util.CheckError(ret);
            return configuration;
        }

        public IPC_InterfacePortStates GetInterfacePortState(uint portId)
        {
            // Unknown is the starting value the out parameter begins with.
            IPC_InterfacePortStates state = IPC_InterfacePortStates.IPC_InterfacePortState_Unknown;

            IPC_Error_Codes ret = _service.GetInterfacePortState(portId, out state);
            Util.CheckError(ret);
            return state;
        }

        public void OpenWindow(
            uint portId, 
            IPC_InterfacePortConfiguration pConfiguration)
        {
            // structureSize is set from the managed struct's marshaled size before the call; the
            // caller's copy is not changed because the struct is passed by value.
            pConfiguration.structureSize = (uint)Marshal.SizeOf(typeof(IPC_InterfacePortConfiguration));

            IPC_Error_Codes ret = _service.OpenWindow(portId, ref pConfiguration);
            Util.CheckError(ret);
        }

        public void CloseWindow(uint portId)
        {
            IPC_Error_Codes ret = _service.CloseWindow(portId);
            Util.CheckError(ret);
        }
        
        /// <summary>
        /// Returns null when the port has no data. Otherwise it allocates bufferSize unmanaged
        /// bytes and returns an array sized to the bytes actually read. For example, with
        /// bufferSize 256 and 40 bytes read, the result has 40 elements.
        /// </summary>
        public byte[] Read(uint portId, int bufferSize)
        {
            bool hasData = IsDataAvailable(portId);

            if (hasData == true)
            {
                IntPtr buffer = IntPtr.Zero;

                uint bytesRead = 0;  // gets back the actual data amount. the buffer isn't always filled

                byte[] managedBuffer = null;

                try
                {
                    // If allocation throws, buffer is still IntPtr.Zero and the finally block
                    // frees nothing.
                    buffer = Marshal.AllocHGlobal(bufferSize);

                    IPC_Error_Codes ret = _service.Read(portId, (uint)bufferSize, buffer, out bytesRead);
                    Util.CheckError(ret);

                    managedBuffer = new byte[bytesRead];
                    Marshal.Copy(buffer, managedBuffer, 0, (int)bytesRead);
                    return managedBuffer;
                }
                finally
                {
                    // Runs on success and on any exception from the read or copy, so the unmanaged
                    // buffer is always released.
                    if (buffer != IntPtr.Zero)
                        Marshal.FreeHGlobal(buffer);
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike Read, no availability check is made. Data is written at bufferOffset inside the
        /// shared memory region, and the returned count may be smaller than bytesToRead.
        /// </summary>
        public int ReadToSharedMemory(uint portId, int bytesToRead, int bufferOffset, ulong sharedMemoryHandle)
        {
            uint bytesRead = 0;  // gets back the actual data amount. the buffer isn't always filled

            IPC_Error_Codes ret = _service.ReadToSharedMemory(portId, (uint)bytesToRead, (uint)bufferOffset, sharedMemoryHandle, out bytesRead);
            Util.CheckError(ret);

            return (int)bytesRead;
        }

        public bool IsDataAvailable(uint portId)
        {
            IPC_BOOL hasData = IPC_BOOL.IPC_FALSE;
            IPC_Error_Codes ret = _service.IsDataAvailable(portId, out hasData);
            Util.CheckError(ret);

            // Any value other than IPC_TRUE counts as no data.
            return hasData == IPC_BOOL.IPC_TRUE;
        }
        #region IDisposable Members

        public void Dispose()
        {
            // Only resets the shared instance so the next GetInstance creates a new wrapper.
            serviceInstance = null;
        }

        #endregion
    }
}
