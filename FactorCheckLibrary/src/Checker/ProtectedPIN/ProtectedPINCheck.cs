/*
 * Decides whether the protected PIN factor can be used on this machine and writes the verdict into
 * the factor it is given. CheckFactor runs the base check, then compares the graphics driver and
 * ME software versions from the scanner with minimums read from the ProtectedPIN configuration.
 * Only if neither comparison marked the factor NotSupported does it read the display test result.
 * The helpers share no fields: they add info lines and reasons to the factor, set its status, and
 * reach the scanner through ProtectedPINScanner. GetPTDStatus turns a failed display test and its
 * extended code into one reason, using GetIHAStatus or GetWYSStatus.
 */
using System;
using System.Management;
using Microsoft.Win32;
using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using static AuthenticateCheck.Common.PlatformDetectionWrapper;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.Configuration.ProtectedPIN;
using FactorCheckLibrary.ResourceStrings;
using FactorCheckLibrary.Scanner;

namespace FactorCheckLibrary.Checker.ProtectedPIN
{
    /// <summary>
    /// Builds on FactorCheckerBase, which supplies Scanner and the base CheckFactor; every helper
    /// here assumes that Scanner is a ProtectedPINScannable.
    /// </summary>
    public class ProtectedPINCheck : FactorCheckerBase
    {

        /// <summary>
        /// Throws when the base class's Scanner is of another type, so every caller below can rely
        /// on protected PIN scanner members.
        /// </summary>
        private ProtectedPINScannable ProtectedPINScanner
        {
            get
            {
                if (!(this.Scanner is ProtectedPINScannable))
                {
                    throw new AuthenticateCheckException("Wrong Scannable Type: " + this.Scanner.GetType().Name);
                }
                // The type test runs again on every access, so each scanner call in this class
                // repeats it; the cast after a passing test cannot yield null.
                return this.Scanner as ProtectedPINScannable;
            }
        }
      
        /// <summary>
        /// Records the found driver version, and on anything but GOOD sets the factor to
        /// NotSupported and adds readable reasons. The status is returned so CheckFactor can decide
        /// on ReadyForUse.
        /// </summary>
        private GraphicsVersionStatus CheckGraphicsSoftware(Version graphicsSoftwareVersion, ref FactorCheckLibrary.Configuration.Factor factor)
        {
            // This 0.0 value never reaches the test below, because the out argument of
            // IsGoodGraphicsSoftware must be assigned before that call returns.
            Version actualVersion = new Version();
            // The scanner does the comparison against the configured minimum and reports the
            // version it found through the out argument, so the status and the version come from
            // one call.
            GraphicsVersionStatus status = ProtectedPINScanner.IsGoodGraphicsSoftware(graphicsSoftwareVersion, out actualVersion);

            // The driver version is recorded only when both major and minor are above zero; a
            // version such as 10.0 is passed over as though nothing had been found.
            if (actualVersion.Major > 0 && actualVersion.Minor > 0)
            {
                // The info line is added before the status is examined, so a found version is
                // reported whether the check then passes or fails.
                string info = String.Format(ProtectedPINMessages.GraphicsDriverVersion_1, actualVersion.ToString());
                factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, info));
            }

            if (status == GraphicsVersionStatus.GRAPHICS_VERSION_GOOD)
            {
                // A GOOD result returns without touching factor.status, so the status stays
                // whatever it was before this helper ran.
                return status;
            }

            // Any result other than GOOD marks the factor NotSupported, including statuses with no
            // case in the switch below.
            factor.status = FactorCheckLibrary.Configuration.Factor.FactorStatus.NotSupported;

