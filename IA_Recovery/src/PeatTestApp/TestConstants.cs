/*
 * Holds the constants the test app shares: the two IPT provider names, the provider type and an
 * enum of Win32 and CryptoAPI result codes, so raw return values can be compared and printed by
 * name.
 */
namespace PeatTestApp
{
    /// <summary>
    /// A class of helpful test constants.
    /// </summary>
    public class TestConstants
    {
        /// <summary>
        /// These strings match Restarter's provider names character for character; a difference
        /// would point the tests at a different provider.
        /// </summary>
        public const string intelEnhancedProviderName = "Intel IPT CSP - Non-Exportable Keys";
        public const string intelSecureProviderName = "Intel IPT CSP - Exportable Keys";
        public const uint providerType = 24; //PROV_RSA_AES

        /// <summary>
        /// Based on uint so the CryptoAPI HRESULTs above int.MaxValue, such as 0x80090001, fit
        /// without casts; compare them with unsigned results, not signed ints.
        /// </summary>
        public enum ErrorCodes : uint
        {
            /// <summary>
            /// Small Win32 error codes; member order does not matter, so 122 and 259 following 1008
            /// changes nothing.
            /// </summary>
            ERROR_SUCCESS = 0,
            ERROR_FILE_NOT_FOUND = 2,
            ERROR_INVALID_HANDLE = 6,
            ERROR_NOT_ENOUGH_MEMORY = 8,
            ERROR_NO_MORE_FILES = 18,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_BUSY = 107,
            ERROR_MORE_DATA = 234,
            ERROR_NO_TOKEN = 1008,
            ERROR_INSUFFICIENT_BUFFER = 122,
            ERROR_NO_MORE_ITEMS = 259,
            ERROR_NOT_OWNER = 288,
            ERROR_CANCELLED = 1223,
            ERROR_PRIVILEGE_NOT_HELD = 1314,
            /// <summary>
            /// CryptoAPI NTE_ codes, all in the 0x8009xxxx range.
            /// </summary>
            NTE_BAD_UID = 0x80090001,
            NTE_BAD_HASH = 0x80090002,
            NTE_BAD_KEY = 0x80090003,
            NTE_BAD_LEN = 0x80090004,
            /// <summary>
            /// Same value as NTE_BAD_LEN, so ToString on 0x80090004 may yield either name.
            /// </summary>
            NTE_BAD_LENGTH = 0x80090004,
            NTE_BAD_DATA = 0x80090005,
            NTE_BAD_SIGNATURE = 0x80090006,
            NTE_BAD_VER = 0x80090007,
            NTE_BAD_ALGID = 0x80090008,
            NTE_BAD_FLAGS = 0x80090009,
            NTE_BAD_TYPE = 0x8009000A,
            NTE_BAD_KEY_STATE = 0x8009000B,
            NTE_BAD_HASH_STATE = 0x8009000C,
            NTE_NO_KEY = 0x8009000D,
            NTE_NO_MEMORY = 0x8009000E,
            NTE_EXISTS = 0x8009000F,
            NTE_PERM = 0x80090010,
            NTE_NOT_FOUND = 0x80090011,
            NTE_DOUBLE_ENCRYPT = 0x80090012,
            NTE_BAD_PROVIDER = 0x80090013,
            NTE_BAD_PROV_TYPE = 0x80090014,
            NTE_BAD_PUBLIC_KEY = 0x80090015,
            NTE_BAD_KEYSET = 0x80090016,
            NTE_PROV_TYPE_NOT_DEF = 0x80090017,
            NTE_PROV_TYPE_ENTRY_BAD = 0x80090018,
            NTE_KEYSET_NOT_DEF = 0x80090019,
            NTE_KEYSET_ENTRY_BAD = 0x8009001A,
            NTE_PROV_TYPE_NO_MATCH = 0x8009001B,
            NTE_SIGNATURE_FILE_BAD = 0x8009001C,
            NTE_PROVIDER_DLL_FAIL = 0x8009001D,
            NTE_PROV_DLL_NOT_FOUND = 0x8009001E,
            NTE_BAD_KEYSET_PARAM = 0x8009001F,
            NTE_FAIL = 0x80090020,
            NTE_SYS_ERR = 0x80090021,
            NTE_SILENT_CONTEXT = 0x80090022,
            NTE_INVALID_HANDLE = 0x80090026,
            NTE_INVALID_PARAMETER = 0x80090027,
            NTE_BUFFER_TOO_SMALL = 0x80090028,
            NTE_NOT_SUPPORTED = 0x80090029,
            NTE_INTERNAL_ERROR = 0x80090033,
        };
    }
}
