/*
 * Wraps the native StatePort service table in twenty managed delegates in two groups: data
 * operations (read, write, read-modify-write, poll and bulk init, read and write over address
 * ranges) that return operation tokens, and discovery calls that describe a device's state ports,
 * access size, supported operations and address fields. The constructor copies the table once and
 * binds every function pointer. Port and field names travel as StringBuilder buffers and addresses
 * as ulong arrays pinned for the call, so callers must size those arrays and buffers before
 * calling.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// This class encapsulates callback functions to the IpcLib VE StatePort functionality.
    /// </summary> 
    internal class Service_StatePort
    {
        public ReadDelegate Read;
        public WriteDelegate Write;
        public ReadModifyWriteDelegate ReadModifyWrite;
        public PollDelegate Poll;
        public BulkReadDelegate BulkRead;
        public BulkWriteDelegate BulkWrite;
        public BulkInitDelegate BulkInit;
        public GetNumStatePortsDelegate GetNumStatePorts;
        public GetStatePortsDelegate GetStatePorts;
        public GetAccessSizeDelegate GetAccessSize;
        public GetSupportedOperationsDelegate GetSupportedOperations;
        public GetStatePortDescriptionDelegate GetStatePortDescription;
        public GetNumAddressFieldsDelegate GetNumAddressFields;
        public GetAddressFieldsDelegate GetAddressFields;
        public GetNumAddressFieldEnumsDelegate GetNumAddressFieldEnums;
        public GetAddressFieldEnumsDelegate GetAddressFieldEnums;
        public GetAddressFieldValidValuesDelegate GetAddressFieldValidValues;
        public GetAddressFieldDescriptionDelegate GetAddressFieldDescription;
        public SetImplicitAddressFieldValueDelegate SetImplicitAddressFieldValue;
        public GetImplicitAddressFieldValueDelegate GetImplicitAddressFieldValue;

        /// <summary>
        /// service must point to a valid IPCAPI_Service_StatePort; all twenty pointers must be
        /// non-zero, because GetDelegateForFunctionPointer throws on a zero pointer and the
        /// constructor does not catch it.
        /// </summary>
        public Service_StatePort(IntPtr service)
        {
            IPCAPI_Service_StatePort api = (IPCAPI_Service_StatePort)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_StatePort));
            Read = (ReadDelegate)Marshal.GetDelegateForFunctionPointer(api.ReadPointer, typeof(ReadDelegate));
            Write = (WriteDelegate)Marshal.GetDelegateForFunctionPointer(api.WritePointer, typeof(WriteDelegate));
            ReadModifyWrite = (ReadModifyWriteDelegate)Marshal.GetDelegateForFunctionPointer(api.ReadModifyWritePointer, typeof(ReadModifyWriteDelegate));
            Poll = (PollDelegate)Marshal.GetDelegateForFunctionPointer(api.PollPointer, typeof(PollDelegate));
            BulkRead = (BulkReadDelegate)Marshal.GetDelegateForFunctionPointer(api.BulkReadPointer, typeof(BulkReadDelegate));
            BulkWrite = (BulkWriteDelegate)Marshal.GetDelegateForFunctionPointer(api.BulkWritePointer, typeof(BulkWriteDelegate));
            BulkInit = (BulkInitDelegate)Marshal.GetDelegateForFunctionPointer(api.BulkInitPointer, typeof(BulkInitDelegate));
            GetNumStatePorts = (GetNumStatePortsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetNumStatePortsPointer, typeof(GetNumStatePortsDelegate));
            GetStatePorts = (GetStatePortsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetStatePortsPointer, typeof(GetStatePortsDelegate));
            GetAccessSize = (GetAccessSizeDelegate)Marshal.GetDelegateForFunctionPointer(api.GetAccessSizePointer, typeof(GetAccessSizeDelegate));
            GetSupportedOperations = (GetSupportedOperationsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetSupportedOperationsPointer, typeof(GetSupportedOperationsDelegate));
            GetStatePortDescription = (GetStatePortDescriptionDelegate)Marshal.GetDelegateForFunctionPointer(api.GetStatePortDescriptionPointer, typeof(GetStatePortDescriptionDelegate));
            GetNumAddressFields = (GetNumAddressFieldsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetNumAddressFieldsPointer, typeof(GetNumAddressFieldsDelegate));
            GetAddressFields = (GetAddressFieldsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetAddressFieldsPointer, typeof(GetAddressFieldsDelegate));
            GetNumAddressFieldEnums = (GetNumAddressFieldEnumsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetNumAddressFieldEnumsPointer, typeof(GetNumAddressFieldEnumsDelegate));
            GetAddressFieldEnums = (GetAddressFieldEnumsDelegate)Marshal.GetDelegateForFunctionPointer(api.GetAddressFieldEnumsPointer, typeof(GetAddressFieldEnumsDelegate));
            GetAddressFieldValidValues = (GetAddressFieldValidValuesDelegate)Marshal.GetDelegateForFunctionPointer(api.GetAddressFieldValidValuesPointer, typeof(GetAddressFieldValidValuesDelegate));
            GetAddressFieldDescription = (GetAddressFieldDescriptionDelegate)Marshal.GetDelegateForFunctionPointer(api.GetAddressFieldDescriptionPointer, typeof(GetAddressFieldDescriptionDelegate));
            SetImplicitAddressFieldValue = (SetImplicitAddressFieldValueDelegate)Marshal.GetDelegateForFunctionPointer(api.SetImplicitAddressFieldValuePointer, typeof(SetImplicitAddressFieldValueDelegate));
            GetImplicitAddressFieldValue = (GetImplicitAddressFieldValueDelegate)Marshal.GetDelegateForFunctionPointer(api.GetImplicitAddressFieldValuePointer, typeof(GetImplicitAddressFieldValueDelegate));
        }

        /// <summary>
        /// addrFieldsFrom and addrFieldsTo are blittable ulong arrays passed as pointers to their
        /// first elements, so each needs at least numAddressFields entries; one value is passed for
        /// the whole call, and operationToken is a caller-allocated array that native code fills in
        /// place.
        /// </summary>
        public delegate IPC_Error_Codes BulkInitDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePort,
            [In] uint numAddressFields,
            [In] ulong[] addrFieldsFrom,
            [In] ulong[] addrFieldsTo,
            [In] ulong value,
            [In] uint maxNumOperationTokens,

            [Out] ulong[] operationToken);

        /// <summary>
        /// Same range arguments as BulkInit but no value; the [Out] token array is filled in place,
        /// so the caller allocates it with room for maxNumOperationTokens entries.
        /// </summary>
        public delegate IPC_Error_Codes BulkReadDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePort,
            [In] uint numAddressFields,
            [In] ulong[] addrFieldsFrom,
            [In] ulong[] addrFieldsTo,
            [In] uint maxNumOperationTokens,
            [Out] ulong[] operationToken);

        /// <summary>
        /// values must hold numValues entries, and operationToken is again a caller-allocated array
        /// filled in place.
        /// </summary>
        public delegate IPC_Error_Codes BulkWriteDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePort,
            [In] uint numAddressFields,
            [In] ulong[] addrFieldsFrom,
            [In] ulong[] addrFieldsTo,
            [In] uint numValues,
            [In] ulong[] values,
            [Out] ulong[] operationToken);

        public delegate IPC_Error_Codes GetAccessSizeDelegate(
            [In] uint deviceId,
            [Out] StringBuilder statePortName,

            out uint accessSize);

        /// <summary>
        /// The [Out] StringBuilder is marshaled as a native buffer sized from the builder's
        /// capacity, while maxSize is passed separately, so the two must agree; actualStringSize
        /// reports the length native code produced, which a caller can compare with maxSize.
        /// </summary>
        public delegate IPC_Error_Codes GetAddressFieldDescriptionDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [In] StringBuilder addressFieldName,
            [Out] StringBuilder description,
            [In] uint maxSize,

            out uint actualStringSize);

        /// <summary>
        /// The out parameter is marshaled back as a single IPC_StatePortAddressFieldEnum, while
        /// GetNumAddressFieldEnums reports the count for the same port and field.
        /// </summary>
        public delegate IPC_Error_Codes GetAddressFieldEnumsDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [In] StringBuilder addressFieldName,
            [In] uint maxNumAddressFieldEnums,

            out IPC_StatePortAddressFieldEnum IPC_StatePortAddressFieldEnum);

        /// <summary>
        /// indexList is set to the unmanaged list the native side returns.
        /// </summary>
        public delegate IPC_Error_Codes GetAddressFieldValidValuesDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [In] StringBuilder addressFieldName,
            out IntPtr indexList);

        /// <summary>
        /// maxNumAddressFields tells the native side how many fields the caller asks for;
        /// GetNumAddressFields for the same port reports how many exist.
        /// </summary>
        public delegate IPC_Error_Codes GetAddressFieldsDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [In] uint maxNumAddressFields,

            out IPC_StatePortAddressFieldInfo addressFields);

        public delegate IPC_Error_Codes GetImplicitAddressFieldValueDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [In] StringBuilder addressFieldName,

            out ulong value);

        public delegate IPC_Error_Codes GetNumAddressFieldEnumsDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [In] StringBuilder addressFieldName,

            out uint numAddressFieldEnums);

        public delegate IPC_Error_Codes GetNumAddressFieldsDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,

            out uint numAddressFields);

        public delegate IPC_Error_Codes GetNumStatePortsDelegate(
            [In] uint deviceId,

            out uint numStatePorts);

        public delegate IPC_Error_Codes GetStatePortDescriptionDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [Out] StringBuilder description,
            [In] uint maxSize,

            out uint actualStringSize);

        /// <summary>
        /// statePorts is an array of StringBuilder buffers the caller allocates, each with enough
        /// capacity for a port name, and maxNumStatePortNames passes how many entries the array
        /// holds; GetNumStatePorts reports the count for the device.
        /// </summary>
        public delegate IPC_Error_Codes GetStatePortsDelegate(
            [In] uint deviceId,
            [In] uint maxNumStatePortNames,
            [Out] StringBuilder[] statePorts);

        public delegate IPC_Error_Codes GetSupportedOperationsDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,

            out IPC_StatePortSupportedOperations supportedOperations);

        /// <summary>
        /// Like Read, addrFields needs numAddressFields entries; mask, value and timeout are 64-bit
        /// values passed straight through, and the only output is an operation token, not the
        /// polled data.
        /// </summary>
        public delegate IPC_Error_Codes PollDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePort,
            [In] uint numAddressFields,
            [In] ulong[] addrFields,
            [In] ulong mask,
            [In] ulong value,
            [In] ulong timeout,

            out ulong operationToken);

        /// <summary>
        /// addrFields holds one value per address field, numAddressFields in all, passed as a
        /// pinned pointer; the read data is not an output of this call, only an operation token is.
        /// </summary>
        public delegate IPC_Error_Codes ReadDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePort,
            [In] uint numAddressFields,
            [In] ulong[] addrFields,

            out ulong operationToken);

        /// <summary>
        /// Same address arguments as Read plus mask and value; as with Write, the only output is
        /// the operation token.
        /// </summary>
        public delegate IPC_Error_Codes ReadModifyWriteDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePort,
            [In] uint numAddressFields,
            [In] ulong[] addrFields,
            [In] ulong mask,
            [In] ulong value,

            out ulong operationToken);

        /// <summary>
        /// Returns only an error code and no operation token, unlike the data operations above.
        /// </summary>
        public delegate IPC_Error_Codes SetImplicitAddressFieldValueDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePortName,
            [In] StringBuilder addressFieldName,
            [In] ulong value);

        /// <summary>
        /// Writes one 64-bit value at the address given by addrFields; statePort is [In], so its
        /// text is copied to native code and any changes made there are not copied back.
        /// </summary>
        public delegate IPC_Error_Codes WriteDelegate(
            [In] uint deviceId,
            [In] StringBuilder statePort,
            [In] uint numAddressFields,
            [In] ulong[] addrFields,
            [In] ulong value,

            out ulong operationToken);
    }
}
