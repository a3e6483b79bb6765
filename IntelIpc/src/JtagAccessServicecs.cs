/*
 * Wraps an unmanaged JTAG access service object so that JTAG state moves, shifts, IR/DR scans,
 * mark/repeat and lock calls can be made from managed code. A single wrapper is cached in a static
 * field. GetInstance builds it from the Service_JtagAccess it receives on the first call and
 * returns that same object afterwards, until Dispose clears the field. Every operation method
 * follows the same path: cast any int count to UInt32, call the same-named method on the held
 * service, pass the returned IPC_Error_Codes to Util.CheckError, and return the receipt token or
 * tokens the service wrote. OperationReceiptService's methods take these tokens.
 */
using Intel.Ipc.Interop;
using System;

namespace Intel.Ipc
{
    public class JtagAccessServicecs : IDisposable
    {
        /// <summary>
        /// The interop service that every operation is forwarded to. It is set once in the
        /// constructor and never replaced, so a wrapper stays bound to the service it was first
        /// built with.
        /// </summary>
        private Service_JtagAccess _service;

        /// <summary>
        /// The cached wrapper shared by all callers of GetInstance. volatile makes each read see
        /// the latest written reference. Dispose resets it to null, so the next GetInstance call
        /// builds a fresh wrapper around whatever service it is given then.
        /// </summary>
        private static volatile JtagAccessServicecs serviceInstance;

        /// <summary>
        /// The constructor is private, so instances come only from GetInstance.
        /// </summary>
        private JtagAccessServicecs(Service_JtagAccess service)
        {
            this._service = service;
        }

        /// <summary>
        /// Returns the cached wrapper and creates it only when the cache is empty. After that, the
        /// service argument is ignored: calling with service A and then with service B returns a
        /// wrapper that is still bound to A.
        /// </summary>
        internal static JtagAccessServicecs GetInstance(Service_JtagAccess service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new JtagAccessServicecs(service);
            }
            return serviceInstance;
        }

