/*
 * Wraps a native device service, reached through a pointer to a table of function pointers, as a
 * set of managed delegates that can be called directly. The constructor copies that table into an
 * IPCAPI_Service_Device value, turns each entry into a delegate of the matching signature, and
 * stores it in a public field, so callers run native code through fields such as Lock or
 * GetDevice. List queries come in count-then-fetch pairs: a GetNum call reports how many ids
 * exist, then the caller sizes an array and passes that size to the paired fetch call. Each
 * delegate returns an IPC_Error_Codes value, and results come back through out, ref or array
 * parameters.
 */
namespace Intel.Ipc.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The class holds no state beyond its delegate fields and never checks the returned error
    /// codes, so each caller must test the IPC_Error_Codes result before relying on any out value.
    /// </summary>
    internal class Service_Device
    {
        /// Return Type: IPC_Error_Codes->Enum->int
        ///operationToken: IPC_BOOL*
        public delegate IPC_Error_Codes BreakLockDelegate([In()] uint deviceId, out IPC_BOOL operationToken);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///ancestorType: IPC_DeviceTypes->Enum->int
        ///ancestorId: unsigned int*
        public delegate IPC_Error_Codes GetAncestorIdForTypeDelegate([In()] uint deviceId, [In()] IPC_DeviceTypes ancestorType, out uint ancestorId);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///maxChildrenIds: unsigned int
        ///childrenIds: unsigned int*
        public delegate IPC_Error_Codes GetChildrenIdsDelegate([In()] uint deviceId, [In()] uint maxChildrenIds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] [Out()] uint[] childrenIds);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///debugPortID: unsigned int*
        public delegate IPC_Error_Codes GetDebugportIdForDeviceDelegate([In()] uint deviceId, out uint debugPortID);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///descendantType: IPC_DeviceTypes->Enum->int
        ///onlyEnabledDescendants: IPC_BOOL->unsigned int
        ///maxDescendantIds: unsigned int
        ///descendantIds: unsigned int*
        public delegate IPC_Error_Codes GetDescendantIdsForTypeDelegate([In()] uint deviceId, [In()] IPC_DeviceTypes descendantType, [In()] IPC_BOOL onlyEnabledDescendants, [In()] uint maxDescendantIds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] [Out()] uint[] descendantIds);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///device: IPC_Device*
        public delegate IPC_Error_Codes GetDeviceDelegate([In()] uint deviceId, [In()] [Out()] ref IPC_Device device);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///targetDomainId: unsigned int
        ///identifier: IPC_Identifier->Struct
        ///deviceId: unsigned int*
        public delegate IPC_Error_Codes GetDeviceIdForIdentifierDelegate([In()] uint targetDomainId, [In()] IPC_Identifier identifier, out uint deviceId);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///targetDomainId: unsigned int
        ///numDeviceTypes: unsigned int
        ///deviceTypes: IPC_DeviceTypes*
        ///maxNumDeviceIds: unsigned int
        ///deviceIds: unsigned int*
        public delegate IPC_Error_Codes GetDeviceIdsOfTypesDelegate([In()] uint targetDomainId, [In()] uint numDeviceTypes, [In()] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] IPC_DeviceTypes[] deviceTypes, [In()] uint maxNumDeviceIds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] [Out()] uint[] deviceIds);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///propertyName: char*
        ///propertyValue: IPC_PropertyValue*
        public delegate IPC_Error_Codes GetDevicePropertyDelegate([In()] uint deviceId, [In()] [MarshalAs(UnmanagedType.LPStr)] string propertyName, out IPC_PropertyValue propertyValue);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///maxPropertyNames: unsigned int
        ///propertyNames: IPC_PropertyName*
        public delegate IPC_Error_Codes GetDevicePropertyNamesDelegate([In()] uint deviceId, [In()] uint maxPropertyNames, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] [Out()] IPC_PropertyName[] propertyNames);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///deviceType: IPC_DeviceTypes*
        public delegate IPC_Error_Codes GetDeviceTypeDelegate([In()] uint deviceId, out IPC_DeviceTypes deviceType);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///identifier: IPC_Identifier*
        public delegate IPC_Error_Codes GetIdentifierForDeviceIdDelegate([In()] uint deviceId, out IPC_Identifier identifier);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///clientIdentifier: char*
        public delegate IPC_Error_Codes GetLockingClientDelegate([In()] uint deviceId, [Out()] System.Text.StringBuilder clientIdentifier);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///numChildren: unsigned int*
        public delegate IPC_Error_Codes GetNumChildrenIdsDelegate([In()] uint deviceId, out uint numChildren);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///descendantType: IPC_DeviceTypes->Enum->int
        ///onlyEnabledDescendants: IPC_BOOL->unsigned int
        ///numDescendants: unsigned int*
        public delegate IPC_Error_Codes GetNumDescendantIdsForTypeDelegate([In()] uint deviceId, [In()] IPC_DeviceTypes descendantType, [In()] IPC_BOOL onlyEnabledDescendants, out uint numDescendants);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///targetDomainId: unsigned int
        ///numDeviceTypes: unsigned int
        ///deviceTypes: IPC_DeviceTypes*
        ///numDeviceIds: unsigned int*
        public delegate IPC_Error_Codes GetNumDeviceIdsOfTypesDelegate([In()] uint targetDomainId, [In()] uint numDeviceTypes, [In()] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] IPC_DeviceTypes[] deviceTypes, out uint numDeviceIds);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///propertyNameCount: unsigned int*
        public delegate IPC_Error_Codes GetNumDevicePropertyNamesDelegate([In()] uint deviceId, out uint propertyNameCount);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///numTargetDomains: unsigned int*
        public delegate IPC_Error_Codes GetNumTargetDomainDeviceIdsDelegate(out uint numTargetDomains);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///parentId: unsigned int*
        public delegate IPC_Error_Codes GetParentIdForDeviceDelegate([In()] uint deviceId, out uint parentId);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///maxNumTargetDomains: unsigned int
        ///targetDomainDeviceIds: unsigned int*
        public delegate IPC_Error_Codes GetTargetDomainDeviceIdsDelegate([In()] uint maxNumTargetDomains, [In()] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] uint[] targetDomainDeviceIds);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int
        ///timeout: unsigned int
        ///operationToken: IPC_OperationToken*
        public delegate IPC_Error_Codes LockDelegate([In()] uint deviceId, [In()] uint timeout, out ulong operationToken);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///deviceId: unsigned int*
        ///deviceIdCount: unsigned int
        ///timeout: unsigned int
        ///operationToken: IPC_OperationToken*
        public delegate IPC_Error_Codes LockManyDelegate([In()] uint[] deviceId, [In()] uint deviceIdCount, [In()] uint timeout, out ulong operationToken);

        /// Return Type: IPC_Error_Codes->Enum->int
        ///operationToken: IPC_OperationToken*
        public delegate IPC_Error_Codes UnlockDelegate(out ulong operationToken);

        /// <summary>
        /// Pairs with GetTargetDomainDeviceIds, whose first argument, maxNumTargetDomains, gives
        /// the id array's length through SizeParamIndex = 0.
        /// </summary>
        public GetNumTargetDomainDeviceIdsDelegate GetNumTargetDomainDeviceIds;

        public GetTargetDomainDeviceIdsDelegate GetTargetDomainDeviceIds;

        /// <summary>
        /// deviceTypes is marshaled as an array whose length comes from numDeviceTypes
        /// (SizeParamIndex = 1), so that count must not exceed the array's length; for a filter of
        /// two types, pass an array of two and numDeviceTypes = 2.
        /// </summary>
        public GetNumDeviceIdsOfTypesDelegate GetNumDeviceIdsOfTypes;

        /// <summary>
        /// Takes the same type filter as GetNumDeviceIdsOfTypes plus an output array sized by
        /// maxNumDeviceIds (SizeParamIndex = 3); if the count call reported 5 ids, pass a uint[5]
        /// and 5.
        /// </summary>
        public GetDeviceIdsOfTypesDelegate GetDeviceIdsOfTypes;

        public GetParentIdForDeviceDelegate GetParentIdForDevice;

        public GetNumChildrenIdsDelegate GetNumChildrenIds;

        /// <summary>
        /// childrenIds is sized by maxChildrenIds (zero-based parameter index 1); if
        /// GetNumChildrenIds reports 3, allocate uint[3] and pass 3 so the native side has room for
        /// every id.
        /// </summary>
        public GetChildrenIdsDelegate GetChildrenIds;

        public GetAncestorIdForTypeDelegate GetAncestorIdForType;

        /// <summary>
        /// The type and onlyEnabledDescendants flag given here should match those passed to
        /// GetDescendantIdsForType; otherwise the count may not fit the ids that call returns.
        /// </summary>
        public GetNumDescendantIdsForTypeDelegate GetNumDescendantIdsForType;

        /// <summary>
        /// descendantIds is sized by maxDescendantIds, the fourth parameter (SizeParamIndex = 3); a
        /// count of 4 from GetNumDescendantIdsForType means a uint[4] and 4.
        /// </summary>
        public GetDescendantIdsForTypeDelegate GetDescendantIdsForType;

        /// <summary>
        /// IPC_Device is passed by ref and marked both In and Out, so its contents are marshaled to
        /// native code and copied back into the caller's variable after the call.
        /// </summary>
        public GetDeviceDelegate GetDevice;

        public GetDeviceTypeDelegate GetDeviceType;

        public GetIdentifierForDeviceIdDelegate GetIdentifierForDeviceId;

        /// <summary>
        /// Passes IPC_Identifier by value, while GetIdentifierForDeviceId returns one through an
        /// out parameter, so the two convert in opposite directions between ids and identifiers.
        /// </summary>
        public GetDeviceIdForIdentifierDelegate GetDeviceIdForIdentifier;

        public GetDebugportIdForDeviceDelegate GetDebugportIdForDevice;

        public GetNumDevicePropertyNamesDelegate GetNumDevicePropertyNames;

        /// <summary>
        /// propertyNames length follows maxPropertyNames (SizeParamIndex = 1);
        /// GetNumDevicePropertyNames supplies the count to use, for example 6 names means an array
        /// of 6 and 6.
        /// </summary>
        public GetDevicePropertyNamesDelegate GetDevicePropertyNames;

        /// <summary>
        /// propertyName is marshaled as a null-terminated ANSI string (UnmanagedType.LPStr), so
        /// characters outside the ANSI code page may be replaced during conversion and the name may
        /// not match.
        /// </summary>
        public GetDevicePropertyDelegate GetDeviceProperty;

        /// <summary>
        /// Lock takes one device id and a timeout, and it returns its operation token as a 64-bit
        /// ulong, matching IPC_OperationToken in the signature comments.
        /// </summary>
        public LockDelegate Lock;

        /// <summary>
        /// The deviceId array carries no SizeParamIndex, so only deviceIdCount tells native code
        /// how many ids to read; it must not exceed the array length, for example a uint[3] with
        /// count 3.
        /// </summary>
        public LockManyDelegate LockMany;

        public UnlockDelegate Unlock;

        public BreakLockDelegate BreakLock;

        /// <summary>
        /// clientIdentifier is a StringBuilder that native code writes into; its Capacity sets the
        /// size of the buffer handed over, so make it large enough before the call.
        /// </summary>
        public GetLockingClientDelegate GetLockingClient;

        /// <summary>
        /// Expects a non-zero pointer to a native table laid out as IPCAPI_Service_Device, and
        /// every entry must be a valid function pointer: a zero entry makes
        /// GetDelegateForFunctionPointer throw ArgumentNullException, and construction fails.
        /// </summary>
        public Service_Device(IntPtr service)
        {
            // PtrToStructure copies the table into a managed value, so the delegates are fixed at
            // construction and later changes to the native table do not reach this object.
            IPCAPI_Service_Device api = ((IPCAPI_Service_Device)(Marshal.PtrToStructure(service, typeof(IPCAPI_Service_Device))));
            // Each assignment has the same shape: read one pointer from the copied table and wrap
            // it in the delegate type whose signature must match the native function, because a
            // mismatch fails at call time with undefined behavior rather than here.
            this.GetNumTargetDomainDeviceIds = ((GetNumTargetDomainDeviceIdsDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetNumTargetDomainDeviceIdsPointer, typeof(GetNumTargetDomainDeviceIdsDelegate))));
            this.GetTargetDomainDeviceIds = ((GetTargetDomainDeviceIdsDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetTargetDomainDeviceIdsPointer, typeof(GetTargetDomainDeviceIdsDelegate))));
            this.GetNumDeviceIdsOfTypes = ((GetNumDeviceIdsOfTypesDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetNumDeviceIdsOfTypesPointer, typeof(GetNumDeviceIdsOfTypesDelegate))));
            this.GetDeviceIdsOfTypes = ((GetDeviceIdsOfTypesDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDeviceIdsOfTypesPointer, typeof(GetDeviceIdsOfTypesDelegate))));
            this.GetParentIdForDevice = ((GetParentIdForDeviceDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetParentIdForDevicePointer, typeof(GetParentIdForDeviceDelegate))));
            this.GetNumChildrenIds = ((GetNumChildrenIdsDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetNumChildrenIdsPointer, typeof(GetNumChildrenIdsDelegate))));
            this.GetChildrenIds = ((GetChildrenIdsDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetChildrenIdsPointer, typeof(GetChildrenIdsDelegate))));
            this.GetAncestorIdForType = ((GetAncestorIdForTypeDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetAncestorIdForTypePointer, typeof(GetAncestorIdForTypeDelegate))));
            this.GetNumDescendantIdsForType = ((GetNumDescendantIdsForTypeDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetNumDescendantIdsForTypePointer, typeof(GetNumDescendantIdsForTypeDelegate))));
            this.GetDescendantIdsForType = ((GetDescendantIdsForTypeDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDescendantIdsForTypePointer, typeof(GetDescendantIdsForTypeDelegate))));
            this.GetDevice = ((GetDeviceDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDevicePointer, typeof(GetDeviceDelegate))));
            this.GetDeviceType = ((GetDeviceTypeDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDeviceTypePointer, typeof(GetDeviceTypeDelegate))));
            this.GetIdentifierForDeviceId = ((GetIdentifierForDeviceIdDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetIdentifierForDeviceIdPointer, typeof(GetIdentifierForDeviceIdDelegate))));
            this.GetDeviceIdForIdentifier = ((GetDeviceIdForIdentifierDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDeviceIdForIdentifierPointer, typeof(GetDeviceIdForIdentifierDelegate))));
            this.GetDebugportIdForDevice = ((GetDebugportIdForDeviceDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDebugportIdForDevicePointer, typeof(GetDebugportIdForDeviceDelegate))));
            this.GetNumDevicePropertyNames = ((GetNumDevicePropertyNamesDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetNumDevicePropertyNamesPointer, typeof(GetNumDevicePropertyNamesDelegate))));
            this.GetDevicePropertyNames = ((GetDevicePropertyNamesDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDevicePropertyNamesPointer, typeof(GetDevicePropertyNamesDelegate))));
            this.GetDeviceProperty = ((GetDevicePropertyDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetDevicePropertyPointer, typeof(GetDevicePropertyDelegate))));
            // Lock, LockMany, Unlock, BreakLock and GetLockingClient come last and are wrapped the
            // same way as the query functions above them.
            this.Lock = ((LockDelegate)(Marshal.GetDelegateForFunctionPointer(api.LockPointer, typeof(LockDelegate))));
            this.LockMany = ((LockManyDelegate)(Marshal.GetDelegateForFunctionPointer(api.LockManyPointer, typeof(LockManyDelegate))));
            this.Unlock = ((UnlockDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnlockPointer, typeof(UnlockDelegate))));
            this.BreakLock = ((BreakLockDelegate)(Marshal.GetDelegateForFunctionPointer(api.BreakLockPointer, typeof(BreakLockDelegate))));
            // The constructor does no checks of its own beyond whatever the marshaling calls
            // themselves throw.
            this.GetLockingClient = ((GetLockingClientDelegate)(Marshal.GetDelegateForFunctionPointer(api.GetLockingClientPointer, typeof(GetLockingClientDelegate))));
        }
    }
}
