using System;
using System.Runtime.InteropServices;
using System.Text;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    /// <summary>
    ///  Wrapper class for IPC General API service
    ///  This class provide access to the APIs defined for General services
    /// </summary>
    public class GeneralService : IDisposable
    {
        Service_General _service;
        private static volatile GeneralService serviceInstance = null;

        internal GeneralService(Service_General service)
        {
            _service = service;
        }

        /// <summary>
        /// Retrieves the Service Instance.
        /// </summary>
        /// <returns>IPC-General Service instance</returns>
        internal static GeneralService GetInstance(Service_General service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new GeneralService(service);
            }
            return serviceInstance;
        }

        /// <summary>
        /// Get the latest and greatest IPC specification version implemented in this server.
        /// </summary>
        /// <returns> Version structure</returns>
        public Version GetImplementationVersion()
        {
            // The native side expects structureSize to hold the managed marshalled size of the
            // struct before the call.
            IPC_Version version = new IPC_Version();
            version.structureSize = Marshal.SizeOf(version);
            IPC_Error_Codes ret = _service.GetImplementationVersion(ref version);
            // CheckError handles a failed return code before the version fields are read.
            Util.CheckError(ret);

            return new Version(version.major,
                version.minor,
                version.build,
                version.classification);
        }

        /// <summary>
        /// Get the client-unique identifier for this IPC Server instance.
        /// Identifier is effectively used as a root path when accessing calling SystemView APIs.
        /// </summary>
        /// <returns></returns>
        public string GetImplementationIdentifier()
        {
            // The native call writes the identifier into this buffer.
            StringBuilder implIdentifiers = new StringBuilder(Consts.IPC_MAX_IDENTIFIER_LENGTH);
            IPC_Error_Codes ret = _service.GetImplementationIdentifier(implIdentifiers);
            Util.CheckError(ret);
            return implIdentifiers.ToString();
        }

        /// <summary>
        /// Allocate the shared memory of the specified size.
        /// </summary>
        /// <param name="memorySize">Number of bytes to allocate.</param>
        /// <returns>A handle for the shared memory, or 0 on error.</returns>
        public ulong AllocateSharedMemory(int memorySize)
        {
            ulong sharedMemoryHandle = 0UL;
            // A negative memorySize is cast to uint without a check, which wraps it to a very
            // large request.
            IPC_Error_Codes ret = _service.AllocateSharedMemory((uint)memorySize, out sharedMemoryHandle);
            Util.CheckError(ret);
            return sharedMemoryHandle;
        }

        /// <summary>
        /// Retrieves the base address or underlying shared memory given it's handle.
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public IntPtr GetSharedMemoryAddress(ulong handle)
        {
            IntPtr address = IntPtr.Zero;
            IPC_Error_Codes ret = _service.GetSharedMemoryAddress(handle, out address);
            Util.CheckError(ret);
            return address;
        }

        /// <summary>
        /// Given the handle of shared memory region previously allocated by the process, free the memory.
        /// The handle and corresponding address become invalid after this call.
        /// </summary>
        /// <param name="handle">Shared memory handle recieved by read or GetSharedMemoryAddress apis</param>
        public void FreeSharedMemory(ulong handle)
        {
            // After this call, the handle and any address from GetSharedMemoryAddress must not be
            // used again.
            IPC_Error_Codes ret = _service.FreeSharedMemory(handle);
            Util.CheckError(ret);
        }

        public void Dispose()
        {
            serviceInstance = null;
        }
    }
}