            if (status == GraphicsVersionStatus.GRAPHICS_VERSION_BAD)
            {
                // A plain version mismatch adds a single reason, the required minimum, and no
                // separate cause message.
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, String.Format(ProtectedPINMessages.MinimumGraphics_1, graphicsSoftwareVersion.ToString())));
            }
            else
            {
                // Statuses without a case keep the GFX_UNKNOWN reason; each non-version failure
                // adds two reasons, the cause and the required minimum.
                String reason = ProtectedPINMessages.GFX_UNKNOWN;
                // Several statuses share one message: both the missing version file and the
                // missing DDI report GFX_BAD_SYSTEM, and both version-file problems report
                // GFX_FILE_VERSION_PROBLEM.
                switch (status)
                {
                    case GraphicsVersionStatus.GRAPHICS_MISSING_REG_KEY:
                        reason = ProtectedPINMessages.GFX_ERROR_MISSING_REG_KEY;
                        break;
                    case GraphicsVersionStatus.GRAPHICS_SETUPDI_FAILURE:
                        reason = ProtectedPINMessages.GFX_SETUPDI_FAILURE;
                        break;
                    case GraphicsVersionStatus.GRAPHICS_DEVICE_NOT_FOUND:
                        reason = ProtectedPINMessages.GFX_DEVICE_MANAGER_FAILURE;
                        break;
                    case GraphicsVersionStatus.GRAPHICS_VERSION_FILE_MISSING:
                    case GraphicsVersionStatus.GRAPHICS_DDI_MISSING:
                        reason = ProtectedPINMessages.GFX_BAD_SYSTEM;
                        break;
                    case GraphicsVersionStatus.GRAPHICS_VERSION_FILE_UNREADABLE:
                    case GraphicsVersionStatus.GRAPHICS_INVALID_FILE_VERSION:
                        reason = ProtectedPINMessages.GFX_FILE_VERSION_PROBLEM;
                        break;
                }
                // The cause is added before the minimum, so readers of the reason list see why the
                // check failed ahead of what is required.
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, reason));
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, String.Format(ProtectedPINMessages.MinimumGraphics_1, graphicsSoftwareVersion.ToString())));
            }

            // Any non-GOOD value returned here comes with NotSupported already set, which is what
            // makes CheckFactor take its early return.
            return status;
        }

        /// <summary>
        /// Returns true when the installed ME software meets the minimum, or when no version is
        /// found but JHI is running. On failure it sets the factor to NotSupported and adds a
        /// reason.
        /// </summary>
        private bool CheckMESoftware(Version minMESoftware, ref FactorCheckLibrary.Configuration.Factor factor)
        {
            // The scanner supplies the installed version; a result such as 0.0 sends control to
            // the JHI branch below.
            Version installedMEVersion = ProtectedPINScanner.GetMESoftwareVersion();

            // A major version of zero is taken to mean no version was found, and then the JHI
            // service check decides.
            if (installedMEVersion.Major > 0)
            {
                String info = String.Format(ProtectedPINMessages.MESoftwareVersion_1, installedMEVersion.ToString());
                // As with the graphics driver, the version is recorded before the comparison, so
                // it appears on both pass and failure.
                factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, info));
                // Version comparison goes component by component, so 11.0 against a minimum of
                // 11.8 fails. A minimum with more components than the installed version ranks
                // higher: 11.8.1 is above 11.8.
                if (minMESoftware > installedMEVersion)
                {
                    // The reason quotes the configured minimum rather than the installed version;
                    // the installed version is already in the info line above.
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, String.Format(ProtectedPINMessages.MinimumMESoftware_1, minMESoftware.ToString())));
                    factor.status = FactorCheckLibrary.Configuration.Factor.FactorStatus.NotSupported;
                    return false;
                }
                // The comparison is strict, so an installed version equal to the minimum passes:
                // 11.8 against a minimum of 11.8 returns true.
                return true;
            }
            else if (ProtectedPINScanner.IsJHIRunning())
            {
                // This path succeeds with no info line and no reason, so the output carries no ME
                // version when only the JHI service is seen.
                return true;
            }

            // Reached only when no version was found and JHI is not running; the factor is marked
            // NotSupported here rather than left to the caller.
            factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, ProtectedPINMessages.MissingMESWComponents));
            factor.status = FactorCheckLibrary.Configuration.Factor.FactorStatus.NotSupported;

            return false;
        } 

        /// <summary>
        /// Returns false only when the base check fails. Otherwise it returns true and leaves the
        /// result in factor.status and its reasons.
        /// </summary>
        public override bool CheckFactor(FactorCheckLibrary.Configuration.Factor factor)
        {   
            // When the base check fails, control returns before the configuration type is checked,
            // so a wrong factor type raises no exception on that path.
            if (!base.CheckFactor(factor))
            {
                return false;
            } 
            
            // The configuration must be the protected PIN factor, since the minimum versions are
            // read from it.
            if (!(factor is FactorCheckLibrary.Configuration.ProtectedPIN.ProtectedPIN))
            {
                // A wrong configuration type ends the check with an exception instead of a false
                // result, so the caller sees it as an error and not as an unsupported factor.
                throw new AuthenticateCheckException(ErrorStrings.ProtectedPINInvalidFactorTypeMessage);
            }

            // Both version checks below run regardless of each other's outcome, so a machine that
            // fails both collects reasons from each before the early return.
            FactorCheckLibrary.Configuration.ProtectedPIN.ProtectedPIN ppinFactor = factor as FactorCheckLibrary.Configuration.ProtectedPIN.ProtectedPIN;

            // Check Graphics software version
            GraphicsVersionStatus gfxCheckStatus = CheckGraphicsSoftware(ppinFactor.GraphicsSoftwareVersion, ref factor);

            // Check ME software version
            bool meCheckStatus = CheckMESoftware(ppinFactor.MESoftwareVersion, ref factor);

            // Either version check may have marked the factor NotSupported with its reasons
            // already added. Returning true here skips the protected display test and reports that
            // the check ran, not that the factor is usable.
            if( factor.status == Configuration.Factor.FactorStatus.NotSupported)
            {
                // Because of this return the display test is never started on a machine whose
                // versions were rejected, and the only reasons are the version ones.
                return true;
            }

            // Check PTD operation
            PTDStatus ptdStatus = ProtectedPINScanner.IsPtdEnabledAndWorking;

            // ReadyForUse needs all three checks to pass. When the display test succeeds but a
            // version check did not, the status is left as the version checks set it.
            if (gfxCheckStatus == GraphicsVersionStatus.GRAPHICS_VERSION_GOOD && ptdStatus == PTDStatus.PTD_SUCCESS && meCheckStatus)
            {
                // By this point both version helpers have passed, since every failing path in them
                // sets NotSupported and the code returns above; in practice ptdStatus alone
                // decides between this branch and the next.
                factor.status = Configuration.Factor.FactorStatus.ReadyForUse;                
            }
            else if (ptdStatus != PTDStatus.PTD_SUCCESS)
            {
                // ExtendedStatus is read after IsPtdEnabledAndWorking, so the display test must
                // run first for the code to match this status.
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, GetPTDStatus(ptdStatus, ProtectedPINScanner.ExtendedStatus)));
                // The display failure adds exactly one reason, built from the status and the
                // scanner's extended code.
                factor.status = Configuration.Factor.FactorStatus.NotSupported;
            }
            // Every path that gets past the base check and the type check ends with true; success
            // and failure are told apart only by factor.status.
            return true;
        }

        /// <summary>
        /// Turns an extended code into IHA component text by casting it to IHARESULT; GetPTDStatus
        /// calls it only for the two IHA load statuses.
        /// </summary>
        private string GetIHAStatus(ulong extendedError)
        {
            // Any value without a case here is reported with the generic internal-error text.
            switch ((IHARESULT)extendedError)
            {
                // Each case returns the resource string of the same name, so an IHARESULT member
                // without a case here gets the fallback text below.
                case IHARESULT.IHA_RET_E_OUTPUT_BUFFER_LENGTH_INSUFF: return ProtectedPINMessages.IHA_RET_E_OUTPUT_BUFFER_LENGTH_INSUFF;
                case IHARESULT.IHA_RET_E_MEMORY: return ProtectedPINMessages.IHA_RET_E_MEMORY;
                case IHARESULT.IHA_RET_E_INVALID_INPUT: return ProtectedPINMessages.IHA_RET_E_INVALID_INPUT;
                case IHARESULT.IHA_RET_E_NOT_IMPLEMENTED: return ProtectedPINMessages.IHA_RET_E_NOT_IMPLEMENTED;
                case IHARESULT.IHA_RET_E_COMMS_ERROR: return ProtectedPINMessages.IHA_RET_E_COMMS_ERROR;
                case IHARESULT.IHA_RET_E_INVALID_REQUEST: return ProtectedPINMessages.IHA_RET_E_INVALID_REQUEST;
                case IHARESULT.IHA_RET_E_LIBRARY_NOT_INITIALIZED: return ProtectedPINMessages.IHA_RET_E_LIBRARY_NOT_INITIALIZED;
                case IHARESULT.IHA_RET_E_FW_UPDATE_FAILED: return ProtectedPINMessages.IHA_RET_E_FW_UPDATE_FAILED;
                case IHARESULT.IHA_RET_E_FW_UPDATE_IN_PROGRESS: return ProtectedPINMessages.IHA_RET_E_FW_UPDATE_IN_PROGRESS;
                case IHARESULT.IHA_RET_E_FW_UPDATE_CALL_FAILED: return ProtectedPINMessages.IHA_RET_E_FW_UPDATE_CALL_FAILED;
                case IHARESULT.IHA_RET_E_FW_UPDATE_NONE_AVAILABLE: return ProtectedPINMessages.IHA_RET_E_FW_UPDATE_NONE_AVAILABLE;
                case IHARESULT.IHA_RET_E_FW_UPDATE_SERVICE_BUSY: return ProtectedPINMessages.IHA_RET_E_FW_UPDATE_SERVICE_BUSY;
                case IHARESULT.IHA_RET_E_FW_UPDATE_DLL_NOT_READY: return ProtectedPINMessages.IHA_RET_E_FW_UPDATE_DLL_NOT_READY;
                case IHARESULT.IHA_RET_E_NOT_REGISTERED_FOR_EVENTS: return ProtectedPINMessages.IHA_RET_E_NOT_REGISTERED_FOR_EVENTS;
                case IHARESULT.IHA_RET_E_ALREADY_REGISTERED_FOR_EVENTS: return ProtectedPINMessages.IHA_RET_E_ALREADY_REGISTERED_FOR_EVENTS;
                case IHARESULT.IHA_RET_E_EVENTS_NOT_SUPPORTED: return ProtectedPINMessages.IHA_RET_E_EVENTS_NOT_SUPPORTED;
                case IHARESULT.IHA_RET_E_CLOSED: return ProtectedPINMessages.IHA_RET_E_CLOSED;
                case IHARESULT.IHA_RET_E_BAD_HANDLE: return ProtectedPINMessages.IHA_RET_E_BAD_HANDLE;
                case IHARESULT.IHA_RET_E_WYS_WINDOW_OPEN: return ProtectedPINMessages.IHA_RET_E_WYS_WINDOW_OPEN;
                case IHARESULT.IHA_RET_E_LOG_INIT_FAILED: return ProtectedPINMessages.IHA_RET_E_LOG_INIT_FAILED;
                case IHARESULT.IHA_RET_E_THREAD_CREATION: return ProtectedPINMessages.IHA_RET_E_THREAD_CREATION;
                case IHARESULT.IHA_RET_E_APPLET_FATAL: return ProtectedPINMessages.IHA_RET_E_APPLET_FATAL;
                case IHARESULT.IHA_RET_E_APPLET_MISSING_SRC: return ProtectedPINMessages.IHA_RET_E_APPLET_MISSING_SRC;
                case IHARESULT.IHA_RET_E_APPLET_AUTH_FAILED: return ProtectedPINMessages.IHA_RET_E_APPLET_AUTH_FAILED;
                case IHARESULT.IHA_RET_E_APPLET_FILE_ERROR: return ProtectedPINMessages.IHA_RET_E_APPLET_FILE_ERROR;
                case IHARESULT.IHA_RET_E_APPLET_NOT_INSTALLED: return ProtectedPINMessages.IHA_RET_E_APPLET_NOT_INSTALLED;
                case IHARESULT.IHA_RET_E_INVALID_APPID: return ProtectedPINMessages.IHA_RET_E_INVALID_APPID;
                case IHARESULT.IHA_RET_E_APPLET_INVALID_FILE_EXT: return ProtectedPINMessages.IHA_RET_E_APPLET_INVALID_FILE_EXT;
                case IHARESULT.IHA_RET_E_APPLET_FILE_ERROR_READ: return ProtectedPINMessages.IHA_RET_E_APPLET_FILE_ERROR_READ;
                case IHARESULT.IHA_RET_E_APPLET_INVALID_FORMAT: return ProtectedPINMessages.IHA_RET_E_APPLET_INVALID_FORMAT;
                case IHARESULT.IHA_RET_E_APPLET_APPID_MISMATCH: return ProtectedPINMessages.IHA_RET_E_APPLET_APPID_MISMATCH;
                case IHARESULT.IHA_RET_E_MAX_APPLETS_INSTALLED: return ProtectedPINMessages.IHA_RET_E_MAX_APPLETS_INSTALLED;
                case IHARESULT.IHA_RET_E_APPLET_INSTALL_FAILED: return ProtectedPINMessages.IHA_RET_E_APPLET_INSTALL_FAILED;
                case IHARESULT.IHA_RET_E_APPLET_UNINSTALL_FAILED: return ProtectedPINMessages.IHA_RET_E_APPLET_UNINSTALL_FAILED;
                case IHARESULT.IHA_RET_E_APPLET_SESSION_UNAVAILABLE: return ProtectedPINMessages.IHA_RET_E_APPLET_SESSION_UNAVAILABLE;
                case IHARESULT.IHA_RET_E_INVALID_INSTANCEID: return ProtectedPINMessages.IHA_RET_E_INVALID_INSTANCEID;
                case IHARESULT.IHA_RET_E_CLOSING_INSTANCEID: return ProtectedPINMessages.IHA_RET_E_CLOSING_INSTANCEID;
                case IHARESULT.IHA_RET_E_INVALID_PROCESS: return ProtectedPINMessages.IHA_RET_E_INVALID_PROCESS;
                case IHARESULT.IHA_RET_E_INVALID_HANDLE: return ProtectedPINMessages.IHA_RET_E_INVALID_HANDLE;
                case IHARESULT.IHA_RET_E_UNEXPECTED_CALL: return ProtectedPINMessages.IHA_RET_E_UNEXPECTED_CALL;
                case IHARESULT.IHA_RET_E_CRYPTO: return ProtectedPINMessages.IHA_RET_E_CRYPTO;
                case IHARESULT.IHA_RET_E_VALIDATION_FAILED: return ProtectedPINMessages.IHA_RET_E_VALIDATION_FAILED;
                case IHARESULT.IHA_RET_E_OTPS_FAILED: return ProtectedPINMessages.IHA_RET_E_OTPS_FAILED;
                case IHARESULT.IHA_RET_E_PROV_FAILED: return ProtectedPINMessages.IHA_RET_E_PROV_FAILED;
                case IHARESULT.IHA_RET_E_INVALID_TOKEN: return ProtectedPINMessages.IHA_RET_E_INVALID_TOKEN;
                case IHARESULT.IHA_RET_E_INVALID_MESSAGE: return ProtectedPINMessages.IHA_RET_E_INVALID_MESSAGE;
                case IHARESULT.IHA_RET_E_INVALID_TYPE: return ProtectedPINMessages.IHA_RET_E_INVALID_TYPE;
                case IHARESULT.IHA_RET_E_INVALID_LENGTH: return ProtectedPINMessages.IHA_RET_E_INVALID_LENGTH;
                case IHARESULT.IHA_RET_E_OTPS_NOT_READY: return ProtectedPINMessages.IHA_RET_E_OTPS_NOT_READY;
                case IHARESULT.IHA_RET_E_SYSTEM_BUSY: return ProtectedPINMessages.IHA_RET_E_SYSTEM_BUSY;
                case IHARESULT.IHA_RET_E_PROV_INCOMPLETE: return ProtectedPINMessages.IHA_RET_E_PROV_INCOMPLETE;
                case IHARESULT.IHA_RET_E_PIN_MISMATCH: return ProtectedPINMessages.IHA_RET_E_PIN_MISMATCH;
                case IHARESULT.IHA_RET_E_USER_AUTH_FAILED: return ProtectedPINMessages.IHA_RET_E_USER_AUTH_FAILED;
                case IHARESULT.IHA_RET_E_PIN_REQUIRED: return ProtectedPINMessages.IHA_RET_E_PIN_REQUIRED;
                case IHARESULT.IHA_RET_E_PIN_POLICY_LENGTH: return ProtectedPINMessages.IHA_RET_E_PIN_POLICY_LENGTH;
                case IHARESULT.IHA_RET_E_PIN_POLICY_DISTINCT: return ProtectedPINMessages.IHA_RET_E_PIN_POLICY_DISTINCT;
                case IHARESULT.IHA_RET_E_PIN_POLICY_CONSECUTIVE: return ProtectedPINMessages.IHA_RET_E_PIN_POLICY_CONSECUTIVE;
                case IHARESULT.IHA_RET_E_VERSION_UNSUPPORTED: return ProtectedPINMessages.IHA_RET_E_VERSION_UNSUPPORTED;
                case IHARESULT.IHA_RET_E_MSG_VERIFICATION_FAILED: return ProtectedPINMessages.IHA_RET_E_MSG_VERIFICATION_FAILED;
                case IHARESULT.IHA_RET_E_APPLET_INTERNAL_ERROR: return ProtectedPINMessages.IHA_RET_E_APPLET_INTERNAL_ERROR;
                case IHARESULT.IHA_RET_E_VENDOR_DATA_SIGNED: return ProtectedPINMessages.IHA_RET_E_VENDOR_DATA_SIGNED;
                case IHARESULT.IHA_RET_E_VENDOR_DATA_ENC: return ProtectedPINMessages.IHA_RET_E_VENDOR_DATA_ENC;
                case IHARESULT.IHA_RET_E_IHA_PROTO_ERROR: return ProtectedPINMessages.IHA_RET_E_IHA_PROTO_ERROR;
                // The IHART_ members share this switch with the IHA_ members and are mapped the
                // same way.
                case IHARESULT.IHART_RET_E_INTERNAL_ERROR: return ProtectedPINMessages.IHART_RET_E_INTERNAL_ERROR;
                case IHARESULT.IHART_RET_E_NOT_INITIALIZED: return ProtectedPINMessages.IHART_RET_E_NOT_INITIALIZED;
                case IHARESULT.IHART_RET_E_DRIVER_ACCESS_DENIED: return ProtectedPINMessages.IHART_RET_E_DRIVER_ACCESS_DENIED;
                case IHARESULT.IHART_RET_E_DRIVER_NOT_FOUND: return ProtectedPINMessages.IHART_RET_E_DRIVER_NOT_FOUND;
                case IHARESULT.IHART_RET_E_INSTANCE_UNAVAILABLE: return ProtectedPINMessages.IHART_RET_E_INSTANCE_UNAVAILABLE;
                case IHARESULT.IHART_RET_E_INSTANCE_ALREADY_AVAILABLE: return ProtectedPINMessages.IHART_RET_E_INSTANCE_ALREADY_AVAILABLE;
                case IHARESULT.IHART_RET_E_DRIVER_DEVICEID_NOT_SET: return ProtectedPINMessages.IHART_RET_E_DRIVER_DEVICEID_NOT_SET;
                case IHARESULT.IHART_RET_E_CANNOT_DEINIT_WITH_OPEN_INSTANCE: return ProtectedPINMessages.IHART_RET_E_CANNOT_DEINIT_WITH_OPEN_INSTANCE;
            }
            // The fallback is an IHA_ text even when the unlisted code lies among the IHART_
            // members.
            return ProtectedPINMessages.IHA_RET_E_INTERNAL_ERROR;
        }

        /// <summary>
        /// Turns an extended code into text about the protected display service by casting it to
        /// WYSRESULT; GetPTDStatus uses it for every display-path failure status.
        /// </summary>
        private string GetWYSStatus(ulong extendedError)
        {
            // Any value outside the listed results, including one too large for the enum, falls
            // through to the invalid-status message.
            switch ((WYSRESULT)extendedError)
            {
                // The success result has its own text, so a success code passed in still yields a
                // message and not the fallback.
                case WYSRESULT.WYS_S_SUCCESS: return ProtectedPINMessages.WYS_S_SUCCESS;
                case WYSRESULT.WYS_E_FAILURE: return ProtectedPINMessages.WYS_E_FAILURE;
                case WYSRESULT.WYS_E_INVALID_MSGUNIT_HEADER: return ProtectedPINMessages.WYS_E_INVALID_MSGUNIT_HEADER;
                case WYSRESULT.WYS_E_EXPECTED_TLVS: return ProtectedPINMessages.WYS_E_EXPECTED_TLVS;
                case WYSRESULT.WYS_E_INVALID_SESSION_HANDLE: return ProtectedPINMessages.WYS_E_INVALID_SESSION_HANDLE;
                case WYSRESULT.WYS_E_VALID_MOUSE_INPUT: return ProtectedPINMessages.WYS_E_VALID_MOUSE_INPUT;
                case WYSRESULT.WYS_E_INVALID_MOUSE_INPUT: return ProtectedPINMessages.WYS_E_INVALID_MOUSE_INPUT;
                case WYSRESULT.WYS_E_APP_API_NOT_IMPLEMENTED: return ProtectedPINMessages.WYS_E_APP_API_NOT_IMPLEMENTED;
                case WYSRESULT.WYS_E_MAX_APP_SESSIONS_REACHED: return ProtectedPINMessages.WYS_E_MAX_APP_SESSIONS_REACHED;
                case WYSRESULT.WYS_E_INVALID_WYSSTDIMAGE_TYPE: return ProtectedPINMessages.WYS_E_INVALID_WYSSTDIMAGE_TYPE;
                case WYSRESULT.WYS_E_INVALID_APP_NAME: return ProtectedPINMessages.WYS_E_INVALID_APP_NAME;
                case WYSRESULT.WYS_E_INTERNAL_SERVICE_ERROR: return ProtectedPINMessages.WYS_E_INTERNAL_SERVICE_ERROR;
                case WYSRESULT.WYS_E_MEMORY: return ProtectedPINMessages.WYS_E_MEMORY;
                case WYSRESULT.WYS_E_INVALID_INPUT: return ProtectedPINMessages.WYS_E_INVALID_INPUT;
                case WYSRESULT.WYS_E_INSUFFICIENT_BUFFER_SIZE: return ProtectedPINMessages.WYS_E_INSUFFICIENT_BUFFER_SIZE;
                case WYSRESULT.WYS_E_INVALID_TLV_TYPE: return ProtectedPINMessages.WYS_E_INVALID_TLV_TYPE;
                case WYSRESULT.WYS_E_IMAGE_ID_IN_USE: return ProtectedPINMessages.WYS_E_IMAGE_ID_IN_USE;
                case WYSRESULT.WYS_E_CANNOT_DISPLAY_IMAGE: return ProtectedPINMessages.WYS_E_CANNOT_DISPLAY_IMAGE;
                case WYSRESULT.WYS_E_INVALID_IMAGE_ID: return ProtectedPINMessages.WYS_E_INVALID_IMAGE_ID;
                case WYSRESULT.WYS_E_INIT_FAILED: return ProtectedPINMessages.WYS_E_INIT_FAILED;
                case WYSRESULT.WYS_E_ALREADY_INITIALIZED: return ProtectedPINMessages.WYS_E_ALREADY_INITIALIZED;
                case WYSRESULT.WYS_E_UNREGISTER_CALLBACK_FIRST: return ProtectedPINMessages.WYS_E_UNREGISTER_CALLBACK_FIRST;
                case WYSRESULT.WYS_E_INVALID_IMAGE: return ProtectedPINMessages.WYS_E_INVALID_IMAGE;
                case WYSRESULT.WYS_E_INVALID_APP_INSTANCE_ID: return ProtectedPINMessages.WYS_E_INVALID_APP_INSTANCE_ID;
                case WYSRESULT.WYS_E_APP_SESSION_ABORTED: return ProtectedPINMessages.WYS_E_APP_SESSION_ABORTED;
                case WYSRESULT.WYS_E_CREATED_NON_SHARED_SESSION: return ProtectedPINMessages.WYS_E_CREATED_NON_SHARED_SESSION;
                case WYSRESULT.WYS_E_SHARED_SESSION_NOT_SUPPORTED: return ProtectedPINMessages.WYS_E_SHARED_SESSION_NOT_SUPPORTED;
                case WYSRESULT.WYS_E_LOGO_IMAGE_SIZE_MAX: return ProtectedPINMessages.WYS_E_LOGO_IMAGE_SIZE_MAX;
                case WYSRESULT.WYS_E_CAPTCHA_INPUT_LENGTH_MAX: return ProtectedPINMessages.WYS_E_CAPTCHA_INPUT_LENGTH_MAX;
                case WYSRESULT.WYS_E_IMAGE_WINDOW_BOUNDS: return ProtectedPINMessages.WYS_E_IMAGE_WINDOW_BOUNDS;
                case WYSRESULT.WYS_E_REGISTER_EVENT_FAIL: return ProtectedPINMessages.WYS_E_REGISTER_EVENT_FAIL;
                case WYSRESULT.WYS_E_VALID_UNIQUE_MOUSE_INPUT: return ProtectedPINMessages.WYS_E_VALID_UNIQUE_MOUSE_INPUT;
                case WYSRESULT.WYS_E_APP_SESSION_NOT_ALIVE: return ProtectedPINMessages.WYS_E_APP_SESSION_NOT_ALIVE;
                case WYSRESULT.WYS_E_INVALID_PARAMS: return ProtectedPINMessages.WYS_E_INVALID_PARAMS;
                case WYSRESULT.WYS_E_API_UNSUPPORTED: return ProtectedPINMessages.WYS_E_API_UNSUPPORTED;
                case WYSRESULT.WYS_E_UNAVAILABLE: return ProtectedPINMessages.WYS_E_UNAVAILABLE;
                case WYSRESULT.WYS_E_SESSION_STATUS_QUERY_FAILED: return ProtectedPINMessages.WYS_E_SESSION_STATUS_QUERY_FAILED;
                case WYSRESULT.WYS_E_NO_EVENTS_REGISTERED: return ProtectedPINMessages.WYS_E_NO_EVENTS_REGISTERED;
                case WYSRESULT.WYS_E_INVALID_APP_INPUT: return ProtectedPINMessages.WYS_E_INVALID_APP_INPUT;
                case WYSRESULT.WYS_E_CLICK_INPUT_COUNT_MAX: return ProtectedPINMessages.WYS_E_CLICK_INPUT_COUNT_MAX;
                case WYSRESULT.WYS_E_INVALID_SESSION: return ProtectedPINMessages.WYS_E_INVALID_SESSION;
                case WYSRESULT.WYS_E_MAX_WYS_SESSIONS_REACHED: return ProtectedPINMessages.WYS_E_MAX_WYS_SESSIONS_REACHED;
                case WYSRESULT.WYS_E_IMAGE_SPANNING_DISPLAYS: return ProtectedPINMessages.WYS_E_IMAGE_SPANNING_DISPLAYS;
                case WYSRESULT.WYS_E_INVALID_WINDOW_HANDLE: return ProtectedPINMessages.WYS_E_INVALID_WINDOW_HANDLE;
                case WYSRESULT.WYS_E_NO_DISPLAY_CONNECTED_TO_IGFX: return ProtectedPINMessages.WYS_E_NO_DISPLAY_CONNECTED_TO_IGFX;
                case WYSRESULT.WYS_E_WINDOW_NOT_IN_IGFX_DISPLAY: return ProtectedPINMessages.WYS_E_WINDOW_NOT_IN_IGFX_DISPLAY;
                case WYSRESULT.WYS_E_WINDOW_HANDLE_OWNER: return ProtectedPINMessages.WYS_E_WINDOW_HANDLE_OWNER;
                case WYSRESULT.WYS_E_INVALID_TLV_LENGTH: return ProtectedPINMessages.WYS_E_INVALID_TLV_LENGTH;
                case WYSRESULT.WYS_E_FRAME_TLV_NOT_FOUND: return ProtectedPINMessages.WYS_E_FRAME_TLV_NOT_FOUND;
                case WYSRESULT.WYS_E_WINAPI_FAILURE: return ProtectedPINMessages.WYS_E_WINAPI_FAILURE;
                case WYSRESULT.WYS_E_REGISTRY_READ_ERROR: return ProtectedPINMessages.WYS_E_REGISTRY_READ_ERROR;
                case WYSRESULT.WYS_E_INTERNAL_SVC_API_UNAVAILABLE: return ProtectedPINMessages.WYS_E_INTERNAL_SVC_API_UNAVAILABLE;
                case WYSRESULT.WYS_E_ALREADY_DEINITIALIZED: return ProtectedPINMessages.WYS_E_ALREADY_DEINITIALIZED;
                case WYSRESULT.WYS_E_ELEMENT_IDS_MISMATCH: return ProtectedPINMessages.WYS_E_ELEMENT_IDS_MISMATCH;
            }

            // Unlisted codes get this fallback instead of an empty string, so the extended text
            // stays non-empty and GetPTDStatus still uses the extended format.
            return ProtectedPINMessages.WYS_E_INVALID_STATUS;
        }

        /// <summary>
        /// Builds the user-facing reason for a display test status, appending a translated extended
        /// code when one is present.
        /// </summary>
        private string GetPTDStatus(PTDStatus status, ulong extendedError = 0)
        {
            // Every branch of the switch below, default included, assigns message, so it is always
            // set before it is used.
            string message;
            // Null here means no extended text; only the check below and the component lookups can
            // replace it.
            string extendedMessage = null;

            // The extended code is rendered as a Win32 message only when either of the top two
            // bits is set; the low 30 bits are taken as the Win32 code. Example: 0xC0000005 gives
            // code 5. A code with neither top bit set leaves extendedMessage null.
            if ((extendedError & 0xC0000000) != 0)
            {
                // The masked value is at most 0x3fffffff, which fits in an int, so Convert.ToInt32
                // cannot overflow; the system supplies the text for that code, for example
                // 0x80000002 gives code 2.
                extendedMessage = new System.ComponentModel.Win32Exception(Convert.ToInt32(extendedError & 0x3fffffff)).Message;
            }

            switch (status)
            {
                // CheckFactor reaches GetPTDStatus only when the test did not succeed, so this
                // case matters only for other callers; any Win32 text found above is kept here.
                case PTDStatus.PTD_SUCCESS:
                    message = ProtectedPINMessages.ProtectedPINEnabled;
                    break;
                // No component lookup is done here, but Win32 text from the top-bit check above is
                // kept, so a code with a top bit set still produces the extended format.
                case PTDStatus.PTD_MISSING_REG_KEY:
                    message = ProtectedPINMessages.PTDMissingRegKey;
                    break;
                case PTDStatus.PTD_MISSING_IHA:
                    // Because extendedMessage is non-null only when a top bit was set, the
                    // component-specific lookup runs only for codes that passed the Win32 check,
                    // and then replaces the Win32 text.
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetIHAStatus(extendedError); }
                    message = ProtectedPINMessages.PTDMissingIHA;
                    break;
                // Same rule as the case above: the IHA table replaces the Win32 text only when
                // that text was produced.
                case PTDStatus.PTD_FAILED_LOAD_IHA:
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetIHAStatus(extendedError); }
                    message = ProtectedPINMessages.PTDFailLoadIHA;
                    break;
                // The display-path failure statuses translate the code through the WYS table,
                // while the two IHA statuses use the IHA table; keep this pairing when adding
                // statuses.
                case PTDStatus.PTD_MISSING_IPT_WYS:
                    // Here the code goes through the WYS table, and the WYS fallback keeps the
                    // text non-empty even for unlisted codes.
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetWYSStatus(extendedError); }
                    message = ProtectedPINMessages.PTDMissingIPTWys;
                    break;
                case PTDStatus.PTD_FAILED_LOAD_IPT_WYS:
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetWYSStatus(extendedError); }
                    message = ProtectedPINMessages.PTDFailLoadIPTWys;
                    break;
                // Applet installation is treated as a display-path step, so its code is read
                // through the WYS table and not the IHA table.
                case PTDStatus.PTD_FAILED_INSTALL_APPLET:
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetWYSStatus(extendedError); }
                    message = ProtectedPINMessages.PTDFailInstallApplet;
                    break;
                case PTDStatus.PTD_FAILED_ESTABLISH_SESSION:
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetWYSStatus(extendedError); }
                    message = ProtectedPINMessages.PTDFailEstablishSession;
                    break;
                case PTDStatus.PTD_FAILED_CREATE_IMAGE:
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetWYSStatus(extendedError); }
                    message = ProtectedPINMessages.PTDFailCreateImge;
                    break;
                // Closing the session is the last display-path status that translates its code;
                // the statuses after it do no component lookup.
                case PTDStatus.PTD_FAILED_CLOSE_SESSION:
                    if (extendedError != 0 && extendedMessage != null)
                    { extendedMessage = GetWYSStatus(extendedError); }
                    message = ProtectedPINMessages.PTDFailCloseSession;
                    break;
                // Timeout, invalid input, missing registry key and success never attach extended
                // text, even when a code is supplied.
                case PTDStatus.PTD_FAILED_LOAD_TIMEOUT:
                    // No component lookup happens here, but any Win32 text computed above is left
                    // in place, so a code with a top bit set still reaches the extended format.
                    message = ProtectedPINMessages.PTDFailLoadTimeout;
                    break;
                case PTDStatus.PTD_INVALID_INPUT:
                    message = ProtectedPINMessages.PTDFailInvalidInput;
                    break;
                // Any status not listed, including members added to PTDStatus later, gets the
                // unknown-error text, and any Win32 text from above is kept with it.
                default:
                    message = ProtectedPINMessages.PTDUnknownError;
                    break;
            }

            // The extended format takes the base message, the extended text and the code in
            // uppercase hex, in that order. Example: code 0xC0000005 is shown as C0000005.
            if (!String.IsNullOrEmpty(extendedMessage))
            {
                // ToString("X") gives uppercase hex with no prefix and no padding: code 0x1F is
                // shown as 1F.
                return String.Format(ProtectedPINMessages.PTDExtendErrorMessage, message, extendedMessage, extendedError.ToString("X"));
            }

            // The plain message is returned when the code is zero or has neither top bit set,
            // because extendedMessage is still null in those cases.
            return message;
        }
    }  
}
