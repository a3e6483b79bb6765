using System;
using PlatformDetection;

namespace AuthenticateCheck.Common {
    /// <summary>
    /// The platform queries of PlatformDetection.dll: ME firmware and software, capabilities,
    /// PTD (protected PIN display), JHI, DAL, graphics driver and CPU.
    /// </summary>
    public static class PlatformDetectionWrapper {
        public struct VersionStruct {
            public int Major;
            public int Minor;
            public int Build;
            public int Revision;

            public Version Version {
                get { return new Version(Major, Minor, Build, Revision); }
            }
        }

        public enum CAPABILITY_TYPE {
            CAPABILITY_TYPE_TLS,
            AMT,
        }

        public enum DalServiceStatus {
            Ok,
            Error,
            IntelMeiDisabled,
            IntelMeiNotInstalled,
        }

        /// <summary>
        /// The PreCheck names (Ok, GFX_...) and the factor check names (Pass, GRAPHICS_...) stand
        /// for the same results.
        /// </summary>
        public enum GraphicsVersionStatus {
            GRAPHICS_VERSION_GOOD,
            GRAPHICS_VERSION_BAD,
            GRAPHICS_MISSING_REG_KEY,
            GRAPHICS_SETUPDI_FAILURE,
            GRAPHICS_DEVICE_NOT_FOUND,
            GRAPHICS_VERSION_FILE_MISSING,
            GRAPHICS_DDI_MISSING,
            GRAPHICS_VERSION_FILE_UNREADABLE,
            GRAPHICS_INVALID_FILE_VERSION,
            GFX_BAD_SYSTEM,
            GFX_BAD_CARD_FOR_DRIVER,
            Ok = GRAPHICS_VERSION_GOOD,
            Pass = GRAPHICS_VERSION_GOOD,
            EC_Outdated = GRAPHICS_VERSION_BAD,
            GFX_ERROR_MISSING_REG_KEY = GRAPHICS_MISSING_REG_KEY,
            GFX_SETUPDI_FAILURE = GRAPHICS_SETUPDI_FAILURE,
            GFX_DEVICE_MANAGER_FAILURE = GRAPHICS_DEVICE_NOT_FOUND,
            GFX_FILE_NOT_FOUND = GRAPHICS_VERSION_FILE_MISSING,
            GFX_FILE_VERSION_PROBLEM = GRAPHICS_VERSION_FILE_UNREADABLE,
        }

        public enum PTDStatus {
            PTD_SUCCESS,
            PTD_MISSING_REG_KEY,
            PTD_MISSING_IHA,
            PTD_FAILED_LOAD_IHA,
            PTD_MISSING_IPT_WYS,
            PTD_FAILED_LOAD_IPT_WYS,
            PTD_FAILED_INSTALL_APPLET,
            PTD_FAILED_ESTABLISH_SESSION,
            PTD_FAILED_CREATE_IMAGE,
            PTD_FAILED_CLOSE_SESSION,
            PTD_FAILED_LOAD_TIMEOUT,
            PTD_INVALID_INPUT,
            Unknown,
            Timeout = PTD_FAILED_LOAD_TIMEOUT,
        }

