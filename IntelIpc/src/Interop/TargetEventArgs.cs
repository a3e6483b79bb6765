using System;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// Target Event arguments.
    /// </summary>
    public class TargetEventArgs
    {
        /// <summary>
        /// Size of the native structure this was built from, kept alongside its other fields.
        /// </summary>
        public UInt32 structureSize;
        public IPC_TargetEvent_Types eventType;
        public string pCurrentState;
        public uint debugportId;
        /// <summary>
        /// Managed copy of the device id list; numLogicalDeviceIds gives its count.
        /// </summary>
        public uint[] pLogicalDeviceIds;
        public uint numLogicalDeviceIds; //  Number of Logic Device Ids in array pLogicalDeviceIds

        /// <summary>
        /// Keeps the native structure the other fields were read from, for callers that need the
        /// raw data.
        /// </summary>
        public IPC_TargetEventArgs sourceStruct;
    };
}
