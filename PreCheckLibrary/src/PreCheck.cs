/*
 * Runs a fixed series of platform readiness checks and records the outcome in three forms: a bit
 * set of failed checks (ResultCode), an ordered list of output messages (Messages) and an overall
 * CheckStatus. RunPreCheck resets that shared state and then calls the check methods in a set
 * order. Each check queries PlatformDetectionWrapper, OperatingSystemUtils or a related helper,
 * ORs its CheckType bit into ResultCode when it fails, and usually appends either one success
 * message or a summary/detail pair through AddMessageWithDetail. Version thresholds come from a
 * PreCheckConfiguration that is deserialized lazily, on first need, from inline XML, a file or an
 * embedded resource. Errors from the first four checks mark the machine NotSupported, errors from
 * the later ones mark it NotReady, and an exception from any check turns the whole run into
 * ALLFAIL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using PreCheckLibrary.Output;
using AuthenticateCheck.Common;
using PreCheckLibrary.Configuration;

namespace PreCheckLibrary
{
    /// <summary>
    /// Only RunPreCheck and the check methods it calls write ResultCode, Status and Messages, so
    /// read them after RunPreCheck returns; calling it again overwrites them.
    /// </summary>
    public class PreCheck
    {
        /// <summary>
        /// Cache for the configuration; the PreCheckConfig getter fills it on first access and
        /// never replaces it afterwards.
        /// </summary>
        private PreCheckConfiguration _preCheckConfig = null;
        /// <summary>
        /// Used by PreCheckConfig only when ConfigFileXml is empty.
        /// </summary>
        private string _configFileName;
        private string _version;
        private string configFileXml;

        /// <summary>
        /// Inline configuration XML takes priority over the file name, but only if it is set before
        /// the first read of PreCheckConfig, because that result is cached.
        /// </summary>
        public String ConfigFileXml
        {
            get { return this.configFileXml; }
            set { this.configFileXml = value; }
        }
        /// <summary>
        /// Bit set of failed checks for the last run; PASS (0) means no bit is set, and ALLFAIL
        /// replaces it when an exception aborts the run.
        /// </summary>
        public CheckType ResultCode { get; private set; }
        /// <summary>
        /// Ordered output: each detail message sits directly after the summary message it explains,
        /// and its NonDetailIndex points back to that summary.
        /// </summary>
        private List<PreCheckOutputMessage> messages = new List<PreCheckOutputMessage>();
        /// <summary>
        /// Overall verdict of the last run; RunPreCheck sets it to Good first and can only move it
        /// to NotSupported or NotReady.
        /// </summary>
        [DefaultValue(CheckStatus.Good)]
        public CheckStatus Status { get; private set; }
        /// <summary>
        /// Written only in RunPreCheck's catch block, as an indent, a "Fatal Error: " prefix and
        /// the exception text.
        /// </summary>
        public String ErrorMessage { get; private set; }

        /// <summary>
        /// Returns the same list instance every time, so the Clear in RunPreCheck also empties a
        /// list a caller obtained earlier.
        /// </summary>
        public List<PreCheckOutputMessage> Messages
        {
            get { return this.messages; }
        }

        /// <summary>
        /// NotSupported means an error came from the CPU, ME, OS or capability checks; NotReady
        /// means errors appeared only in the DAL, JHI or graphics checks, or an exception was
        /// thrown.
        /// </summary>
        public enum CheckStatus
        {
            Good,
            NotSupported,
            NotReady,
        }
        
        /// <summary>
        /// Each check owns one bit, so several failures combine, e.g. a failing DAL and JHI give
        /// 0x20 | 0x40 = 0x60. LMS_STATUS, ICLS_STATUS and MEI_STATUS are set only together with
        /// ME_SOFTWARE.
        /// </summary>
        [FlagsAttribute]
        public enum CheckType
        {
            PASS = 0x0,
            CPU_TYPE = 0x1,
            ME_SOFTWARE = 0x2,
            PLATFORM_VERSION = 0x4,
            PLATFORM_TYPE = 0x8,
            OS_VERSION = 0x10,
            DAL = 0x20,
            JHI = 0x40,
            PTD = 0x80,
            GRAPHICS_SOFTWARE = 0x100,
            VS2015_REDIST_X86 = 0x200,
            VS2015_REDIST_X64 = 0x400,
            TLS_STATUS = 0x800,
            LMS_STATUS = 0x1000,
            ICLS_STATUS = 0x2000,
            MEI_STATUS = 0x4000,
            /// <summary>
            /// -1 has every bit set, so any flag test against ALLFAIL is true.
            /// </summary>
            ALLFAIL = -1,
        }

        /// <summary>
        /// Used for success messages, which need no NonDetailIndex.
        /// </summary>
        private void AddMessage(PreCheckOutputMessage message)
        {
            messages.Add(message);
        }

        /// <summary>
        /// Appends a summary and its detail as a pair; the checks on IsDetail reject a pair passed
        /// in the wrong roles before anything is added, so the list never receives half a pair.
        /// </summary>
        private void AddMessageWithDetail(PreCheckOutputMessage message, PreCheckOutputMessage detailMessage)
        {
            // Add the non-detailMessage first then add the detailMessage while setting its index.
            // Error checking first...
            if ((message.IsDetail == true) || (detailMessage.IsDetail == false))
            {
                throw new Exception("AddMessageWithDetail takes one detail message and one non-detail message!");
            }
            messages.Add(message);
            // Counting non-detail entries after the summary was added gives its 1-based position
            // among summaries: with two summaries already present, the new one makes three and the
            // detail gets index 3.
            detailMessage.NonDetailIndex = messages.Where(item => !item.IsDetail).Count();
            messages.Add(detailMessage);
        }

        /// <summary>
        /// Variant taking several details for one summary. Entries in detailMessages whose IsDetail
        /// is false are skipped silently rather than rejected.
        /// </summary>
        private void AddMessageWithDetails(PreCheckOutputMessage message, List<PreCheckOutputMessage> detailMessages)
        {
            //Do not support adding detail with one detail message, so that it is a condition to confirm
            if (message.IsDetail == true)
            {
                throw new Exception("AddMessageWithDetail takes one detail message and one non-detail message!");
            }
            messages.Add(message);
            foreach (PreCheckOutputMessage m in detailMessages)
            {
                if (m.IsDetail == true)
                {
                    // No summary is added inside the loop, so every detail in one call receives
                    // the same index.
                    m.NonDetailIndex = messages.Where(item => !item.IsDetail).Count();
                    messages.Add(m);
                }
            }
        }

        /// <summary>
        /// True when at least one Error message exists. Because RunPreCheck clears the list first,
        /// this reflects only the current run.
        /// </summary>
        private bool ContainsError
        {
            get { return 0 < messages.Where(item => (item.MessageType == PreCheckOutputMessage.Type.Error)).Count(); }
        }

        /// <summary>
        /// True when at least one Warning exists; warnings alone leave Status at Good, because
        /// RunPreCheck tests only ContainsError.
        /// </summary>
        private bool ContainsWarning
        {
            get
            {
                return 0 < messages.Where(item => item.MessageType == PreCheckOutputMessage.Type.Warning).Count();
            }
        }
        /// <summary>
        /// Only stores the arguments; no configuration is read until a check first needs a
        /// threshold.
        /// </summary>
        public PreCheck(string configFileName, string version)
        {
            _configFileName = configFileName;
            _version = version;
        }

        /// <summary>
        /// Lazy loader with a fixed priority: inline XML if ConfigFileXml is set, otherwise the
        /// named file, otherwise the embedded resource when both are empty. It is read only on
        /// branches that compare against a threshold, so a load or parse failure surfaces as an
        /// exception inside RunPreCheck and ends in ALLFAIL.
        /// </summary>
        PreCheckConfiguration PreCheckConfig
        {
            get
            {
                if (_preCheckConfig == null)
                {
                    if (String.IsNullOrEmpty(_configFileName) && String.IsNullOrEmpty(ConfigFileXml))
                    {
                        _preCheckConfig = LoadConfigFileFromResource();
                    }
                    else if (!String.IsNullOrEmpty(ConfigFileXml))
                    {
                        _preCheckConfig = LoadConfigFileXml(ConfigFileXml);
                    }
                    else
                    {
                        _preCheckConfig = LoadConfigFile(_configFileName);
                    }
                }

                return _preCheckConfig;
            }
        }

        /// <summary>
        /// Maps one CheckType flag to its display name. Only single flags up to TLS_STATUS are
        /// handled; PASS, ALLFAIL, LMS_STATUS, ICLS_STATUS, MEI_STATUS and any combined value, e.g.
        /// 0x60, fall through to "ERROR".
        /// </summary>
        public static string GetCheckTypeName(CheckType checkType)
        {
            string retName = "";
            switch (checkType)
            {
                case CheckType.CPU_TYPE:
                    retName = CheckTypes.CPU_TYPE;
                    break;
                case CheckType.ME_SOFTWARE:
                    retName = CheckTypes.ME_SOFTWARE;
                    break;
                case CheckType.PLATFORM_VERSION:
                    retName = CheckTypes.PLATFORM_VERSION;
                    break;
                case CheckType.PLATFORM_TYPE:
                    retName = CheckTypes.PLATFORM_TYPE;
                    break;
                case CheckType.OS_VERSION:
                    retName = CheckTypes.OS_VERSION;
                    break;
                case CheckType.DAL:
                    retName = CheckTypes.DAL;
                    break;
                case CheckType.JHI:
                    retName = CheckTypes.JHI;
                    break;
                case CheckType.PTD:
                    retName = CheckTypes.PTD;
                    break;
                case CheckType.GRAPHICS_SOFTWARE:
                    retName = CheckTypes.GRAPHICS_SOFTWARE;
                    break;
                case CheckType.VS2015_REDIST_X86:
                    retName = CheckTypes.VS2015_REDIST_X86;
                    break;
                case CheckType.VS2015_REDIST_X64:
                    retName = CheckTypes.VS2015_REDIST_X64;
                    break;
                case CheckType.TLS_STATUS:
                    // TLS_STATUS is the one flag whose name constant differs from the enum member
                    // name.
                    retName = CheckTypes.TRANSPORT_LAYER_SECURITY;
                    break;
                default:
                    retName = "ERROR";
                    break;
            }
            return retName;
        }

        /// <summary>
        /// Resets ResultCode, Messages and Status, then runs the checks in order. The order matters
        /// twice: CheckME calls CheckMESoftware first, so ME software messages precede platform
        /// messages, and the supported/ready split depends on which checks have run when
        /// ContainsError is sampled.
        /// </summary>
        public void RunPreCheck()
        {
            // Clear any problem codes, start checks with perfect "PASS" signal until errors are found.
            ResultCode = CheckType.PASS;
            // Clearing before any check runs keeps ContainsError from seeing errors left over from
            // an earlier run.
            messages.Clear();
            Status = CheckStatus.Good;
            try
            {
                PerformCPUCheck();
                CheckME();
                CheckOS();
                CheckCapabilities();
                // Check capabilities must happen before subsequent tests.  If it fails, we are not supported.
                var isSupported = !ContainsError;

                // isSupported was sampled before these three checks, so their errors can only make
                // the machine NotReady, never NotSupported.
                CheckDAL();
                CheckJHI();
                CheckGraphicsDriver();
                // Covers errors from all seven checks, so it is false whenever isSupported is
                // false as well.
                var isReady = !ContainsError;
                // NotSupported takes precedence: an error in both groups reports NotSupported.
                // Warnings never change Status.
                if (isSupported == false)
                {
                    Status = CheckStatus.NotSupported;
                }
                else if (isReady == false)
                {
                    Status = CheckStatus.NotReady;
                }
            }
            catch (Exception thrownException)
            {
                // Messages added before the exception stay in the list, while ResultCode is
                // overwritten with ALLFAIL regardless of which bits were already set.
                Status = CheckStatus.NotReady;
                ResultCode = CheckType.ALLFAIL;
                ErrorMessage = PreCheckOutputManager.INDENT + "Fatal Error: " + thrownException.Message;
            }
        }

        #region OperatingSystemUtils Hooks
        // Validate Checks

        private void CheckVCRedist()
        {
            // On a 64-bit OS both the x86 and x64 runtimes are reported; on a 32-bit OS only x86
            // is.
            var is64bit = OperatingSystemUtils.Is64BitOperatingSystem;

            PlatformDetectionWrapper.VersionStruct x86Version = new PlatformDetectionWrapper.VersionStruct();
            PlatformDetectionWrapper.VersionStruct x64Version = new PlatformDetectionWrapper.VersionStruct();

            // A true result accepts both reported versions without comparing them to the
            // configuration.
            var result = PlatformDetectionWrapper.GetVCRedistVersion(ref x86Version, ref x64Version);

            if (result)
            {
                AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.VS2015_REDIST_X86, x86Version.Version.ToString(), false));
                if (is64bit)
                {
                    AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.VS2015_REDIST_X64, x64Version.Version.ToString(), false));
                }
            }
            else
            {
                // On the fallback path a version passes only if its major part is above zero and
                // it equals the configured version exactly; this is an equality test, not an
                // ordering, so any other version, older or newer, is an error.
                if (x86Version.Version.Major > 0 && x86Version.Version.Equals(PreCheckConfig.VCRedist86Version))
                {
                    AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.VS2015_REDIST_X86, x86Version.Version.ToString(), false));
                }
                else
                {
                    ResultCode |= CheckType.VS2015_REDIST_X86;
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.VS2015_REDIST_X86, OutputMessages.STR_NOT_INSTALLED, false),
                                         new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.VS2015_REDIST_X86, OutputMessages.STR_VS_REDIST_ERROR, true));
                }

                // The x64 runtime is judged independently of x86, so both bits and both message
                // pairs can be added in one call.
                if (is64bit)
                {
                    if (x64Version.Version.Major > 0 && x64Version.Version.Equals(PreCheckConfig.VCRedist64Version))
                    {
                        AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.VS2015_REDIST_X64, x64Version.Version.ToString(), false));
                    }
                    else
                    {
                        ResultCode |= CheckType.VS2015_REDIST_X64;
                        AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.VS2015_REDIST_X64, OutputMessages.STR_NOT_INSTALLED, false),
                                             new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.VS2015_REDIST_X64, OutputMessages.STR_VS_REDIST_ERROR, true));
                    }
                }
            }
        }

        private void CheckGraphicsDriver()
        {
            // The graphics version lookup sits between the redirection disable and revert calls,
            // so the revert runs before any message is added.
            OperatingSystemUtils.Wow64DisableWow64FsRedirection();
            PlatformDetectionWrapper.VersionStruct graphicsVersionStruct = new PlatformDetectionWrapper.VersionStruct();
            var graphicsCheck = PlatformDetectionWrapper.GetGraphicsSoftwareVersion(ref graphicsVersionStruct);
            OperatingSystemUtils.Wow64RevertWow64FsRedirection();
            // Any status other than Ok fails the check even though no version comparison is made;
            // the status only chooses the reason text.
            if (graphicsCheck != PlatformDetectionWrapper.GraphicsVersionStatus.Ok)
            {
                ResultCode |= CheckType.GRAPHICS_SOFTWARE;
                string reason = OutputMessages.STR_UNKNOWN;
                switch (graphicsCheck)
                {
                    case PlatformDetectionWrapper.GraphicsVersionStatus.GFX_ERROR_MISSING_REG_KEY:
                        reason = OutputMessages.GFX_ERROR_MISSING_REG_KEY;
                        break;
                    case PlatformDetectionWrapper.GraphicsVersionStatus.GFX_SETUPDI_FAILURE:
                        reason = OutputMessages.GFX_SETUPDI_FAILURE;
                        break;
                    case PlatformDetectionWrapper.GraphicsVersionStatus.GFX_DEVICE_MANAGER_FAILURE:
                        reason = OutputMessages.GFX_DEVICE_MANAGER_FAILURE;
                        break;
                    case PlatformDetectionWrapper.GraphicsVersionStatus.GFX_BAD_SYSTEM:
                    case PlatformDetectionWrapper.GraphicsVersionStatus.GFX_BAD_CARD_FOR_DRIVER:
                        reason = OutputMessages.GFX_BAD_SYSTEM;
                        break;
                    case PlatformDetectionWrapper.GraphicsVersionStatus.GFX_FILE_VERSION_PROBLEM:
                    case PlatformDetectionWrapper.GraphicsVersionStatus.GFX_FILE_NOT_FOUND:
                        reason = OutputMessages.GFX_FILE_VERSION_PROBLEM;
                        break;
                    // Statuses not listed above keep the STR_UNKNOWN reason set before the switch.
                    default:
                        // no-op
                        break;
                }

                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.GRAPHICS_SOFTWARE, reason, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.GRAPHICS_SOFTWARE, OutputMessages.STR_GRAPHICS_IS_NOT_INSTALLED, true));

            }
            else if (graphicsVersionStruct.Version < PreCheckConfig.GraphicsSoftwareVersion)
            {
                // Reached only with status Ok: a version strictly below the configured minimum
                // fails, showing the found version and, in the detail, the required one. An equal
                // version passes.
                ResultCode |= CheckType.GRAPHICS_SOFTWARE;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.GRAPHICS_SOFTWARE, graphicsVersionStruct.Version.ToString(), false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.GRAPHICS_SOFTWARE, string.Format(OutputMessages.STR_VERSION_ME_GRAPHICS_LOW, PreCheckConfig.GraphicsSoftwareVersion.ToString()), true));
            }
            else
            {
                AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.GRAPHICS_SOFTWARE, graphicsVersionStruct.Version.ToString(), false));
            }
        }

        /// <summary>
        /// Two ways to fail: the feature is disabled, or, on a 64-bit OS, the 64-bit DLL path is
        /// empty or names no existing file. A 32-bit OS skips the DLL check.
        /// </summary>
        private void CheckPTD()
        {
            //Check PTD
            if (PlatformDetectionWrapper.IsPtdEnabled() == false)
            {
                ResultCode |= CheckType.PTD;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PTD, OutputMessages.STR_DISABLED, false),
                new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PTD, OutputMessages.STR_PTD_IS_NOT_ENABLED, true));
            }
            else
            {
                if (OperatingSystemUtils.Is64BitOperatingSystem)
                {
                    var iptwyDllPath = PlatformDetectionWrapper.IPTWYS64BitDLLFullPath();
                    if (String.IsNullOrEmpty(iptwyDllPath) || !File.Exists(iptwyDllPath))
                    {
                        ResultCode |= CheckType.PTD;
                        AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PTD, OutputMessages.MISSING_DEPENDENCY, false),
                            new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PTD, OutputMessages.STR_IPTWYS_64_DLL_MISSING, true));
                        // Returning here keeps the success message below from being added after
                        // the error pair.
                        return;
                    }
                }
                AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.PTD, OutputMessages.STR_ENABLED, false));
            }
        }

        /// <summary>
        /// A false result from the firmware version query fails the check with an unknown reason;
        /// otherwise, on a 64-bit OS, the 64-bit DLL must also be found before success is reported
        /// with the firmware version.
        /// </summary>
        private void CheckJHI()
        {
            PlatformDetectionWrapper.VersionStruct jhiVersionStruct = new PlatformDetectionWrapper.VersionStruct();
            var jhiCheck = PlatformDetectionWrapper.GetJHIFirmwareVersion(ref jhiVersionStruct);

            if (jhiCheck == false)
            {
                ResultCode |= CheckType.JHI;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.JHI, OutputMessages.STR_UNKNOWN, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.JHI, OutputMessages.STR_JHI_IS_NOT_ENABLED, true));
            }
            else
            {
                // Check for the DLL
                if (OperatingSystemUtils.Is64BitOperatingSystem)
                {
                    // The path and the file-existence test are both evaluated while redirection is
                    // disabled and kept in locals, so redirection can be reverted before branching
                    // on them.
                    OperatingSystemUtils.Wow64DisableWow64FsRedirection();
                    var jhiDllPath = PlatformDetectionWrapper.JHI64BitDLLFullPath();
                    var noDllPath = String.IsNullOrEmpty(jhiDllPath);
                    var dllFileMissing = !File.Exists(jhiDllPath);
                    OperatingSystemUtils.Wow64RevertWow64FsRedirection();
                    // An empty or null path also fails; File.Exists returns false for null or
                    // empty input, so both flags agree in that case.
                    if (noDllPath || dllFileMissing)
                    {
                        ResultCode |= CheckType.JHI;
                        AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.JHI, OutputMessages.MISSING_DEPENDENCY, false),
                            new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.JHI, OutputMessages.STR_JHI_64_DLL_MISSING, true));
                        return;
                    }
                }
                AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.JHI, jhiVersionStruct.Version.ToString(), false));
            }
        }

        /// <summary>
        /// Each listed non-Ok service status adds a summary/detail pair with a status-specific
        /// detail; a status not listed in the switch adds no message at all but still sets the DAL
        /// bit below.
        /// </summary>
        private void CheckDAL()
        {
            var dalServiceCheck = PlatformDetectionWrapper.GetDALServiceStatus();
            switch (dalServiceCheck)
            {
                case PlatformDetectionWrapper.DalServiceStatus.Error:
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.DAL, OutputMessages.STR_UNKNOWN, false),
                                         new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.DAL, OutputMessages.STR_UNKNOWN, true));
                    break;
                case PlatformDetectionWrapper.DalServiceStatus.Ok:
                    AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.DAL, OutputMessages.STR_SERVICE_RUNNING, false));
                    break;
                case PlatformDetectionWrapper.DalServiceStatus.IntelMeiDisabled:
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.DAL, OutputMessages.STR_UNKNOWN, false),
                                         new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.DAL, OutputMessages.STR_SERVICE_NOT_RUNNING, true));
                    break;
                case PlatformDetectionWrapper.DalServiceStatus.IntelMeiNotInstalled:
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.DAL, OutputMessages.STR_UNKNOWN, false),
                                         new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.DAL, OutputMessages.STR_SERVICE_NOT_INSTALLED, true));
                    break;
            }

            // The DAL bit is set in one place for every non-Ok status, so the switch cases only
            // differ in their messages.
            if (dalServiceCheck != PlatformDetectionWrapper.DalServiceStatus.Ok)
            {
                ResultCode |= CheckType.DAL;
            }
        }

        /// <summary>
        /// Decides from the OS version whether the machine is supported, newer than the supported
        /// list (a warning), or unsupported (an error). A server edition is always an error, even
        /// if its version would otherwise pass.
        /// </summary>
        private void CheckOS()
        {
            // Check for supported OS and minor version.
            var osVersion = Environment.OSVersion.Version;
            var osSupported = false;
            var osNextRoundFriendly = false;

            // For major version 6 only minor 1 is accepted; every other minor value is
            // unsupported.
            if (osVersion.Major == 6)
            {
                osSupported = osVersion.Minor == 1;
            }
            else if (osVersion.Major == 10 && OperatingSystemUtils.Is64BitOperatingSystem)
            {
                // Need to check the build number and the servicing branch revision to decide if it's a supported PC.
                int osubrRevision = OperatingSystemUtils.Win10OSUBRValue;
                // For major version 10 on a 64-bit OS each listed build needs a minimum revision
                // value, e.g. build 17763 passes with revision 55 but not 54. A build missing from
                // the list, such as 17000, stays unsupported.
                if ((osVersion.Build == 18363 && osubrRevision >= 476) ||
                    (osVersion.Build == 18362 && osubrRevision >= 3) ||
                    (osVersion.Build == 17763 && osubrRevision >= 55) ||
                    (osVersion.Build == 17134 && osubrRevision >= 48) ||
                    (osVersion.Build == 16299 && osubrRevision >= 125) ||
                    (osVersion.Build == 15063 && osubrRevision >= 540) ||
                    (osVersion.Build == 14393 && osubrRevision >= 222))
                {
                    osSupported = true;
                }
                // Builds above 18363 are marked as newer than the list; the non-server path then
                // reports a warning for them instead of an error.
                if (osVersion.Build > 18363)
                {
                    osNextRoundFriendly = true;
                }
            }

            // Tested before osSupported, so a server edition fails even when its version would
            // have passed.
            if (OperatingSystemUtils.IsWindowsServer())
            {
                ResultCode |= CheckType.OS_VERSION;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.OS_VERSION, OutputMessages.STR_OS_NOT_SUPPORTED, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.OS_VERSION, OutputMessages.STR_OS_SUPPORTED, true));
            }
            else if (osSupported)
            {
                AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.OS_VERSION, OperatingSystemUtils.UserFriendlyString(Environment.OSVersion.Version), false));
            }
            else
            {
                // A newer-than-listed build gets a Warning and no OS_VERSION bit; every other
                // unsupported version gets an Error and the bit.
                var detailMessage = osNextRoundFriendly ? OutputMessages.STR_OS_NOT_YET_SUPPORTED : OutputMessages.STR_OS_SUPPORTED;
                var messageType = osNextRoundFriendly ? PreCheckOutputMessage.Type.Warning : PreCheckOutputMessage.Type.Error;
                if (messageType == PreCheckOutputMessage.Type.Error)
                    ResultCode |= CheckType.OS_VERSION;
                AddMessageWithDetail(
                    new PreCheckOutputMessage(messageType, CheckType.OS_VERSION,
                        String.Format(OutputMessages.STR_UNSUPPORTEDOS_FOUND, OperatingSystemUtils.UserFriendlyString(Environment.OSVersion.Version)), false),
                    new PreCheckOutputMessage(messageType, CheckType.OS_VERSION, detailMessage, true));
            }
        }

        /// <summary>
        /// Derives the entry assembly's folder by turning its CodeBase URI into a path and taking
        /// that file's directory.
        /// </summary>
        private static string GetExecutingDirectoryName()
        {

            var location = new Uri(System.Reflection.Assembly.GetEntryAssembly().GetName().CodeBase);
            return new FileInfo(location.AbsolutePath).Directory.FullName;
        }

        /// <summary>
        /// CheckMESoftware runs first. If the ME interface is missing, both PLATFORM_VERSION and
        /// PLATFORM_TYPE fail at once and the SKU lookup is skipped; otherwise the firmware version
        /// and the brand SKU are judged separately.
        /// </summary>
        private void CheckME()
        {
            // Check ME Installation Checks
            CheckMESoftware();
            // Without the interface there is nothing to query, so both checks report the missing
            // ME dependency.
            if (!PlatformDetectionWrapper.IsMeiInstalled())
            {
                ResultCode |= CheckType.PLATFORM_VERSION;
                ResultCode |= CheckType.PLATFORM_TYPE;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_VERSION, OutputMessages.STR_UNKNOWN, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.
PLATFORM_VERSION, OutputMessages.STR_MISSING_ME_DEPENDENCY, true));
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_UNKNOWN, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_MISSING_ME_DEPENDENCY, true));
            }
            else
            {
                PlatformDetectionWrapper.VersionStruct meDriverStruct = new PlatformDetectionWrapper.VersionStruct();
                // One call fills the version struct and returns the SKU status; the version is
                // judged first and the SKU after.
                var skuStatus = PlatformDetectionWrapper.GetPlatformBrandedSku(IntPtr.Zero, ref meDriverStruct);
                var verData = meDriverStruct.Version;
                // A negative major version is treated as a failed read, not compared to the
                // thresholds.
                if (verData.Major < 0)
                {
                    ResultCode |= CheckType.PLATFORM_VERSION;
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_VERSION, OutputMessages.STR_UNKNOWN, false),
                                         new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_VERSION, OutputMessages.STR_FIRWARE_ME_FAIL, true));
                }
                else if (verData < PreCheckConfig.MEDriverVersionError)
                {
                    ResultCode |= CheckType.PLATFORM_VERSION;
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_VERSION, verData.ToString(), false),
                                         new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_VERSION, String.Format(OutputMessages.STR_VERSION_ME_FIRMWARE_LOW, PreCheckConfig.MEDriverVersionError.ToString()), true));
                }
                else
                {
                    var risk = DiscoveryTool.BizLogic.AssessRisk();
                    // Below the error threshold is an error; at or above it, a risk other than
                    // NOTVULNERABLE or DISCOVERY_VULNERABLE_PATCHED gives a warning that takes
                    // precedence over the low-version warning. Neither warning sets a ResultCode
                    // bit.
                    if (risk != DiscoveryTool.BizLogic.risks.NOTVULNERABLE && risk != DiscoveryTool.BizLogic.risks.DISCOVERY_VULNERABLE_PATCHED)
                    {
                        AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Warning, CheckType.PLATFORM_VERSION, verData.ToString(), false),
                                             new PreCheckOutputMessage(PreCheckOutputMessage.Type.Warning, CheckType.PLATFORM_VERSION, OutputMessages.STR_ME_FIRMWARE_VULNERABLE_WARNING, true));
                    }
                    else if (verData < PreCheckConfig.MEDriverVersionWarning)
                    {
                        AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Warning, CheckType.PLATFORM_VERSION, verData.ToString(), false),
                                             new PreCheckOutputMessage(PreCheckOutputMessage.Type.Warning, CheckType.PLATFORM_VERSION, String.Format(OutputMessages.STR_VERSION_ME_FIRMWARE_LOW_WARNING, PreCheckConfig.MEDriverVersionWarning.ToString()), true));
                    }
                    else
                    {
                        AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.PLATFORM_VERSION, verData.ToString(), false));
                    }
                }

                // SKU CHECK
                var platformBrand = (PLATFORM_BRAND_TYPE)Enum.Parse(typeof(PLATFORM_BRAND_TYPE), skuStatus.ToString());
                // The SKU status is converted through its text, so the returned value must match a
                // PLATFORM_BRAND_TYPE member; Enum.Parse throws on an unknown name, and
                // RunPreCheck's catch then reports ALLFAIL.
                switch (platformBrand)
                {
                    case PLATFORM_BRAND_TYPE.BRAND_TYPE_CONSUMER:
                        if (!Common.CPUUtils.IsIclCPU())
                        {
                            AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_CONSUMER, false),
                                                 new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_CONSUMER_NOT_SUPPORTED, true));
                        }
                        else
                        {
                            AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.PLATFORM_TYPE, OutputMessages.STR_CONSUMER, false));
                        }
                        break;
                    case PLATFORM_BRAND_TYPE.BRAND_TYPE_CORPORATE:
                        {
                            bool hasVPro = PlatformDetectionWrapper.IsPlatformVpro0();
                            string brandMessage = OutputMessages.STR_CORPORATE;
                            if (hasVPro)
                            {
                                brandMessage = OutputMessages.STR_CORPORATE_VPRO;
                            }
                            AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.PLATFORM_TYPE, brandMessage, false));
                        }
                        break;
                    case PLATFORM_BRAND_TYPE.BRAND_TYPE_NOT_ELEVATED:
                        AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_UNKNOWN, false),
                                             new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_NOT_ELEVATED, true));
                        break;
                    case PLATFORM_BRAND_TYPE.BRAND_TYPE_MEI_NOT_INSTALLED:
                    case PLATFORM_BRAND_TYPE.BRAND_TYPE_UNKNOWN_ERROR:
                        AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_UNKNOWN, false),
                                             new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.PLATFORM_TYPE, OutputMessages.STR_MISSING_ME_DEPENDENCY, true));
                        break;
                }

                if (platformBrand != PLATFORM_BRAND_TYPE.BRAND_TYPE_CORPORATE)
                {
                    // Reduces to: set the bit unless the brand is corporate, or consumer on a CPU
                    // for which IsIclCPU is true. So NOT_ELEVATED, MEI_NOT_INSTALLED and
                    // UNKNOWN_ERROR all set it, matching the error messages added above.
                    if (platformBrand != PLATFORM_BRAND_TYPE.BRAND_TYPE_CONSUMER || (platformBrand == PLATFORM_BRAND_TYPE.BRAND_TYPE_CONSUMER && !Common.CPUUtils.IsIclCPU()))
                        ResultCode |= CheckType.PLATFORM_TYPE;
                }
            }
        }

        /// <summary>
        /// Only the TLS capability is checked, in three steps: the interface must be installed,
        /// then the capability supported, then enabled. Since this runs before isSupported is
        /// sampled, any failure here makes the machine NotSupported.
        /// </summary>
        private void CheckCapabilities()
        {
            // Checking capabilities.
            if (!PlatformDetectionWrapper.IsMeiInstalled())
            {
                // Returning early skips the capability queries, which need the interface.
                ResultCode |= CheckType.TLS_STATUS;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.TLS_STATUS, OutputMessages.STR_UNKNOWN, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.TLS_STATUS, OutputMessages.STR_TLS_MISSING_ME_DEPENDENCY, true));
                return;
            }

            // Not supported is tested before not enabled, so the detail names the first missing
            // step.
            if (PlatformDetectionWrapper.IsCapabilitySupported(PlatformDetectionWrapper.CAPABILITY_TYPE.CAPABILITY_TYPE_TLS) == false)
            {
                ResultCode |= CheckType.TLS_STATUS;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.TLS_STATUS, OutputMessages.STR_UNKNOWN, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.TLS_STATUS, OutputMessages.STR_TLS_NOT_SUPPORTED, true));
            }
            else if (PlatformDetectionWrapper.IsCapabilityEnabled(PlatformDetectionWrapper.CAPABILITY_TYPE.CAPABILITY_TYPE_TLS) == false)
            {
                ResultCode |= CheckType.TLS_STATUS;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.TLS_STATUS, OutputMessages.STR_DISABLED, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.TLS_STATUS, OutputMessages.STR_TLS_NOT_ENABLED, true));
            }
            else
            {
                AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.TLS_STATUS, OutputMessages.STR_ENABLED, false));
            }
        }

        /// <summary>
        /// When the version query fails, the result falls back to whether three services can be
        /// found; when it succeeds, the version is compared to the configured minimum.
        /// </summary>
        private void CheckMESoftware()
        {
            // Check the ME Version
            PlatformDetectionWrapper.VersionStruct meSoftwareStruct = new PlatformDetectionWrapper.VersionStruct();
            // meSoftwareStruct is read only when this status is true.
            var meSoftwareStatus = PlatformDetectionWrapper.GetMESoftwareVersion(ref meSoftwareStruct);
            if (!meSoftwareStatus)
            {
                // Each missing service adds ME_SOFTWARE plus its own status bit, e.g. a missing
                // LMS service alone gives 0x2 | 0x1000.
                if (!Common.ServiceUtilities.queryService("LMS", true))
                {
                    ResultCode |= CheckType.ME_SOFTWARE | CheckType.LMS_STATUS;
                }
                if (!Common.ServiceUtilities.queryService("Intel(R) Capability Licensing Service TCP IP Interface", false))
                {
                    ResultCode |= CheckType.ME_SOFTWARE | CheckType.ICLS_STATUS;
                }
                if (!Common.ServiceUtilities.queryKernelService("MEIx64", true))
                {
                    ResultCode |= CheckType.ME_SOFTWARE | CheckType.MEI_STATUS;
                }

                // Tests the shared ResultCode; ME_SOFTWARE can only have been set by the service
                // queries just above, because no earlier check sets it.
                if (0 != (ResultCode & CheckType.ME_SOFTWARE))
                {
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.ME_SOFTWARE, OutputMessages.STR_MISSING_COMPONENTS, false),
                                         new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.ME_SOFTWARE, OutputMessages.STR_MESW_COMPONENT_MISSING, true));
                }
                else
                {
                    // All three services were found, so this reports installed even though no
                    // version could be read.
                    AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.ME_SOFTWARE, OutputMessages.STR_INSTALLED, false));
                }
            }
            else if (meSoftwareStruct.Version < PreCheckConfig.MESoftwareVersion)
            {
                // Strictly below the configured minimum fails; an equal version passes.
                ResultCode |= CheckType.ME_SOFTWARE;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.ME_SOFTWARE, meSoftwareStruct.Version.ToString(), false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.ME_SOFTWARE, String.Format(OutputMessages.STR_VERSION_ME_SOFTWARE_LOW, PreCheckConfig.MESoftwareVersion.ToString()), true));
            }
            else
            {
                AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.ME_SOFTWARE, meSoftwareStruct.Version.ToString(), false));
            }

        }
        /// <summary>
        /// An empty CPU string means the query failed. Otherwise the pre-production test comes
        /// first, so a pre-production CPU gets a warning with no CPU_TYPE bit even if IsGoodCPU
        /// would also accept it.
        /// </summary>
        private void PerformCPUCheck()
        {
            // Perform the CPU Type check and process any results.
            var cpuString = PlatformDetectionWrapper.GetIntelCPUType();
            if (String.IsNullOrEmpty(cpuString))
            {
                ResultCode |= CheckType.CPU_TYPE;
                AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.CPU_TYPE, OutputMessages.STR_UNKNOWN, false),
                                     new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.CPU_TYPE, OutputMessages.STR_CPU_WMI_FAIL, true));
            }
            else
            {
                // Order matters: swapping these tests would turn the pre-production warning into a
                // plain success for CPUs that both tests accept.
                if (Common.CPUUtils.IsPreProductionCPU(cpuString))
                {
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Warning, CheckType.CPU_TYPE, cpuString, false),
                                            new PreCheckOutputMessage(PreCheckOutputMessage.Type.Warning, CheckType.CPU_TYPE, OutputMessages.STR_VERSION_CPU_TYPE_WARNING, true));
                }
                else if (Common.CPUUtils.IsGoodCPU(cpuString))
                {
                    AddMessage(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Success, CheckType.CPU_TYPE, cpuString, false));
                }
                else
                {
                    ResultCode |= CheckType.CPU_TYPE;
                    AddMessageWithDetail(new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.CPU_TYPE, cpuString, false),
                                            new PreCheckOutputMessage(PreCheckOutputMessage.Type.Error, CheckType.CPU_TYPE, OutputMessages.STR_CPU_NOT_SUPPORTED, true));
                }
            }
        }
        #endregion
        /// <summary>
        /// Reads the named file with read access and read sharing, and deserializes it into a
        /// configuration. A missing file or invalid XML throws to the caller.
        /// </summary>
        static public PreCheckConfiguration LoadConfigFile(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PreCheckConfiguration));
            // Read the config file
            FileStream filestream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The stream is closed only after deserialization returns.
            var config = (PreCheckConfiguration)serializer.Deserialize(filestream);
            filestream.Close();
            return config;
        }
        /// <summary>
        /// Deserializes a configuration from an XML string; the using block disposes the reader, so
        /// the explicit Close is redundant but harmless.
        /// </summary>
        static public PreCheckConfiguration LoadConfigFileXml(String xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PreCheckConfiguration));
            using (TextReader reader = new StringReader(xml))
            {
                PreCheckConfiguration result = (PreCheckConfiguration)serializer.Deserialize(reader);
                reader.Close();
                return result;
            }
        }

        /// <summary>
        /// Embedded resource names are prefixed with "PreCheckLibrary.", so "PreCheckConfig.xml" is
        /// looked up as "PreCheckLibrary.PreCheckConfig.xml" in the assembly that defines this
        /// object's runtime type.
        /// </summary>
        private string GetResourceTextFile(string filename)
        {
            string result = string.Empty;

            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws ArgumentNullException.
            using (Stream stream = this.GetType().Assembly.
                       GetManifestResourceStream("PreCheckLibrary." + filename))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }
            return result;
        }

        /// <summary>
        /// The fallback configuration used when neither a file name nor inline XML was supplied; it
        /// reads the embedded XML as text, then deserializes it like LoadConfigFileXml does.
        /// </summary>
        private PreCheckConfiguration LoadConfigFileFromResource()
        {
            var xmlFile = GetResourceTextFile("PreCheckConfig.xml");
            PreCheckConfiguration result = null;

            XmlSerializer serializer = new XmlSerializer(typeof(PreCheckConfiguration));

            using (TextReader reader = new StringReader(xmlFile))
            {
                result = (PreCheckConfiguration)serializer.Deserialize(reader);
                reader.Close();
            }

            return result;
        }

        private enum risks
        {
            UNSET,
            NOTVULNERABLE,
            DISCOVERY_VULNERABLE_PATCHED,
            DISCOVERY_UNKNOWN,
            HECI_NOT_INSTALLED,
            HECI_ERROR,
            DISCOVERY_VULNERABLE_NOT_PATCHED,
        }

        /// <summary>
        /// Target of the name-based conversion in CheckME: the negative values are failure states,
        /// 0 is consumer and 1 is corporate, and only corporate, or consumer on a matching CPU,
        /// leaves PLATFORM_TYPE unset.
        /// </summary>
        private enum PLATFORM_BRAND_TYPE
        {
            BRAND_TYPE_UNKNOWN_ERROR = -3,
            BRAND_TYPE_NOT_ELEVATED = -2,
            BRAND_TYPE_MEI_NOT_INSTALLED = -1,
            BRAND_TYPE_CONSUMER = 0,
            BRAND_TYPE_CORPORATE = 1,
        }
    }
}