        /// <summary>
        /// Error codes of the IHA library that the PTD check reports as its extended status.
        /// </summary>
        public enum IHARESULT : uint {
            IHA_RET_E_OUTPUT_BUFFER_LENGTH_INSUFF = 0xC0001001,
            IHA_RET_E_MEMORY,
            IHA_RET_E_INVALID_INPUT,
            IHA_RET_E_NOT_IMPLEMENTED,
            IHA_RET_E_COMMS_ERROR,
            IHA_RET_E_INVALID_REQUEST,
            IHA_RET_E_LIBRARY_NOT_INITIALIZED,
            IHA_RET_E_FW_UPDATE_FAILED,
            IHA_RET_E_FW_UPDATE_IN_PROGRESS,
            IHA_RET_E_FW_UPDATE_CALL_FAILED,
            IHA_RET_E_FW_UPDATE_NONE_AVAILABLE,
            IHA_RET_E_FW_UPDATE_SERVICE_BUSY,
            IHA_RET_E_FW_UPDATE_DLL_NOT_READY,
            IHA_RET_E_NOT_REGISTERED_FOR_EVENTS,
            IHA_RET_E_ALREADY_REGISTERED_FOR_EVENTS,
            IHA_RET_E_EVENTS_NOT_SUPPORTED,
            IHA_RET_E_CLOSED,
            IHA_RET_E_BAD_HANDLE,
            IHA_RET_E_WYS_WINDOW_OPEN,
            IHA_RET_E_LOG_INIT_FAILED,
            IHA_RET_E_THREAD_CREATION,
            IHA_RET_E_APPLET_FATAL,
            IHA_RET_E_APPLET_MISSING_SRC,
            IHA_RET_E_APPLET_AUTH_FAILED,
            IHA_RET_E_APPLET_FILE_ERROR,
            IHA_RET_E_APPLET_NOT_INSTALLED,
            IHA_RET_E_INVALID_APPID,
            IHA_RET_E_APPLET_INVALID_FILE_EXT,
            IHA_RET_E_APPLET_FILE_ERROR_READ,
            IHA_RET_E_APPLET_INVALID_FORMAT,
            IHA_RET_E_APPLET_APPID_MISMATCH,
            IHA_RET_E_MAX_APPLETS_INSTALLED,
            IHA_RET_E_APPLET_INSTALL_FAILED,
            IHA_RET_E_APPLET_UNINSTALL_FAILED,
            IHA_RET_E_APPLET_SESSION_UNAVAILABLE,
            IHA_RET_E_INVALID_INSTANCEID,
            IHA_RET_E_CLOSING_INSTANCEID,
            IHA_RET_E_INVALID_PROCESS,
            IHA_RET_E_INVALID_HANDLE,
            IHA_RET_E_UNEXPECTED_CALL,
            IHA_RET_E_CRYPTO,
            IHA_RET_E_VALIDATION_FAILED,
            IHA_RET_E_OTPS_FAILED,
            IHA_RET_E_PROV_FAILED,
            IHA_RET_E_INVALID_TOKEN,
            IHA_RET_E_INVALID_MESSAGE,
            IHA_RET_E_INVALID_TYPE,
            IHA_RET_E_INVALID_LENGTH,
            IHA_RET_E_OTPS_NOT_READY,
            IHA_RET_E_SYSTEM_BUSY,
            IHA_RET_E_PROV_INCOMPLETE,
            IHA_RET_E_PIN_MISMATCH,
            IHA_RET_E_USER_AUTH_FAILED,
            IHA_RET_E_PIN_REQUIRED,
            IHA_RET_E_PIN_POLICY_LENGTH,
            IHA_RET_E_PIN_POLICY_DISTINCT,
            IHA_RET_E_PIN_POLICY_CONSECUTIVE,
            IHA_RET_E_VERSION_UNSUPPORTED,
            IHA_RET_E_MSG_VERIFICATION_FAILED,
            IHA_RET_E_APPLET_INTERNAL_ERROR,
            IHA_RET_E_VENDOR_DATA_SIGNED,
            IHA_RET_E_VENDOR_DATA_ENC,
            IHA_RET_E_IHA_PROTO_ERROR,
            IHART_RET_E_INTERNAL_ERROR,
            IHART_RET_E_NOT_INITIALIZED,
            IHART_RET_E_DRIVER_ACCESS_DENIED,
            IHART_RET_E_DRIVER_NOT_FOUND,
            IHART_RET_E_INSTANCE_UNAVAILABLE,
            IHART_RET_E_INSTANCE_ALREADY_AVAILABLE,
            IHART_RET_E_DRIVER_DEVICEID_NOT_SET,
            IHART_RET_E_CANNOT_DEINIT_WITH_OPEN_INSTANCE,
        }

