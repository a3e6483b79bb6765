/*
 * Wraps an unmanaged JTAG configuration service. It covers chain discovery, named settings per
 * chain, device IR lengths, the device list of each chain, and scan configuration names.
 * GetInstance caches a single wrapper from the first service it receives, and Dispose clears it.
 * Each list query pairs a count method, such as GetJtagChainCount or GetConfigNameCount, with a
 * fetch method that takes that count as its buffer size. The single-argument GetJtagChainDevices
 * runs both steps itself. Results come back either through an unmanaged block that is copied into
 * a managed array, or through pre-sized StringBuilder buffers that the service fills.
 */
using Intel.Ipc.Interop;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Intel.Ipc
{
    public class JtagConfigurationService : IDisposable
    {
        private Service_JtagConfiguration _service;

        /// <summary>
        /// The cached wrapper. It is null until the first GetInstance call and again after Dispose.
        /// </summary>
        private static volatile JtagConfigurationService serviceInstance;

        private JtagConfigurationService(Service_JtagConfiguration service)
        {
            this._service = service;
        }

        /// <summary>
        /// The first caller's service is kept. Later calls return the same wrapper, whatever their
        /// argument, until Dispose resets the cache.
        /// </summary>
        internal static JtagConfigurationService GetInstance(Service_JtagConfiguration service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new JtagConfigurationService(service);
            }
            return serviceInstance;
        }

        public UInt32 GetJtagChainCount(UInt32 targetDomainId)
        {
            UInt32 jtagChainCount = 0;

            IPC_Error_Codes ipcError = _service.GetJtagChainCount(targetDomainId, out jtagChainCount);
            Util.CheckError(ipcError);

            return jtagChainCount;
        }

        public UInt32[] GetJtagChains(UInt32 targetDomainId, UInt32 numJtagChains)
        {
            UInt32[] jtagChainIds;
            // Starts as IntPtr.Zero so the finally block can tell whether the allocation happened
            // before it frees anything.
            IntPtr bufferPtr = IntPtr.Zero;

            try
            {
                // allocate unmanaged memory
                bufferPtr = Marshal.AllocHGlobal((Int32)numJtagChains * sizeof(UInt32));
                // The native block and this byte array are both numJtagChains * 4 bytes. For 3
                // chains that is 12 bytes, which later become 3 UInt32 ids.
                byte[] managed = new byte[(Int32)numJtagChains * sizeof(UInt32)];

                // The service is told the block holds numJtagChains entries and writes the chain
                // ids into it. numJtagChains is cast to Int32 for the byte sizes, but is sent to
                // the service as the original UInt32.
                IPC_Error_Codes ipcError = _service.GetJtagChains(targetDomainId, numJtagChains, bufferPtr);
                Util.CheckError(ipcError);

                // copy native memory to managed memory
                jtagChainIds = new UInt32[(Int32)numJtagChains];
                // Marshal.Copy has no UInt32[] overload, so the native bytes land in a byte array
                // first. Buffer.BlockCopy then turns those bytes into UInt32 values in the
                // machine's byte order.
                Marshal.Copy(bufferPtr, managed, 0, managed.Length);
                Buffer.BlockCopy(managed, 0, jtagChainIds, 0, managed.Length);
            }
            finally
            {
                // Runs whether or not an earlier step throws, so once the block is allocated it is
                // freed on every path.
                if (bufferPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(bufferPtr);
                }
            }

            return jtagChainIds;
        }

        public UInt32 GetConfigNameCount(UInt32 jtagChainId)
        {
            UInt32 configNameCount = 0;

            IPC_Error_Codes ipcError = _service.GetConfigNameCount(jtagChainId, out configNameCount);
            Util.CheckError(ipcError);

            return configNameCount;
        }

        public void GetConfigNames(UInt32 jtagChainId, Int32 maxNumConfigs, ref StringBuilder[] configNames, ref StringBuilder[] configUnits)
        {
            // Creates one name builder and one unit builder per slot, with capacities taken from
            // the name and unit length constants. For maxNumConfigs = 2 that is two builders of
            // each kind.
            StringBuilder[] ipcConfigNames = new StringBuilder[maxNumConfigs];
            StringBuilder[] ipcConfigUnits = new StringBuilder[maxNumConfigs];
            for (int i = 0; i < maxNumConfigs; i++)
            {
                ipcConfigNames[i] = new StringBuilder(Consts.IPC_MAX_JTAG_CONFIG_NAME_LENGTH);
                ipcConfigUnits[i] = new StringBuilder(Consts.IPC_MAX_JTAG_CONFIG_UNIT_LENGTH);
            }

            // The service fills the pre-sized builders in place. The caller's ref arrays are
            // untouched until this call and its check are done.
            IPC_Error_Codes ipcError = _service.GetConfigNames(jtagChainId, (UInt32)maxNumConfigs, ipcConfigNames, ipcConfigUnits);
            Util.CheckError(ipcError);

            // The ref parameters are replaced with the new arrays, not filled, so any arrays the
            // caller passed in are discarded.
            configNames = ipcConfigNames;
            configUnits = ipcConfigUnits;
        }

        public void SetConfig(UInt32 jtagChainId, String configName, String configValue)
        {
            // Both strings are passed as new StringBuilder objects holding the same text.
            IPC_Error_Codes ipcError = _service.SetConfig(jtagChainId, new StringBuilder(configName), new StringBuilder(configValue));
            Util.CheckError(ipcError);
        }

        public String GetConfig(UInt32 jtagChainId, String configName)
        {
            // The result buffer's capacity is IPC_MAX_JTAG_CONFIG_VALUE_LENGTH before the service
            // writes the value into it. The name goes in as a separate StringBuilder.
            StringBuilder sb = new StringBuilder(Consts.IPC_MAX_JTAG_CONFIG_VALUE_LENGTH);

            IPC_Error_Codes ipcError = _service.GetConfig(jtagChainId, new StringBuilder(configName), sb);
            Util.CheckError(ipcError);

            return sb.ToString();
        }

        public void AddDeviceIrLength(UInt32 deviceId, Int32 irLength)
        {
            // irLength is cast to UInt32 unchecked, so a negative length wraps to a large value.
            IPC_Error_Codes ipcError = _service.AddDeviceIrLength(deviceId, (UInt32)irLength);
            Util.CheckError(ipcError);
        }

        public Int32 GetDeviceIrLength(UInt32 deviceId)
        {
            UInt32 irLength = 0;

            IPC_Error_Codes ipcError = _service.GetDeviceIrLength(deviceId, out irLength);
            Util.CheckError(ipcError);

            // In an unchecked context, a length above Int32.MaxValue would come back negative
            // after this cast.
            return (Int32)irLength;
        }

        public Int32 GetDeviceIrLengthCount()
        {
            UInt32 irLengthCount = 0;

            IPC_Error_Codes ipcError = _service.GetDeviceIrLengthCount(out irLengthCount);
            Util.CheckError(ipcError);

            return (Int32)irLengthCount;
        }

        public void GetDeviceIrLengths(Int32 maxNumDevices, out UInt32[] deviceIds, out UInt32[] irLengths)
        {
            // Both out arrays are allocated here with maxNumDevices zeroed slots, and the service
            // writes into them in place. Any slot it does not write stays 0.
            deviceIds = new UInt32[maxNumDevices];
            irLengths = new UInt32[maxNumDevices];
            IPC_Error_Codes ipcError = _service.GetDeviceIrLengths((UInt32)maxNumDevices, deviceIds, irLengths);
            Util.CheckError(ipcError);
        }

        public void RemoveJtagChainDeviceByOffset(UInt32 jtagChainId, UInt32 tapPosition)
        {
            IPC_Error_Codes ipcError = _service.RemoveJtagChainDeviceByOffset(jtagChainId, tapPosition);
            Util.CheckError(ipcError);
        }

        public void AddJtagChainDevice(UInt32 jtagChainId, UInt32 tapPosition, UInt32 deviceId)
        {
            IPC_Error_Codes ipcError = _service.AddJtagChainDevice(jtagChainId, tapPosition, deviceId);
            Util.CheckError(ipcError);
        }

        public void RemoveJtagChainDevice(UInt32 jtagChainId, UInt32 deviceId)
        {
            IPC_Error_Codes ipcError = _service.RemoveJtagChainDevice(jtagChainId, deviceId);
            Util.CheckError(ipcError);
        }

        public void SetJtagChainDevices(UInt32 jtagChainId, Int32 numDeviceIds, UInt32[] deviceIds)
        {
            // numDeviceIds is sent separately from deviceIds, so the service sees the count as
            // given, not deviceIds.Length.
            IPC_Error_Codes ipcError = _service.SetJtagChainDevices(jtagChainId, (UInt32)numDeviceIds, deviceIds);
            Util.CheckError(ipcError);
        }

        public Int32 GetJtagChainDeviceCount(UInt32 jtagChainId)
        {
            UInt32 deviceCount = 0;

            IPC_Error_Codes ipcError = _service.GetJtagChainDeviceCount(jtagChainId, out deviceCount);
            Util.CheckError(ipcError);

            return (Int32)deviceCount;
        }

        public UInt32[] GetJtagChainDevices(UInt32 jtagChainId, Int32 maxNumDeviceIds)
        {
            // A zero-filled array of maxNumDeviceIds slots. The service writes the chain's device
            // ids into it, and it is returned as is.
            UInt32[] deviceIds = new UInt32[maxNumDeviceIds];

            IPC_Error_Codes ipcError = _service.GetJtagChainDevices(jtagChainId, (UInt32)maxNumDeviceIds, deviceIds);
            Util.CheckError(ipcError);

            return deviceIds;
        }

        public Int32 GetScanConfigNameCount()
        {
            // Left unassigned, because the out parameter requires the service call to set it.
            UInt32 configNameCount;

            IPC_Error_Codes ipcError = _service.GetScanConfigNameCount(out configNameCount);
            Util.CheckError(ipcError);

            return (Int32)configNameCount;
        }

        public String[] GetScanConfigNames(Int32 maxNumConfigs)
        {
            // Create String Builder bufers
            StringBuilder[] ipcConfigNames = new StringBuilder[maxNumConfigs];
            // Every builder starts empty with the name-length capacity, so a slot the service does
            // not write yields an empty string below.
            for (int i = 0; i < maxNumConfigs; i++)
            {
                ipcConfigNames[i] = new StringBuilder(Consts.IPC_MAX_JTAG_CONFIG_NAME_LENGTH);
            }

            // Execute ipc to get config names
            IPC_Error_Codes ipcError = _service.GetScanConfigNames((UInt32)maxNumConfigs, ipcConfigNames);
            Util.CheckError(ipcError);

            // Extract string values from String Builder buffers
            String[] configNames = new string[ipcConfigNames.Length];
            // The result always has exactly maxNumConfigs entries, one per builder.
            for (int i=0; i<ipcConfigNames.Length; i++)
            {
                configNames[i] = ipcConfigNames[i].ToString();
            }

            // Return Result
            return configNames;
        }

        public UInt32[] GetJtagChainDevices(UInt32 jtagChainId)
        {
            // Asks for the device count first and uses it as the array size, so the result has as
            // many slots as the count reported at that moment.
            return GetJtagChainDevices(jtagChainId, GetJtagChainDeviceCount(jtagChainId));
        }

        public void Dispose()
        {
            // Clears the static cache only; the held _service is left as it is.
            serviceInstance = null;
        }
    }
}
