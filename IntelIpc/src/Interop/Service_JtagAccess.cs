/*
 * Binds a native JTAG access function table to managed delegates so callers can run JTAG
 * operations on chains or devices. The constructor copies the native table from a pointer once,
 * then turns each function pointer into a typed delegate kept in a public field. Those fields
 * share no other state, and once construction returns any of them can be called in any order. Each
 * delegate returns an IPC_Error_Codes value, and bit data passed by ref lets the native side read
 * the caller's bits and write results into the same struct.
 */
namespace Intel.Ipc.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Wraps the native JTAG function table. Every call hands back an operationToken for the queued
    /// operation instead of a result, and bit data comes back through the ref IPC_BitData
    /// arguments.
    /// </summary>
    internal class Service_JtagAccess
    {
        /// <summary>
        /// Besides the target state, numClocks and jtagWaitType go straight to the native call. No
        /// argument is checked on the managed side, so range rules are whatever the native function
        /// enforces.
        /// </summary>
        public delegate IPC_Error_Codes GoToStateDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState state, [In] UInt32 numClocks, [In] IPC_JtagWaitTypes jtagWaitType, out UInt64 operationToken);

        /// <summary>
        /// SizeParamIndex is zero-based, so index 0 names numJtagChains.
        /// The marshalled array length therefore comes from numJtagChains.
        /// </summary>
        public delegate IPC_Error_Codes GoToStateOnMultipleChainsDelegate([In] UInt32 numJtagChains, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] UInt32[] jtagChainIds, out UInt64 operationToken);

        /// <summary>
        /// Auto variants take a maximum shift count instead of an exact one.
        /// </summary>
        public delegate IPC_Error_Codes IrDrScanAutoDelegate([In] UInt32 jtagChainIdOrDeviceId, [In, Out] ref IPC_BitData irValue, [In] UInt32 maxShiftCount, [In, Out] ref IPC_BitData drValue, out UInt64 operationToken);

        /// <summary>
        /// The shift count here is exact, unlike IrDrScanAutoDelegate's maximum. Because irValue
        /// and drValue are [In, Out] by ref, bits the native side writes back appear in the
        /// caller's structs once the call returns.
        /// </summary>
        public delegate IPC_Error_Codes IrDrScanDelegate([In] UInt32 jtagChainIdOrDeviceId, [In, Out] ref IPC_BitData irValue, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData drValue, out UInt64 operationToken);

        /// <summary>
        /// Same parameter list as IrDrScanDelegate. It is still a distinct delegate type, so C#
        /// will not let it be assigned into the IrDrScan field, or the reverse, without an explicit
        /// conversion.
        /// </summary>
        public delegate IPC_Error_Codes IrDrScanOptimizedDelegate([In] UInt32 jtagChainIdOrDeviceId, [In, Out] ref IPC_BitData irValue, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData drValue, out UInt64 operationToken);

        /// <summary>
        /// drValueMask sits beside drValue and chooses which DR bits the write changes.
        /// </summary>
        public delegate IPC_Error_Codes IrDrScanReadModifyWriteDelegate([In] UInt32 jtagChainIdOrDeviceId, [In, Out] ref IPC_BitData irValue, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData drValue, [In, Out] ref IPC_BitData drValueMask, out UInt64 operationToken);

        /// <summary>
        /// Shares IrDrScanDelegate's signature. It is bound to its own pointer in the constructor,
        /// so the two fields always reach different native entries.
        /// </summary>
        public delegate IPC_Error_Codes IrDrScanReplaceDelegate([In] UInt32 jtagChainIdOrDeviceId, [In, Out] ref IPC_BitData irValue, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData drValue, out UInt64 operationToken);

        /// <summary>
        /// Same shape as IrDrScanDelegate. Any result it produces reaches the caller only through
        /// the returned error code and the by-ref bit data.
        /// </summary>
        public delegate IPC_Error_Codes IrDrScanVerifyDelegate([In] UInt32 jtagChainIdOrDeviceId, [In, Out] ref IPC_BitData irValue, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData drValue, out UInt64 operationToken);

        /// <summary>
        /// Takes only the target id and yields a token.
        /// </summary>
        public delegate IPC_Error_Codes LockDelegate([In] UInt32 jtagChainIdOrDeviceId, out UInt64 operationToken);

        /// <summary>
        /// Only an id goes in and only a token comes out, so no bit data is marshalled for this
        /// call.
        /// </summary>
        public delegate IPC_Error_Codes MarkDelegate([In] UInt32 jtagChainIdOrDeviceId, out UInt64 operationToken);

        /// <summary>
        /// numIterations and jtagWaitType pass through unchanged.
        /// </summary>
        public delegate IPC_Error_Codes RepeatDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] UInt32 numIterations, [In] IPC_JtagWaitTypes jtagWaitType, out UInt64 operationToken);

        /// <summary>
        /// tdiValue is [In, Out], so the caller's struct receives whatever the native side writes
        /// back.
        /// </summary>
        public delegate IPC_Error_Codes ShiftAutoDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState jtagState, [In] UInt32 maxShiftCount, [In, Out] ref IPC_BitData tdiValue, out UInt64 operationToken);

        /// <summary>
        /// compareValue and compareValueMask must be sized for the same shiftCount as tdiValue.
        /// </summary>
        public delegate IPC_Error_Codes ShiftCompareDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState jtagState, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData tdiValue, [In, Out] ref IPC_BitData compareValue, [In, Out] ref IPC_BitData compareValueMask, out UInt64 operationToken);

        /// <summary>
        /// One data struct carries both directions: the caller fills it before the call, and the
        /// same struct holds the native side's output afterwards.
        /// </summary>
        public delegate IPC_Error_Codes ShiftDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState state, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData data, out UInt64 operationToken);

        /// <summary>
        /// Every array here uses SizeParamIndex = 0, which points at
        /// numJtagDevices. All arrays should have numJtagDevices entries, and the returned token
        /// array has one entry per device.
        /// </summary>
        public delegate IPC_Error_Codes ShiftOnMultipleDevicesDelegate([In] UInt32 numJtagDevices, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] UInt32[] jtagDeviceIds, [In] IPC_JtagState jtagState, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] UInt32[] shiftCounts, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IPC_BitData[] tdiValues, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] out UInt64[] operationToken);

        /// <summary>
        /// saveOriginalTdo is a native IPC_BOOL, not a managed bool, so its size matches the native
        /// signature.
        /// </summary>
        public delegate IPC_Error_Codes ShiftReplaceDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState jtagState, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData tdiValue, [In, Out] ref IPC_BitData tdiValueMask, [In] IPC_BOOL saveOriginalTdo, out UInt64 operationToken);

        /// <summary>
        /// tdiValue and restoreValueMask are both passed by ref, so either may be updated by the
        /// native side.
        /// </summary>
        public delegate IPC_Error_Codes ShiftRestoreDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState jtagState, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData tdiValue, [In, Out] ref IPC_BitData restoreValueMask, out UInt64 operationToken);

        /// <summary>
        /// Same argument layout as ShiftVerifyDelegate, with the exact shiftCount between jtagState
        /// and tdiValue.
        /// </summary>
        public delegate IPC_Error_Codes ShiftSaveDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState jtagState, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData tdiValue, out UInt64 operationToken);

        /// <summary>
        /// The single tdiValue struct is both the input bits and the place results are written
        /// back.
        /// </summary>
        public delegate IPC_Error_Codes ShiftVerifyDelegate([In] UInt32 jtagChainIdOrDeviceId, [In] IPC_JtagState jtagState, [In] UInt32 shiftCount, [In, Out] ref IPC_BitData tdiValue, out UInt64 operationToken);

        /// <summary>
        /// Unlike most calls here, this one takes only a chain id, not a chain-or-device id.
        /// </summary>
        public delegate IPC_Error_Codes TapResetDelegate([In] UInt32 jtagChainId, [In] IPC_JtagResetTypes type, out UInt64 operationToken);

        public delegate IPC_Error_Codes UnlockDelegate([In] UInt32 jtagChainIdOrDeviceId, out UInt64 operationToken);

        /// <summary>
        /// Every field is public and writable. The constructor sets each one, but a caller that
        /// reassigns a field changes what all users of this instance call.
        /// </summary>
        public GoToStateDelegate GoToState;
        public ShiftDelegate Shift;
        public GoToStateOnMultipleChainsDelegate GoToStateOnMultipleChains;
        /// <summary>
        /// When this delegate is invoked, the marshaler sizes each array from numJtagDevices. A
        /// managed array with a different length is not resized to match.
        /// </summary>
        public ShiftOnMultipleDevicesDelegate ShiftOnMultipleDevices;
        public TapResetDelegate TapReset;
        public ShiftReplaceDelegate ShiftReplace;
        public ShiftSaveDelegate ShiftSave;
        public ShiftRestoreDelegate ShiftRestore;
        public ShiftCompareDelegate ShiftCompare;
        public MarkDelegate Mark;
        public RepeatDelegate Repeat;
        public ShiftAutoDelegate ShiftAuto;
        public ShiftVerifyDelegate ShiftVerify;
        public IrDrScanDelegate IrDrScan;
        public IrDrScanOptimizedDelegate IrDrScanOptimized;
        public IrDrScanVerifyDelegate IrDrScanVerify;
        public IrDrScanReplaceDelegate IrDrScanReplace;
        public IrDrScanReadModifyWriteDelegate IrDrScanReadModifyWrite;
        public IrDrScanAutoDelegate IrDrScanAuto;
        public LockDelegate Lock;
        public UnlockDelegate Unlock;

        /// <summary>
        /// service must point at a native IPCAPI_Service_JtagAccess table. PtrToStructure copies
        /// it, and every delegate below is then bound from that copy. A zero entry in the table
        /// makes GetDelegateForFunctionPointer throw, so construction fails as a whole.
        /// </summary>
        public Service_JtagAccess(IntPtr service)
        {
            // The pointers are read only here. A native table that changes later is not seen by
            // these delegates, and picking up new entries would take a new instance.
            IPCAPI_Service_JtagAccess service_JtagAccess = (IPCAPI_Service_JtagAccess)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_JtagAccess));
            // Each of these assignments reads one independent pointer from the copied struct, so
            // their order has no effect on the result. If one throws, the constructor fails and
            // the partly bound instance never reaches a caller.
            Shift = (ShiftDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftPointer, typeof(ShiftDelegate));
            GoToState = (GoToStateDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.GoToStatePointer, typeof(GoToStateDelegate));
            GoToStateOnMultipleChains = (GoToStateOnMultipleChainsDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.GoToStateOnMultipleChainsPointer, typeof(GoToStateOnMultipleChainsDelegate));
            // Binding only wraps the pointer. The array marshalling described on the delegate
            // happens on each call, not here.
            ShiftOnMultipleDevices = (ShiftOnMultipleDevicesDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftOnMultipleDevicesPointer, typeof(ShiftOnMultipleDevicesDelegate));
            // Bound from TapResetPointer. Its first argument is a chain id only, so a device id
            // passed here still goes straight to the native side.
            TapReset = (TapResetDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.TapResetPointer, typeof(TapResetDelegate));
            ShiftReplace = (ShiftReplaceDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftReplacePointer, typeof(ShiftReplaceDelegate));
            ShiftSave = (ShiftSaveDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftSavePointer, typeof(ShiftSaveDelegate));
            ShiftRestore = (ShiftRestoreDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftRestorePointer, typeof(ShiftRestoreDelegate));
            // ShiftCompare carries three by-ref bit structs, and all of them are marshalled on
            // each invocation.
            ShiftCompare = (ShiftCompareDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftComparePointer, typeof(ShiftCompareDelegate));
            Mark = (MarkDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.MarkPointer, typeof(MarkDelegate));
            Repeat = (RepeatDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.RepeatPointer, typeof(RepeatDelegate));
            ShiftAuto = (ShiftAutoDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftAutoPointer, typeof(ShiftAutoDelegate));
            ShiftVerify = (ShiftVerifyDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.ShiftVerifyPointer, typeof(ShiftVerifyDelegate));
            // The IrDrScan family of fields below each binds its own entry from the table, even
            // where the delegate signatures are identical.
            IrDrScan = (IrDrScanDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.IrDrScanPointer, typeof(IrDrScanDelegate));
            IrDrScanOptimized = (IrDrScanOptimizedDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.IrDrScanOptimizedPointer, typeof(IrDrScanOptimizedDelegate));
            IrDrScanVerify = (IrDrScanVerifyDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.IrDrScanVerifyPointer, typeof(IrDrScanVerifyDelegate));
            IrDrScanReplace = (IrDrScanReplaceDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.IrDrScanReplacePointer, typeof(IrDrScanReplaceDelegate));
            // ReadModifyWrite is the only IR/DR variant with a third bit struct, the DR mask, so
            // its delegate type cannot be swapped with the others.
            IrDrScanReadModifyWrite = (IrDrScanReadModifyWriteDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.IrDrScanReadModifyWritePointer, typeof(IrDrScanReadModifyWriteDelegate));
            IrDrScanAuto = (IrDrScanAutoDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.IrDrScanAutoPointer, typeof(IrDrScanAutoDelegate));
            // Lock and Unlock come from separate table entries. Nothing in this class pairs them,
            // so matching each Lock with an Unlock is left to the caller.
            Lock = (LockDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.LockPointer, typeof(LockDelegate));
            Unlock = (UnlockDelegate)Marshal.GetDelegateForFunctionPointer(service_JtagAccess.UnlockPointer, typeof(UnlockDelegate));
        }
    }
}