        /// <summary>
        /// Error codes of the IPT WYS (protected display) library that the PTD check reports as its extended status.
        /// </summary>
        public enum WYSRESULT : uint {
            WYS_S_SUCCESS = 0xC0002001,
            WYS_E_FAILURE,
            WYS_E_INVALID_MSGUNIT_HEADER,
            WYS_E_EXPECTED_TLVS,
            WYS_E_INVALID_SESSION_HANDLE,
            WYS_E_VALID_MOUSE_INPUT,
            WYS_E_INVALID_MOUSE_INPUT,
            WYS_E_APP_API_NOT_IMPLEMENTED,
            WYS_E_MAX_APP_SESSIONS_REACHED,
            WYS_E_INVALID_WYSSTDIMAGE_TYPE,
            WYS_E_INVALID_APP_NAME,
            WYS_E_INTERNAL_SERVICE_ERROR,
            WYS_E_MEMORY,
            WYS_E_INVALID_INPUT,
            WYS_E_INSUFFICIENT_BUFFER_SIZE,
            WYS_E_INVALID_TLV_TYPE,
            WYS_E_IMAGE_ID_IN_USE,
            WYS_E_CANNOT_DISPLAY_IMAGE,
            WYS_E_INVALID_IMAGE_ID,
            WYS_E_INIT_FAILED,
            WYS_E_ALREADY_INITIALIZED,
            WYS_E_UNREGISTER_CALLBACK_FIRST,
            WYS_E_INVALID_IMAGE,
            WYS_E_INVALID_APP_INSTANCE_ID,
            WYS_E_APP_SESSION_ABORTED,
            WYS_E_CREATED_NON_SHARED_SESSION,
            WYS_E_SHARED_SESSION_NOT_SUPPORTED,
            WYS_E_LOGO_IMAGE_SIZE_MAX,
            WYS_E_CAPTCHA_INPUT_LENGTH_MAX,
            WYS_E_IMAGE_WINDOW_BOUNDS,
            WYS_E_REGISTER_EVENT_FAIL,
            WYS_E_VALID_UNIQUE_MOUSE_INPUT,
            WYS_E_APP_SESSION_NOT_ALIVE,
            WYS_E_INVALID_PARAMS,
            WYS_E_API_UNSUPPORTED,
            WYS_E_UNAVAILABLE,
            WYS_E_SESSION_STATUS_QUERY_FAILED,
            WYS_E_NO_EVENTS_REGISTERED,
            WYS_E_INVALID_APP_INPUT,
            WYS_E_CLICK_INPUT_COUNT_MAX,
            WYS_E_INVALID_SESSION,
            WYS_E_MAX_WYS_SESSIONS_REACHED,
            WYS_E_IMAGE_SPANNING_DISPLAYS,
            WYS_E_INVALID_WINDOW_HANDLE,
            WYS_E_NO_DISPLAY_CONNECTED_TO_IGFX,
            WYS_E_WINDOW_NOT_IN_IGFX_DISPLAY,
            WYS_E_WINDOW_HANDLE_OWNER,
            WYS_E_INVALID_TLV_LENGTH,
            WYS_E_FRAME_TLV_NOT_FOUND,
            WYS_E_WINAPI_FAILURE,
            WYS_E_REGISTRY_READ_ERROR,
            WYS_E_INTERNAL_SVC_API_UNAVAILABLE,
            WYS_E_ALREADY_DEINITIALIZED,
            WYS_E_ELEMENT_IDS_MISMATCH,
        }

        // GetPlatformBrandedSku results: the ME reports a consumer or a corporate SKU.
        private const int BRAND_TYPE_UNKNOWN_ERROR = -3;
        private const int BRAND_TYPE_MEI_NOT_INSTALLED = -1;
        private const int BRAND_TYPE_CONSUMER = 0;
        private const int BRAND_TYPE_CORPORATE = 1;

        public static bool IsMeiInstalled() {
            return IsTrue("MeiInstalled");
        }

        public static bool GetMESoftwareVersion(ref VersionStruct version) {
            return ReadVersion("MeSoftwareVersion", ref version);
        }

        /// <summary>
        /// Fills the ME firmware version and returns the SKU brand (BRAND_TYPE_... values).
        /// </summary>
        public static int GetPlatformBrandedSku(IntPtr reserved, ref VersionStruct firmwareVersion) {
            if (!IsMeiInstalled()) {
                return BRAND_TYPE_MEI_NOT_INSTALLED;
            }
            ReadVersion("MeFirmwareVersion", ref firmwareVersion);
            switch (PlatformState.Query("PlatformSku")) {
                case "Consumer": return BRAND_TYPE_CONSUMER;
                case "Corporate": return BRAND_TYPE_CORPORATE;
                default: return BRAND_TYPE_UNKNOWN_ERROR;
            }
        }

