namespace FactorCheckLibrary.ResourceStrings {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ProtectedPINMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProtectedPINMessages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FactorCheckLibrary.ResourceStrings.ProtectedPINMessages", typeof(ProtectedPINMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The graphics driver does not support this system.
        /// </summary>
        internal static string GFX_BAD_SYSTEM {
            get {
                return ResourceManager.GetString("GFX_BAD_SYSTEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The graphics device was not found in the device manager.
        /// </summary>
        internal static string GFX_DEVICE_MANAGER_FAILURE {
            get {
                return ResourceManager.GetString("GFX_DEVICE_MANAGER_FAILURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The graphics driver registry key is missing.
        /// </summary>
        internal static string GFX_ERROR_MISSING_REG_KEY {
            get {
                return ResourceManager.GetString("GFX_ERROR_MISSING_REG_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The graphics driver file version could not be read.
        /// </summary>
        internal static string GFX_FILE_VERSION_PROBLEM {
            get {
                return ResourceManager.GetString("GFX_FILE_VERSION_PROBLEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading the graphics device from the device manager has failed.
        /// </summary>
        internal static string GFX_SETUPDI_FAILURE {
            get {
                return ResourceManager.GetString("GFX_SETUPDI_FAILURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The graphics driver state is unknown.
        /// </summary>
        internal static string GFX_UNKNOWN {
            get {
                return ResourceManager.GetString("GFX_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphics driver version: {0}.
        /// </summary>
        internal static string GraphicsDriverVersion_1 {
            get {
                return ResourceManager.GetString("GraphicsDriverVersion_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Cannot deinit with open instance.
        /// </summary>
        internal static string IHART_RET_E_CANNOT_DEINIT_WITH_OPEN_INSTANCE {
            get {
                return ResourceManager.GetString("IHART_RET_E_CANNOT_DEINIT_WITH_OPEN_INSTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Driver access denied.
        /// </summary>
        internal static string IHART_RET_E_DRIVER_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("IHART_RET_E_DRIVER_ACCESS_DENIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Driver deviceid not set.
        /// </summary>
        internal static string IHART_RET_E_DRIVER_DEVICEID_NOT_SET {
            get {
                return ResourceManager.GetString("IHART_RET_E_DRIVER_DEVICEID_NOT_SET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Driver not found.
        /// </summary>
        internal static string IHART_RET_E_DRIVER_NOT_FOUND {
            get {
                return ResourceManager.GetString("IHART_RET_E_DRIVER_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Instance already available.
        /// </summary>
        internal static string IHART_RET_E_INSTANCE_ALREADY_AVAILABLE {
            get {
                return ResourceManager.GetString("IHART_RET_E_INSTANCE_ALREADY_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Instance unavailable.
        /// </summary>
        internal static string IHART_RET_E_INSTANCE_UNAVAILABLE {
            get {
                return ResourceManager.GetString("IHART_RET_E_INSTANCE_UNAVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Internal error.
        /// </summary>
        internal static string IHART_RET_E_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("IHART_RET_E_INTERNAL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Not initialized.
        /// </summary>
        internal static string IHART_RET_E_NOT_INITIALIZED {
            get {
                return ResourceManager.GetString("IHART_RET_E_NOT_INITIALIZED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Already registered for events.
        /// </summary>
        internal static string IHA_RET_E_ALREADY_REGISTERED_FOR_EVENTS {
            get {
                return ResourceManager.GetString("IHA_RET_E_ALREADY_REGISTERED_FOR_EVENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet appid mismatch.
        /// </summary>
        internal static string IHA_RET_E_APPLET_APPID_MISMATCH {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_APPID_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet auth failed.
        /// </summary>
        internal static string IHA_RET_E_APPLET_AUTH_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_AUTH_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet fatal.
        /// </summary>
        internal static string IHA_RET_E_APPLET_FATAL {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_FATAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet file error.
        /// </summary>
        internal static string IHA_RET_E_APPLET_FILE_ERROR {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_FILE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet file error read.
        /// </summary>
        internal static string IHA_RET_E_APPLET_FILE_ERROR_READ {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_FILE_ERROR_READ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet install failed.
        /// </summary>
        internal static string IHA_RET_E_APPLET_INSTALL_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_INSTALL_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet internal error.
        /// </summary>
        internal static string IHA_RET_E_APPLET_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_INTERNAL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet invalid file ext.
        /// </summary>
        internal static string IHA_RET_E_APPLET_INVALID_FILE_EXT {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_INVALID_FILE_EXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet invalid format.
        /// </summary>
        internal static string IHA_RET_E_APPLET_INVALID_FORMAT {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_INVALID_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet missing src.
        /// </summary>
        internal static string IHA_RET_E_APPLET_MISSING_SRC {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_MISSING_SRC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet not installed.
        /// </summary>
        internal static string IHA_RET_E_APPLET_NOT_INSTALLED {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_NOT_INSTALLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet session unavailable.
        /// </summary>
        internal static string IHA_RET_E_APPLET_SESSION_UNAVAILABLE {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_SESSION_UNAVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Applet uninstall failed.
        /// </summary>
        internal static string IHA_RET_E_APPLET_UNINSTALL_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_APPLET_UNINSTALL_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Bad handle.
        /// </summary>
        internal static string IHA_RET_E_BAD_HANDLE {
            get {
                return ResourceManager.GetString("IHA_RET_E_BAD_HANDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Closed.
        /// </summary>
        internal static string IHA_RET_E_CLOSED {
            get {
                return ResourceManager.GetString("IHA_RET_E_CLOSED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Closing instanceid.
        /// </summary>
        internal static string IHA_RET_E_CLOSING_INSTANCEID {
            get {
                return ResourceManager.GetString("IHA_RET_E_CLOSING_INSTANCEID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Comms error.
        /// </summary>
        internal static string IHA_RET_E_COMMS_ERROR {
            get {
                return ResourceManager.GetString("IHA_RET_E_COMMS_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Crypto.
        /// </summary>
        internal static string IHA_RET_E_CRYPTO {
            get {
                return ResourceManager.GetString("IHA_RET_E_CRYPTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Events not supported.
        /// </summary>
        internal static string IHA_RET_E_EVENTS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("IHA_RET_E_EVENTS_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Fw update call failed.
        /// </summary>
        internal static string IHA_RET_E_FW_UPDATE_CALL_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_FW_UPDATE_CALL_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Fw update dll not ready.
        /// </summary>
        internal static string IHA_RET_E_FW_UPDATE_DLL_NOT_READY {
            get {
                return ResourceManager.GetString("IHA_RET_E_FW_UPDATE_DLL_NOT_READY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Fw update failed.
        /// </summary>
        internal static string IHA_RET_E_FW_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_FW_UPDATE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Fw update in progress.
        /// </summary>
        internal static string IHA_RET_E_FW_UPDATE_IN_PROGRESS {
            get {
                return ResourceManager.GetString("IHA_RET_E_FW_UPDATE_IN_PROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Fw update none available.
        /// </summary>
        internal static string IHA_RET_E_FW_UPDATE_NONE_AVAILABLE {
            get {
                return ResourceManager.GetString("IHA_RET_E_FW_UPDATE_NONE_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Fw update service busy.
        /// </summary>
        internal static string IHA_RET_E_FW_UPDATE_SERVICE_BUSY {
            get {
                return ResourceManager.GetString("IHA_RET_E_FW_UPDATE_SERVICE_BUSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Iha proto error.
        /// </summary>
        internal static string IHA_RET_E_IHA_PROTO_ERROR {
            get {
                return ResourceManager.GetString("IHA_RET_E_IHA_PROTO_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Internal error.
        /// </summary>
        internal static string IHA_RET_E_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("IHA_RET_E_INTERNAL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid appid.
        /// </summary>
        internal static string IHA_RET_E_INVALID_APPID {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_APPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid handle.
        /// </summary>
        internal static string IHA_RET_E_INVALID_HANDLE {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_HANDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid input.
        /// </summary>
        internal static string IHA_RET_E_INVALID_INPUT {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid instanceid.
        /// </summary>
        internal static string IHA_RET_E_INVALID_INSTANCEID {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_INSTANCEID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid length.
        /// </summary>
        internal static string IHA_RET_E_INVALID_LENGTH {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid message.
        /// </summary>
        internal static string IHA_RET_E_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid process.
        /// </summary>
        internal static string IHA_RET_E_INVALID_PROCESS {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_PROCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid request.
        /// </summary>
        internal static string IHA_RET_E_INVALID_REQUEST {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_REQUEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid token.
        /// </summary>
        internal static string IHA_RET_E_INVALID_TOKEN {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_TOKEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Invalid type.
        /// </summary>
        internal static string IHA_RET_E_INVALID_TYPE {
            get {
                return ResourceManager.GetString("IHA_RET_E_INVALID_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Library not initialized.
        /// </summary>
        internal static string IHA_RET_E_LIBRARY_NOT_INITIALIZED {
            get {
                return ResourceManager.GetString("IHA_RET_E_LIBRARY_NOT_INITIALIZED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Log init failed.
        /// </summary>
        internal static string IHA_RET_E_LOG_INIT_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_LOG_INIT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Max applets installed.
        /// </summary>
        internal static string IHA_RET_E_MAX_APPLETS_INSTALLED {
            get {
                return ResourceManager.GetString("IHA_RET_E_MAX_APPLETS_INSTALLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Memory.
        /// </summary>
        internal static string IHA_RET_E_MEMORY {
            get {
                return ResourceManager.GetString("IHA_RET_E_MEMORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Msg verification failed.
        /// </summary>
        internal static string IHA_RET_E_MSG_VERIFICATION_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_MSG_VERIFICATION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Not implemented.
        /// </summary>
        internal static string IHA_RET_E_NOT_IMPLEMENTED {
            get {
                return ResourceManager.GetString("IHA_RET_E_NOT_IMPLEMENTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Not registered for events.
        /// </summary>
        internal static string IHA_RET_E_NOT_REGISTERED_FOR_EVENTS {
            get {
                return ResourceManager.GetString("IHA_RET_E_NOT_REGISTERED_FOR_EVENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Otps failed.
        /// </summary>
        internal static string IHA_RET_E_OTPS_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_OTPS_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Otps not ready.
        /// </summary>
        internal static string IHA_RET_E_OTPS_NOT_READY {
            get {
                return ResourceManager.GetString("IHA_RET_E_OTPS_NOT_READY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Output buffer length insuff.
        /// </summary>
        internal static string IHA_RET_E_OUTPUT_BUFFER_LENGTH_INSUFF {
            get {
                return ResourceManager.GetString("IHA_RET_E_OUTPUT_BUFFER_LENGTH_INSUFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Pin mismatch.
        /// </summary>
        internal static string IHA_RET_E_PIN_MISMATCH {
            get {
                return ResourceManager.GetString("IHA_RET_E_PIN_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Pin policy consecutive.
        /// </summary>
        internal static string IHA_RET_E_PIN_POLICY_CONSECUTIVE {
            get {
                return ResourceManager.GetString("IHA_RET_E_PIN_POLICY_CONSECUTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Pin policy distinct.
        /// </summary>
        internal static string IHA_RET_E_PIN_POLICY_DISTINCT {
            get {
                return ResourceManager.GetString("IHA_RET_E_PIN_POLICY_DISTINCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Pin policy length.
        /// </summary>
        internal static string IHA_RET_E_PIN_POLICY_LENGTH {
            get {
                return ResourceManager.GetString("IHA_RET_E_PIN_POLICY_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Pin required.
        /// </summary>
        internal static string IHA_RET_E_PIN_REQUIRED {
            get {
                return ResourceManager.GetString("IHA_RET_E_PIN_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Prov failed.
        /// </summary>
        internal static string IHA_RET_E_PROV_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_PROV_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Prov incomplete.
        /// </summary>
        internal static string IHA_RET_E_PROV_INCOMPLETE {
            get {
                return ResourceManager.GetString("IHA_RET_E_PROV_INCOMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: System busy.
        /// </summary>
        internal static string IHA_RET_E_SYSTEM_BUSY {
            get {
                return ResourceManager.GetString("IHA_RET_E_SYSTEM_BUSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Thread creation.
        /// </summary>
        internal static string IHA_RET_E_THREAD_CREATION {
            get {
                return ResourceManager.GetString("IHA_RET_E_THREAD_CREATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Unexpected call.
        /// </summary>
        internal static string IHA_RET_E_UNEXPECTED_CALL {
            get {
                return ResourceManager.GetString("IHA_RET_E_UNEXPECTED_CALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: User auth failed.
        /// </summary>
        internal static string IHA_RET_E_USER_AUTH_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_USER_AUTH_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Validation failed.
        /// </summary>
        internal static string IHA_RET_E_VALIDATION_FAILED {
            get {
                return ResourceManager.GetString("IHA_RET_E_VALIDATION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Vendor data enc.
        /// </summary>
        internal static string IHA_RET_E_VENDOR_DATA_ENC {
            get {
                return ResourceManager.GetString("IHA_RET_E_VENDOR_DATA_ENC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Vendor data signed.
        /// </summary>
        internal static string IHA_RET_E_VENDOR_DATA_SIGNED {
            get {
                return ResourceManager.GetString("IHA_RET_E_VENDOR_DATA_SIGNED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Version unsupported.
        /// </summary>
        internal static string IHA_RET_E_VERSION_UNSUPPORTED {
            get {
                return ResourceManager.GetString("IHA_RET_E_VERSION_UNSUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IHA: Wys window open.
        /// </summary>
        internal static string IHA_RET_E_WYS_WINDOW_OPEN {
            get {
                return ResourceManager.GetString("IHA_RET_E_WYS_WINDOW_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intel ME software version: {0}.
        /// </summary>
        internal static string MESoftwareVersion_1 {
            get {
                return ResourceManager.GetString("MESoftwareVersion_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum required graphics driver version: {0}.
        /// </summary>
        internal static string MinimumGraphics_1 {
            get {
                return ResourceManager.GetString("MinimumGraphics_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum required Intel ME software version: {0}.
        /// </summary>
        internal static string MinimumMESoftware_1 {
            get {
                return ResourceManager.GetString("MinimumMESoftware_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intel ME software components are missing.
        /// </summary>
        internal static string MissingMESWComponents {
            get {
                return ResourceManager.GetString("MissingMESWComponents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}, code 0x{2}).
        /// </summary>
        internal static string PTDExtendErrorMessage {
            get {
                return ResourceManager.GetString("PTDExtendErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display failed to close its session.
        /// </summary>
        internal static string PTDFailCloseSession {
            get {
                return ResourceManager.GetString("PTDFailCloseSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display failed to create its image.
        /// </summary>
        internal static string PTDFailCreateImge {
            get {
                return ResourceManager.GetString("PTDFailCreateImge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display failed to establish a session.
        /// </summary>
        internal static string PTDFailEstablishSession {
            get {
                return ResourceManager.GetString("PTDFailEstablishSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display failed to install its applet.
        /// </summary>
        internal static string PTDFailInstallApplet {
            get {
                return ResourceManager.GetString("PTDFailInstallApplet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display check was given an invalid input.
        /// </summary>
        internal static string PTDFailInvalidInput {
            get {
                return ResourceManager.GetString("PTDFailInvalidInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display failed to load the IHA library.
        /// </summary>
        internal static string PTDFailLoadIHA {
            get {
                return ResourceManager.GetString("PTDFailLoadIHA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display failed to load the IPT WYS library.
        /// </summary>
        internal static string PTDFailLoadIPTWys {
            get {
                return ResourceManager.GetString("PTDFailLoadIPTWys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display check timed out.
        /// </summary>
        internal static string PTDFailLoadTimeout {
            get {
                return ResourceManager.GetString("PTDFailLoadTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The IHA library of the protected PIN display is missing.
        /// </summary>
        internal static string PTDMissingIHA {
            get {
                return ResourceManager.GetString("PTDMissingIHA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The IPT WYS library of the protected PIN display is missing.
        /// </summary>
        internal static string PTDMissingIPTWys {
            get {
                return ResourceManager.GetString("PTDMissingIPTWys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display is not enabled (registry key missing).
        /// </summary>
        internal static string PTDMissingRegKey {
            get {
                return ResourceManager.GetString("PTDMissingRegKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display failed with an unknown error.
        /// </summary>
        internal static string PTDUnknownError {
            get {
                return ResourceManager.GetString("PTDUnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protected PIN display is enabled.
        /// </summary>
        internal static string ProtectedPINEnabled {
            get {
                return ResourceManager.GetString("ProtectedPINEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Already deinitialized.
        /// </summary>
        internal static string WYS_E_ALREADY_DEINITIALIZED {
            get {
                return ResourceManager.GetString("WYS_E_ALREADY_DEINITIALIZED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Already initialized.
        /// </summary>
        internal static string WYS_E_ALREADY_INITIALIZED {
            get {
                return ResourceManager.GetString("WYS_E_ALREADY_INITIALIZED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Api unsupported.
        /// </summary>
        internal static string WYS_E_API_UNSUPPORTED {
            get {
                return ResourceManager.GetString("WYS_E_API_UNSUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: App api not implemented.
        /// </summary>
        internal static string WYS_E_APP_API_NOT_IMPLEMENTED {
            get {
                return ResourceManager.GetString("WYS_E_APP_API_NOT_IMPLEMENTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: App session aborted.
        /// </summary>
        internal static string WYS_E_APP_SESSION_ABORTED {
            get {
                return ResourceManager.GetString("WYS_E_APP_SESSION_ABORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: App session not alive.
        /// </summary>
        internal static string WYS_E_APP_SESSION_NOT_ALIVE {
            get {
                return ResourceManager.GetString("WYS_E_APP_SESSION_NOT_ALIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Cannot display image.
        /// </summary>
        internal static string WYS_E_CANNOT_DISPLAY_IMAGE {
            get {
                return ResourceManager.GetString("WYS_E_CANNOT_DISPLAY_IMAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Captcha input length max.
        /// </summary>
        internal static string WYS_E_CAPTCHA_INPUT_LENGTH_MAX {
            get {
                return ResourceManager.GetString("WYS_E_CAPTCHA_INPUT_LENGTH_MAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Click input count max.
        /// </summary>
        internal static string WYS_E_CLICK_INPUT_COUNT_MAX {
            get {
                return ResourceManager.GetString("WYS_E_CLICK_INPUT_COUNT_MAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Created non shared session.
        /// </summary>
        internal static string WYS_E_CREATED_NON_SHARED_SESSION {
            get {
                return ResourceManager.GetString("WYS_E_CREATED_NON_SHARED_SESSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Element ids mismatch.
        /// </summary>
        internal static string WYS_E_ELEMENT_IDS_MISMATCH {
            get {
                return ResourceManager.GetString("WYS_E_ELEMENT_IDS_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Expected tlvs.
        /// </summary>
        internal static string WYS_E_EXPECTED_TLVS {
            get {
                return ResourceManager.GetString("WYS_E_EXPECTED_TLVS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Failure.
        /// </summary>
        internal static string WYS_E_FAILURE {
            get {
                return ResourceManager.GetString("WYS_E_FAILURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Frame tlv not found.
        /// </summary>
        internal static string WYS_E_FRAME_TLV_NOT_FOUND {
            get {
                return ResourceManager.GetString("WYS_E_FRAME_TLV_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Image id in use.
        /// </summary>
        internal static string WYS_E_IMAGE_ID_IN_USE {
            get {
                return ResourceManager.GetString("WYS_E_IMAGE_ID_IN_USE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Image spanning displays.
        /// </summary>
        internal static string WYS_E_IMAGE_SPANNING_DISPLAYS {
            get {
                return ResourceManager.GetString("WYS_E_IMAGE_SPANNING_DISPLAYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Image window bounds.
        /// </summary>
        internal static string WYS_E_IMAGE_WINDOW_BOUNDS {
            get {
                return ResourceManager.GetString("WYS_E_IMAGE_WINDOW_BOUNDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Init failed.
        /// </summary>
        internal static string WYS_E_INIT_FAILED {
            get {
                return ResourceManager.GetString("WYS_E_INIT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Insufficient buffer size.
        /// </summary>
        internal static string WYS_E_INSUFFICIENT_BUFFER_SIZE {
            get {
                return ResourceManager.GetString("WYS_E_INSUFFICIENT_BUFFER_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Internal service error.
        /// </summary>
        internal static string WYS_E_INTERNAL_SERVICE_ERROR {
            get {
                return ResourceManager.GetString("WYS_E_INTERNAL_SERVICE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Internal svc api unavailable.
        /// </summary>
        internal static string WYS_E_INTERNAL_SVC_API_UNAVAILABLE {
            get {
                return ResourceManager.GetString("WYS_E_INTERNAL_SVC_API_UNAVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid app input.
        /// </summary>
        internal static string WYS_E_INVALID_APP_INPUT {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_APP_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid app instance id.
        /// </summary>
        internal static string WYS_E_INVALID_APP_INSTANCE_ID {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_APP_INSTANCE_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid app name.
        /// </summary>
        internal static string WYS_E_INVALID_APP_NAME {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_APP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid image.
        /// </summary>
        internal static string WYS_E_INVALID_IMAGE {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_IMAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid image id.
        /// </summary>
        internal static string WYS_E_INVALID_IMAGE_ID {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_IMAGE_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid input.
        /// </summary>
        internal static string WYS_E_INVALID_INPUT {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid mouse input.
        /// </summary>
        internal static string WYS_E_INVALID_MOUSE_INPUT {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_MOUSE_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid msgunit header.
        /// </summary>
        internal static string WYS_E_INVALID_MSGUNIT_HEADER {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_MSGUNIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid params.
        /// </summary>
        internal static string WYS_E_INVALID_PARAMS {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_PARAMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid session.
        /// </summary>
        internal static string WYS_E_INVALID_SESSION {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_SESSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid session handle.
        /// </summary>
        internal static string WYS_E_INVALID_SESSION_HANDLE {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_SESSION_HANDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown protected display status.
        /// </summary>
        internal static string WYS_E_INVALID_STATUS {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid tlv length.
        /// </summary>
        internal static string WYS_E_INVALID_TLV_LENGTH {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_TLV_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid tlv type.
        /// </summary>
        internal static string WYS_E_INVALID_TLV_TYPE {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_TLV_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid window handle.
        /// </summary>
        internal static string WYS_E_INVALID_WINDOW_HANDLE {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_WINDOW_HANDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Invalid wysstdimage type.
        /// </summary>
        internal static string WYS_E_INVALID_WYSSTDIMAGE_TYPE {
            get {
                return ResourceManager.GetString("WYS_E_INVALID_WYSSTDIMAGE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Logo image size max.
        /// </summary>
        internal static string WYS_E_LOGO_IMAGE_SIZE_MAX {
            get {
                return ResourceManager.GetString("WYS_E_LOGO_IMAGE_SIZE_MAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Max app sessions reached.
        /// </summary>
        internal static string WYS_E_MAX_APP_SESSIONS_REACHED {
            get {
                return ResourceManager.GetString("WYS_E_MAX_APP_SESSIONS_REACHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Max wys sessions reached.
        /// </summary>
        internal static string WYS_E_MAX_WYS_SESSIONS_REACHED {
            get {
                return ResourceManager.GetString("WYS_E_MAX_WYS_SESSIONS_REACHED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Memory.
        /// </summary>
        internal static string WYS_E_MEMORY {
            get {
                return ResourceManager.GetString("WYS_E_MEMORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: No display connected to igfx.
        /// </summary>
        internal static string WYS_E_NO_DISPLAY_CONNECTED_TO_IGFX {
            get {
                return ResourceManager.GetString("WYS_E_NO_DISPLAY_CONNECTED_TO_IGFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: No events registered.
        /// </summary>
        internal static string WYS_E_NO_EVENTS_REGISTERED {
            get {
                return ResourceManager.GetString("WYS_E_NO_EVENTS_REGISTERED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Register event fail.
        /// </summary>
        internal static string WYS_E_REGISTER_EVENT_FAIL {
            get {
                return ResourceManager.GetString("WYS_E_REGISTER_EVENT_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Registry read error.
        /// </summary>
        internal static string WYS_E_REGISTRY_READ_ERROR {
            get {
                return ResourceManager.GetString("WYS_E_REGISTRY_READ_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Session status query failed.
        /// </summary>
        internal static string WYS_E_SESSION_STATUS_QUERY_FAILED {
            get {
                return ResourceManager.GetString("WYS_E_SESSION_STATUS_QUERY_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Shared session not supported.
        /// </summary>
        internal static string WYS_E_SHARED_SESSION_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("WYS_E_SHARED_SESSION_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Unavailable.
        /// </summary>
        internal static string WYS_E_UNAVAILABLE {
            get {
                return ResourceManager.GetString("WYS_E_UNAVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Unregister callback first.
        /// </summary>
        internal static string WYS_E_UNREGISTER_CALLBACK_FIRST {
            get {
                return ResourceManager.GetString("WYS_E_UNREGISTER_CALLBACK_FIRST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Valid mouse input.
        /// </summary>
        internal static string WYS_E_VALID_MOUSE_INPUT {
            get {
                return ResourceManager.GetString("WYS_E_VALID_MOUSE_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Valid unique mouse input.
        /// </summary>
        internal static string WYS_E_VALID_UNIQUE_MOUSE_INPUT {
            get {
                return ResourceManager.GetString("WYS_E_VALID_UNIQUE_MOUSE_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Winapi failure.
        /// </summary>
        internal static string WYS_E_WINAPI_FAILURE {
            get {
                return ResourceManager.GetString("WYS_E_WINAPI_FAILURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Window handle owner.
        /// </summary>
        internal static string WYS_E_WINDOW_HANDLE_OWNER {
            get {
                return ResourceManager.GetString("WYS_E_WINDOW_HANDLE_OWNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Window not in igfx display.
        /// </summary>
        internal static string WYS_E_WINDOW_NOT_IN_IGFX_DISPLAY {
            get {
                return ResourceManager.GetString("WYS_E_WINDOW_NOT_IN_IGFX_DISPLAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYS: Wys s success.
        /// </summary>
        internal static string WYS_S_SUCCESS {
            get {
                return ResourceManager.GetString("WYS_S_SUCCESS", resourceCulture);
            }
        }
    }
}