        // Go to any JTAG state from any other state
        public UInt64 GoToState(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int numClocks, IPC_JtagWaitTypes jtagWaitType)
        {
            // Zero is only the starting value; the service writes the real token through the out
            // parameter. numClocks is cast to UInt32 with no range check, so in the default
            // unchecked context -1 reaches the service as 4294967295.
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.GoToState(jtagChainIdOrDeviceId, jtagState, (UInt32)numClocks, jtagWaitType, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        // The main Shift routine
        public UInt64 Shift(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int shiftCount, IPC_BitData tdiValue)
        {
            UInt64 operationReceiptToken = 0;

            // tdiValue goes to the service by ref. shiftCount gets the same unchecked
            // int-to-UInt32 cast as the other counts in this class.
            IPC_Error_Codes ipcError = _service.Shift(jtagChainIdOrDeviceId, jtagState, (UInt32)shiftCount, ref tdiValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        // Go to any JTAG state from any other state on multiple chains
        public UInt64 GoToStateOnMultipleChains(int numJtagChains, UInt32[] jtagChainIds)
        {
            UInt64 operationReceiptToken = 0;

            // numJtagChains is sent next to the array instead of being taken from
            // jtagChainIds.Length, so the service receives both exactly as given. Unlike
            // GoToState, this call carries no target state and yields one token for all listed
            // chains.
            IPC_Error_Codes ipcError = _service.GoToStateOnMultipleChains((UInt32)numJtagChains, jtagChainIds, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        // Do shift operation on multiple chains
        public UInt64[] ShiftOnMultipleDevices(int numJtagChains, UInt32[] jtagChainIds, IPC_JtagState jtagState, UInt32[] shiftCounts, IPC_BitData[] tdiValue)
        {
            // No starting value is needed because the service assigns the array through the out
            // parameter. This is the only method here that returns several tokens rather than one.
            UInt64[] operationReceiptTokens;

            IPC_Error_Codes ipcError = _service.ShiftOnMultipleDevices((UInt32)numJtagChains, jtagChainIds, jtagState, shiftCounts, tdiValue, out operationReceiptTokens);
            Util.CheckError(ipcError);

            return operationReceiptTokens;
        }

        // Perform a TAP reset (Test-Logic-Reset) through TRST or through TMS lines.
        public UInt64 TapReset(UInt32 jtagChainId, IPC_JtagResetTypes resetType, UInt32 drShiftCount)
        {
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.TapReset(jtagChainId, resetType, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 ShiftReplace(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int shiftCount, IPC_BitData tdiValue, IPC_BitData tdiValueMask, Boolean saveOriginalTdo)
        {
            UInt64 operationReceiptToken = 0;
            // The Boolean becomes the IPC_BOOL enum through its number: true becomes 1 and false
            // becomes 0, cast through UInt32 before the enum conversion.
            IPC_BOOL ipcSaveOriginalTdo = (IPC_BOOL)(UInt32)(saveOriginalTdo ? 1 : 0);
            // tdiValueMask goes by ref right after tdiValue. Neither value is checked against
            // shiftCount here.
            IPC_Error_Codes ipcError = _service.ShiftReplace(jtagChainIdOrDeviceId, jtagState, (UInt32)shiftCount, ref tdiValue, ref tdiValueMask, ipcSaveOriginalTdo, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 ShiftSave(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int shiftCount, IPC_BitData tdiValue)
        {
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.ShiftSave(jtagChainIdOrDeviceId, jtagState, (UInt32)shiftCount, ref tdiValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 ShiftRestore(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int shiftCount, IPC_BitData tdiValue, IPC_BitData restoreValueMask)
        {
            UInt64 operationReceiptToken = 0;

            // restoreValueMask goes by ref after tdiValue, in the same position that ShiftReplace
            // uses for its mask.
            IPC_Error_Codes ipcError = _service.ShiftRestore(jtagChainIdOrDeviceId, jtagState, (UInt32)shiftCount, ref tdiValue, ref restoreValueMask, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 Mark(UInt32 jtagChainIdOrDeviceId)
        {
            UInt64 operationReceiptToken = 0;

            // Only the id reaches the service; the result is a token, just as for the shift calls.
            IPC_Error_Codes ipcError = _service.Mark(jtagChainIdOrDeviceId, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 Repeat(UInt32 jtagChainIdOrDeviceId, int numIterations, IPC_JtagWaitTypes jtagWaitType)
        {
            UInt64 operationReceiptToken = 0;

            // numIterations is cast to UInt32 unchecked, so a negative count wraps to a very large
            // one, for example -2 becomes 4294967294.
            IPC_Error_Codes ipcError = _service.Repeat(jtagChainIdOrDeviceId, (UInt32)numIterations, jtagWaitType, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 ShiftAuto(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int maxShiftCount, IPC_BitData tdiValue)
        {
            UInt64 operationReceiptToken = 0;

            // maxShiftCount is passed in the slot where the other shift methods pass an exact
            // shiftCount.
            IPC_Error_Codes ipcError = _service.ShiftAuto(jtagChainIdOrDeviceId, jtagState, (UInt32)maxShiftCount, ref tdiValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        //Optimized shift and IR/DR scans that take advantage of the device/processor TDO buffer in some situations

        public UInt64 IrDrScan(UInt32 jtagChainIdOrDeviceId, IPC_BitData irValue, int shiftCount, IPC_BitData drValue)
        {
            UInt64 operationReceiptToken = 0;

            // The IR/DR scan methods that follow all share this shape: an IR value by ref, a
            // UInt32 count, a DR value by ref, and then the token, each sent to the same-named
            // service method.
            IPC_Error_Codes ipcError = _service.IrDrScan(jtagChainIdOrDeviceId, ref irValue, (UInt32)shiftCount, ref drValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 IrDrScanOptimized(UInt32 jtagChainIdOrDeviceId, IPC_BitData irValue, int shiftCount, IPC_BitData drValue)
        {
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.IrDrScanOptimized(jtagChainIdOrDeviceId, ref irValue, (UInt32)shiftCount, ref drValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 IrDrScanVerify(UInt32 jtagChainIdOrDeviceId, IPC_BitData irValue, int shiftCount, IPC_BitData drValue)
        {
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.IrDrScanVerify(jtagChainIdOrDeviceId, ref irValue, (UInt32)shiftCount, ref drValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 IrDrScanReplace(UInt32 jtagChainIdOrDeviceId, IPC_BitData irValue, int shiftCount, IPC_BitData drValue)
        {
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.IrDrScanReplace(jtagChainIdOrDeviceId, ref irValue, (UInt32)shiftCount, ref drValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 IrDrScanReadModifyWrite(UInt32 jtagChainIdOrDeviceId, IPC_BitData irValue, int shiftCount, IPC_BitData drValue, IPC_BitData drValueMask)
        {
            UInt64 operationReceiptToken = 0;

            // This is the only IR/DR variant with a mask. drValueMask goes by ref after drValue.
            IPC_Error_Codes ipcError = _service.IrDrScanReadModifyWrite(jtagChainIdOrDeviceId, ref irValue, (UInt32)shiftCount, ref drValue, ref drValueMask, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 IrDrScanAuto(UInt32 jtagChainIdOrDeviceId, IPC_BitData irValue, int maxShiftCount, IPC_BitData drValue)
        {
            UInt64 operationReceiptToken = 0;

            // maxShiftCount takes the place of the exact count, mirroring ShiftAuto.
            IPC_Error_Codes ipcError = _service.IrDrScanAuto(jtagChainIdOrDeviceId, ref irValue, (UInt32)maxShiftCount, ref drValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 ShiftVerify(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int shiftCount, IPC_BitData tdiValue)
        {
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.ShiftVerify(jtagChainIdOrDeviceId, jtagState, (UInt32)shiftCount, ref tdiValue, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 ShiftCompare(UInt32 jtagChainIdOrDeviceId, IPC_JtagState jtagState, int shiftCount, IPC_BitData tdiValue, IPC_BitData compareValue, IPC_BitData compareValueMask)
        {
            UInt64 operationReceiptToken = 0;

            // compareValue and compareValueMask go by ref after tdiValue, in that order, matching
            // the service's parameter order.
            IPC_Error_Codes ipcError = _service.ShiftCompare(jtagChainIdOrDeviceId, jtagState, (UInt32)shiftCount, ref tdiValue, ref compareValue, ref compareValueMask, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 Unlock(UInt32 jtagChainIdOrDeviceId)
        {
            UInt64 operationReceiptToken = 0;

            // Unlock and Lock each need only the id and still produce a token that can be tracked
            // like any other operation.
            IPC_Error_Codes ipcError = _service.Unlock(jtagChainIdOrDeviceId, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public UInt64 Lock(UInt32 jtagChainIdOrDeviceId)
        {
            UInt64 operationReceiptToken = 0;

            IPC_Error_Codes ipcError = _service.Lock(jtagChainIdOrDeviceId, out operationReceiptToken);
            Util.CheckError(ipcError);

            return operationReceiptToken;
        }

        public void Dispose()
        {
            // Clears only the static cache. The held _service is not released here, and a disposed
            // wrapper that is still referenced keeps forwarding calls to it.
            serviceInstance = null;
        }
    }
}
