namespace Intel.Ipc.Interop
{
    using System;

    /// <summary>
    /// A class that closely resembles the IpcConstants.h
    /// </summary>
    internal static class Consts
    {
        /// <summary>
        /// These lengths size fixed ByValTStr buffers in the marshalled structs, so each must match
        /// the native buffer size or every field after the string shifts.
        /// </summary>
        internal const Int32 IPC_MAX_IDENTIFIER_LENGTH = 64;
        internal const Int32 IPC_MAX_PROPERTY_NAME_LENGTH = 64;
        internal const Int32 IPC_MAX_PROPERTY_VALUE_LENGTH = 128;

        /// <summary>
        /// Marks that no bit is set. A valid bit index can never reach this value.
        /// </summary>
        internal const UInt32 IPC_BITDATA_NO_BIT_SET = uint.MaxValue;

        /// <summary>
        /// Device ID that means no device, for example when the new root target domain of a
        /// reconfigure event is not known.
        /// </summary>
        internal const UInt32 IPC_INVALID_DEVICE_ID = UInt32.MaxValue;

        internal const Int32 IPC_IP_MAX_FILENAME_LENGTH = 260;
        internal const Int32 IPC_IP_MAX_PATH_LENGTH = 260;

        internal const Int32 IPC_AUTH_MAX_USERNAME_LENGTH = 64; // Maximum characters in a username
        internal const Int32 IPC_AUTH_MAX_PASSWORD_LENGTH = 128; // Maximum characters in a password
        internal const Int32 IPC_AUTH_MAX_LEVEL_LENGTH = 64; // Maximum characters in an authorization level name

        internal const Int32 IPC_MAX_IDENTIFIER_NAME_LENGTH = 64; // Maximum characters in a device identifier name or value

        internal const Int32 IPC_MAX_JTAG_CONFIG_NAME_LENGTH = 64;
        internal const Int32 IPC_MAX_JTAG_CONFIG_UNIT_LENGTH = 16;
        internal const Int32 IPC_MAX_JTAG_CONFIG_VALUE_LENGTH = 64;
    }
}
