using System;
using System.Runtime.InteropServices;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    /// <summary>
    /// Native layout for one named enum value of an address field.
    /// </summary>
    public struct IPC_StatePortAddressFieldEnum
    {
        /// The size of this structure
        /// This is to ensure proper version control of the structure since it's possible to have multiple instantiations of the structure
        /// <see cref="IPC_OperationResult.errorCode" />
        public UInt32 structureSize;

        /// Name of the address field enum (value)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name;

        /// Value of the address field enum (value)
        public UInt64 value;
    }
}
