/*
 * Wraps a Service_StatePort to read and write a device's named state ports and to discover how
 * they are laid out. Data calls locate a value by port name plus a UInt64 address-field array, and
 * return a blocking handle or operation tokens. These are the single read, write,
 * read-modify-write and poll calls and the bulk forms. Discovery calls report port names, access
 * size, supported operations, address fields, their enums, valid values, descriptions and implicit
 * values. Names reach the native side wrapped in fresh StringBuilders, and every return code goes
 * through Util.CheckError, which throws IpcException on failure. One instance is shared through
 * GetInstance until Dispose clears it.
 */
using Intel.Ipc.Interop;
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Intel.Ipc
{
    class StatePortService : IDisposable
    {
        #region Fields

        Service_StatePort _service;
        static volatile StatePortService serviceInstance;

        #endregion Fields

        #region Constructor

        private StatePortService(Service_StatePort service)
        {
            _service = service;
        }

        /// <summary>
        /// Public although the class is internal; the first caller's service is kept, and later
        /// arguments are ignored while the instance exists.
        /// </summary>
        public static StatePortService GetInstance(Service_StatePort service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new StatePortService(service);
            }

            return serviceInstance;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// addrFields.Length is read before the native call, so a null array throws
        /// NullReferenceException without reaching the device; the length becomes the field count
        /// the native side receives.
        /// </summary>
        public UInt64 Read(UInt32 deviceId, string statePort, UInt64[] addrFields)
        {
            UInt64 blockingHandle = 0;

            StringBuilder p_statePort = new StringBuilder(statePort);
            UInt32 numAddrFields = (UInt32)addrFields.Length;

            IPC_Error_Codes ret = 
                _service.Read(deviceId, p_statePort, numAddrFields, addrFields, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        public UInt64 Write(UInt32 deviceId, string statePort, UInt64[] addrFields, UInt64 value)
        {
            UInt64 blockingHandle = 0;

            StringBuilder p_statePort = new StringBuilder(statePort);
            UInt32 numAddrFields = (UInt32)addrFields.Length;

            IPC_Error_Codes ret = 
                _service.Write(deviceId, p_statePort, numAddrFields, addrFields, value, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        /// <summary>
        /// mask and value are forwarded unchanged; which bits the mask selects is left to the
        /// native side.
        /// </summary>
        public UInt64 ReadModifyWrite(UInt32 deviceId, string statePort, UInt64[] addrFields, 
            UInt64 mask, UInt64 value)
        {
            UInt64 blockingHandle = 0;

            StringBuilder p_statePort = new StringBuilder(statePort);
            UInt32 numAddrFields = (UInt32)addrFields.Length;

            IPC_Error_Codes ret = _service.ReadModifyWrite(deviceId, p_statePort, numAddrFields, 
                addrFields, mask, value, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        /// <summary>
        /// Same arguments as ReadModifyWrite plus a timeout, all forwarded as given; the returned
        /// handle is the only result.
        /// </summary>
        public UInt64 Poll(UInt32 deviceId, string statePort, UInt64[] addrFields, 
            UInt64 mask, UInt64 value, UInt64 timeout)
        {
            UInt64 blockingHandle = 0;

            StringBuilder p_statePort = new StringBuilder(statePort);
            UInt32 numAddrFields = (UInt32)addrFields.Length;

            IPC_Error_Codes ret = _service.Poll(deviceId, p_statePort, numAddrFields, 
                addrFields, mask, value, timeout, out blockingHandle);
            Util.CheckError(ret);
            return blockingHandle;
        }

        /// <summary>
        /// The field count comes from addrFieldsFrom alone and addrFieldsTo is passed as is, so the
        /// two arrays have to line up. A negative maxNumOperationTokens throws OverflowException
        /// when the token array is created.
        /// </summary>
        public UInt64[] BulkRead(UInt32 deviceId, string statePort, UInt64[] addrFieldsFrom,
            UInt64[] addrFieldsTo, int maxNumOperationTokens)
        {
            // The token array passed to the native call is sized to maxNumOperationTokens, and the
            // method returns that same reference.
            UInt64[] operationTokens = new UInt64[maxNumOperationTokens];

            StringBuilder p_statePort = new StringBuilder(statePort);
            UInt32 numFields = (UInt32)addrFieldsFrom.Length;

            IPC_Error_Codes ret = _service.BulkRead(deviceId, p_statePort, numFields, addrFieldsFrom,
                addrFieldsTo, (UInt32)maxNumOperationTokens, operationTokens);
            Util.CheckError(ret);
            return operationTokens;
        }

        /// <summary>
        /// The token array is sized to values.Length; the field count comes from addrFieldsFrom and
        /// the value count from values, passed as separate arguments.
        /// </summary>
        public UInt64[] BulkWrite(UInt32 deviceId, string statePort, UInt64[] addrFieldsFrom,
            UInt64[] addrFieldsTo, UInt64[] values)
        {
            UInt64[] operationTokens = new UInt64[values.Length];

            StringBuilder p_statePort = new StringBuilder(statePort);
            UInt32 fieldsFromNumber = (UInt32)addrFieldsFrom.Length;
            UInt32 valuesNumber = (UInt32)values.Length;

            IPC_Error_Codes ret = _service.BulkWrite(deviceId, p_statePort, fieldsFromNumber, addrFieldsFrom,
                addrFieldsTo, valuesNumber, values, operationTokens);
            Util.CheckError(ret);
            return operationTokens;
        }

        /// <summary>
        /// Takes a single value instead of an array; token capacity is maxNumOperationTokens, as in
        /// BulkRead.
        /// </summary>
        public UInt64[] BulkInit(UInt32 deviceId, string statePort, UInt64[] addrFieldsFrom, 
            UInt64[] addrFieldsTo, UInt64 value, int maxNumOperationTokens)
        {
            UInt64[] operationTokens = new UInt64[maxNumOperationTokens];

            StringBuilder p_statePort = new StringBuilder(statePort);
            UInt32 numFields = (UInt32)addrFieldsFrom.Length;

            IPC_Error_Codes ret = _service.BulkInit(deviceId, p_statePort, numFields, addrFieldsFrom,
                addrFieldsTo, value, (UInt32)maxNumOperationTokens, operationTokens);
            Util.CheckError(ret);
            return operationTokens;
        }

        /// <summary>
        /// Use this count to size the maxNumStatePortNames argument of GetStatePorts: with 5 ports,
        /// GetStatePorts(deviceId, 5) yields 5 names.
        /// </summary>
        public int GetNumStatePorts(UInt32 deviceId)
        {
            UInt32 numPorts = 0;
            IPC_Error_Codes ret = _service.GetNumStatePorts(deviceId, out numPorts);
            Util.CheckError(ret);
            return (int)numPorts;
        }

        /// <summary>
        /// The method expects maxNumStatePortNames to be greater than zero and  less than or equal to the size of statePortNames
        /// </summary>
        /// <returns>An array of state port names</returns>
        public string[] GetStatePorts(UInt32 deviceId, int maxNumStatePortNames)
        {
            // Each slot is preallocated with capacity 64 for the native side to fill; any slot it
            // does not write comes back as an empty string after conversion.
            StringBuilder[] statePortNames = new StringBuilder[maxNumStatePortNames];
            for (int i = 0; i < statePortNames.Length; i++)
            {
                statePortNames[i] = new StringBuilder(64);
            }

            IPC_Error_Codes ret = _service.GetStatePorts(deviceId, (UInt32)maxNumStatePortNames, statePortNames);
            Util.CheckError(ret);

            //Convert to managed code
            string[] ports = new string[statePortNames.Length];
            for (int i = 0; i < ports.Length; i++)
            {
                ports[i] = statePortNames[i].ToString();
            }

            return ports;
        }

        /// <summary>
        /// The native size is unsigned and is cast to int for the return.
        /// </summary>
        public int GetAccessSize(UInt32 deviceId, string statePortName) 
        {
            uint size = 0;
            IPC_Error_Codes ret = _service.GetAccessSize(deviceId, new StringBuilder(statePortName), out size);
            Util.CheckError(ret);
            return (int)size;
        }

        public IPC_StatePortSupportedOperations GetSupportedOperations(UInt32 deviceId, string statePort)
        {
            // The out value replaces IPC_StatePort_None; on failure CheckError throws, so the
            // default is never returned.
            IPC_StatePortSupportedOperations operations = IPC_StatePortSupportedOperations.IPC_StatePort_None;

            IPC_Error_Codes ret = _service.GetSupportedOperations(deviceId, new StringBuilder(statePort), out operations);
            Util.CheckError(ret);

            return operations;
        }

        void GetStatePortDescription(UInt32 deviceId, string statePortName, out string description, int maxSize, out int actualStringSize)
        {
            UInt32 size = 0;
            // Math.Max stops a negative maxSize from reaching the StringBuilder constructor, which
            // throws on negative capacity.
            StringBuilder desc = new StringBuilder(Math.Max(maxSize, 0));
            IPC_Error_Codes ret = 
                _service.GetStatePortDescription(deviceId, new StringBuilder(statePortName), desc, (UInt32)maxSize, out size);
            Util.CheckError(ret);
            actualStringSize = (int)size;
            description = desc.ToString();
        }

        public int GetNumAddressFields(UInt32 deviceId,string statePortName)
        {
            UInt32 numFields = 0;
            IPC_Error_Codes ret = _service.GetNumAddressFields(deviceId, new StringBuilder(statePortName), out numFields);
            Util.CheckError(ret);
            return (int)numFields;
        }

        public IPC_StatePortAddressFieldInfo GetAddressFields(UInt32 deviceId, string statePortName, int maxNumAddressFields)
        {
            IPC_StatePortAddressFieldInfo fieldInfo = new IPC_StatePortAddressFieldInfo();
            // structureSize is set to the marshalled size of IPC_StatePortAddressFieldInfo before
            // the call, following the structures' version-control convention.
            fieldInfo.structureSize = (UInt32)Marshal.SizeOf(typeof(IPC_StatePortAddressFieldInfo));
            IPC_Error_Codes ret =
                _service.GetAddressFields(deviceId, new StringBuilder(statePortName), (UInt32)maxNumAddressFields, out fieldInfo);
            Util.CheckError(ret);

            return fieldInfo;
        }

        public int GetNumAddressFieldEnums(UInt32 deviceId, string statePortName, string addressFieldName)
        {
            UInt32 numFieldEnums = 0;
            IPC_Error_Codes ret =
                _service.GetNumAddressFieldEnums(deviceId, new StringBuilder(statePortName), new StringBuilder(addressFieldName), out numFieldEnums);
            Util.CheckError(ret);
            return (int)numFieldEnums;
        }

        public IPC_StatePortAddressFieldEnum GetAddressFieldEnums(UInt32 deviceId, string statePortName, string addressFieldName, int maxNumAddressFieldEnums)
        {
            IPC_StatePortAddressFieldEnum fieldEnumInfo = new IPC_StatePortAddressFieldEnum();
            // Same sizing as GetAddressFields: structureSize is the marshalled size of
            // IPC_StatePortAddressFieldEnum, whose name field is a fixed 64-character buffer.
            fieldEnumInfo.structureSize = (UInt32)Marshal.SizeOf(typeof(IPC_StatePortAddressFieldEnum));
            IPC_Error_Codes ret = _service.GetAddressFieldEnums(deviceId, new StringBuilder(statePortName), new StringBuilder(addressFieldName), 
                (UInt32)maxNumAddressFieldEnums, out fieldEnumInfo);
            Util.CheckError(ret);
            return fieldEnumInfo;
        }

        /// <returns>Returns singly-linked list of bitdata as IntPtr</returns>
        public IntPtr GetAddressFieldValidValues(UInt32 deviceId, string statePort, string addressField)
        {
            // The native side sets the pointer to the list it returns.
            IntPtr list = IntPtr.Zero;

            // The pointer is handed back without marshalling the list into managed objects, so
            // walking it is left to the caller.
            IPC_Error_Codes ret = _service.GetAddressFieldValidValues(deviceId
                , new StringBuilder(statePort), new StringBuilder(addressField), out list);
            Util.CheckError(ret);
            return list;
        }

        public void GetAddressFieldDescription(UInt32 deviceId ,string statePortName, 
            string addressFieldName, out string description, int maxSize, out int actualStringSize)
        {
            UInt32 size = 0;
            // Capacity is clamped at zero as in GetStatePortDescription; description comes from
            // the builder's contents, and actualStringSize comes from the native size output.
            StringBuilder desc = new StringBuilder(Math.Max(maxSize, 0));
            IPC_Error_Codes ret = _service.GetAddressFieldDescription(deviceId , new StringBuilder(statePortName), 
                new StringBuilder(addressFieldName), desc, (UInt32)maxSize, out size);
            Util.CheckError(ret);
            description = desc.ToString();
            actualStringSize = (int)size;
        }

        /// <summary>
        /// Counterpart of GetImplicitAddressFieldValue, taking the same device, port and field
        /// names.
        /// </summary>
        public void SetImplicitAddressFieldValue(UInt32 deviceId, string statePortName, string addressFieldName, UInt64 value)
        {
            IPC_Error_Codes ret = _service.SetImplicitAddressFieldValue(deviceId
                , new StringBuilder(statePortName), new StringBuilder(addressFieldName), value);
            Util.CheckError(ret);
        }

        public UInt64 GetImplicitAddressFieldValue(UInt32 deviceId, string statePortName, string addrFieldName)
        {
            UInt64 value = 0;
            IPC_Error_Codes ret = _service.GetImplicitAddressFieldValue(deviceId
                , new StringBuilder(statePortName), new StringBuilder(addrFieldName), out value);
            Util.CheckError(ret);

            return value;
        }
        #endregion Methods

        #region Dispose

        /// <summary>
        /// Only the static instance is cleared; the next GetInstance wraps whatever service it is
        /// given.
        /// </summary>
        public void  Dispose()
        {
            serviceInstance = null;
        }
        #endregion Dispose
    }
}