        public static bool IsPlatformVpro0() {
            return IsTrue("Vpro");
        }

        public static bool IsCapabilitySupported(CAPABILITY_TYPE capability) {
            return IsMeiInstalled() && ListContains("SupportedCapabilities", capability.ToString());
        }

        public static bool IsCapabilityEnabled(CAPABILITY_TYPE capability) {
            return IsCapabilitySupported(capability) && ListContains("EnabledCapabilities", capability.ToString());
        }

        public static bool GetAMTVersion(ref VersionStruct version) {
            return IsCapabilityEnabled(CAPABILITY_TYPE.AMT) && ReadVersion("AmtVersion", ref version);
        }

        public static bool GetJHIFirmwareVersion(ref VersionStruct version) {
            return IsMeiInstalled() && ReadVersion("JhiVersion", ref version);
        }

        public static string JHI64BitDLLFullPath() {
            return PlatformState.Query("Jhi64Dll");
        }

        public static DalServiceStatus GetDALServiceStatus() {
            if (!IsMeiInstalled()) {
                return DalServiceStatus.IntelMeiNotInstalled;
            }
            DalServiceStatus status;
            return Enum.TryParse(PlatformState.Query("DalService"), out status) ? status : DalServiceStatus.Error;
        }

        public static GraphicsVersionStatus GetGraphicsSoftwareVersion(ref VersionStruct version) {
            return ReadVersion("GraphicsVersion", ref version) ? GraphicsVersionStatus.Ok : GraphicsVersionStatus.GFX_ERROR_MISSING_REG_KEY;
        }

        public static bool GetVCRedistVersion(ref VersionStruct x86Version, ref VersionStruct x64Version) {
            bool x86 = ReadVersion("VCRedistX86Version", ref x86Version);
            bool x64 = ReadVersion("VCRedistX64Version", ref x64Version);
            return x86 && (x64 || !Environment.Is64BitOperatingSystem);
        }

        public static bool IsPtdEnabled() {
            return IsPtdCapabile(ref _ignoredExtendedError) == PTDStatus.PTD_SUCCESS;
        }

        private static ulong _ignoredExtendedError;

        public static string IPTWYS64BitDLLFullPath() {
            return PlatformState.Query("IptWys64Dll");
        }

        /// <summary>
        /// Whether the platform can show the protected PIN pad; extendedError gets the driver's code.
        /// </summary>
        public static PTDStatus IsPtdCapabile(ref ulong extendedError) {
            if (!IsMeiInstalled()) {
                return PTDStatus.PTD_MISSING_REG_KEY;
            }
            PTDStatus status;
            return Enum.TryParse(PlatformState.Query("PtdStatus"), out status) ? status : PTDStatus.PTD_MISSING_REG_KEY;
        }

        /// <summary>
        /// Whether the protected PIN pad is enabled and shows; extendedError gets the driver's code.
        /// </summary>
        public static PTDStatus IsPtdEnabledAndWorking(ref ulong extendedError) {
            PTDStatus status = IsPtdCapabile(ref extendedError);
            string code = PlatformState.Query("PtdExtendedError");
            if (status != PTDStatus.PTD_SUCCESS && !string.IsNullOrEmpty(code)) {
                extendedError = Convert.ToUInt64(code, 16);
            }
            return status;
        }

        /// <summary>
        /// The CPU brand string of an Intel CPU, else empty.
        /// </summary>
        public static string GetIntelCPUType() {
            string name = PlatformState.Query("CpuName");
            return name != null && name.Contains("Intel") ? name : string.Empty;
        }

        private static bool IsTrue(string name) {
            return string.Equals(PlatformState.Query(name), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static bool ListContains(string name, string item) {
            string list = PlatformState.Query(name) ?? string.Empty;
            return Array.Exists(list.Split(','), entry => entry.Trim() == item);
        }

        private static bool ReadVersion(string name, ref VersionStruct version) {
            Version value;
            if (!Version.TryParse(PlatformState.Query(name) ?? string.Empty, out value)) {
                return false;
            }
            version.Major = value.Major;
            version.Minor = value.Minor;
            version.Build = Math.Max(value.Build, 0);
            version.Revision = Math.Max(value.Revision, 0);
            return true;
        }
    }
}
