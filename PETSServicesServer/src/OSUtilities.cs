/*
 * Answers gRPC queries about the host machine and can set its clock and time zone. The queries
 * cover boot time, OS edition, version and bitness, the embedded controller firmware version, the
 * highest file version among drivers whose name starts with netw, and SysScope output. Most
 * handlers build one response message, fill a single string field and return an already-completed
 * task, so nothing is awaited. The WMI helpers return "N/A" on failure instead of throwing.
 * SetLocalAgentTime and GetWLANDriverVersion catch their exceptions, so those paths never surface
 * a gRPC error.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Grpc.Core;
using System.Management;
using System.Diagnostics;
using Microsoft.Win32;
using Google.Protobuf.WellKnownTypes;
using Utils;
using PETSServicesCommon;
using OSUtils;
using log4net;
using Intel.PeTS.TDK;

namespace PETSServicesServer
{
    public partial class OSUtilities : OSUtilitiesService.OSUtilitiesServiceBase
    {
        static ILog _logger = LogManager.GetLogger(typeof(OSUtilities));

        [DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        public static extern bool SetSystemTime(ref SYSTEMTIME st);

        /// <summary>
        /// Returns milliseconds since the system started as a 64-bit count, so it does not wrap
        /// after about 49.7 days the way the 32-bit GetTickCount does.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern ulong GetTickCount64();

        /// <summary>
        /// Managed mirror of the Win32 SYSTEMTIME structure, passed to SetSystemTime as eight
        /// sequential 16-bit values. The field order must stay exactly as declared for the
        /// marshalled layout to match.
        /// </summary>
        public struct SYSTEMTIME
        {
            public short Year;
            public short Month;
            public short DayOfWeek;
            public short Day;
            public short Hour;
            public short Minute;
            public short Second;
            public short Milliseconds;
        }

        /// <summary>
        /// Gives uptime in milliseconds from GetTickCount64 where kernel32 exists, otherwise from
        /// the Stopwatch timestamp scaled by Frequency. For example, a timestamp of 50,000,000 at
        /// 10,000,000 ticks per second gives 5,000 ms.
        /// </summary>
        private static double MillisecondsSinceBoot()
        {
            try
            {
                return GetTickCount64();
            }
            catch (Exception e) when (e is EntryPointNotFoundException || e is DllNotFoundException)
            {
                // Not Windows: the monotonic clock counts from boot too.
                return Stopwatch.GetTimestamp() * 1000.0 / Stopwatch.Frequency;
            }
        }

        public override Task<stringparameter> LastBootTime(emptyrequest request, ServerCallContext context)
        {
            stringparameter result = new stringparameter();
            // Boot time is local now minus uptime: at 10:00:00 with 3,600,000 ms of uptime the
            // result is 09:00:00. It is formatted with the server's current culture.
            DateTime bootTime = DateTime.Now;
            bootTime = bootTime.AddMilliseconds(-MillisecondsSinceBoot());

            result.ParameterValue = bootTime.ToString();
            return Task.FromResult(result);
        }

        public override Task<stringparameter> CheckSysScopeAvailablity(emptyrequest request, ServerCallContext context)
        {
            stringparameter sysScopeAvailable = new stringparameter();
            // A fresh SysScope is created per request, so availability is checked on each call
            // rather than cached.
            SysScope sysScope = new SysScope();
            sysScopeAvailable.ParameterValue = sysScope.IsAvailable ? "Available" : "Not Available";
            return Task.FromResult(sysScopeAvailable);
        }

        public override Task<GetSysScopeInfoResponse> GetSysScopeInfo(BoolParameter request, ServerCallContext context)
        {
            GetSysScopeInfoResponse result = new GetSysScopeInfoResponse();
            // Both fields start empty so every early return sends defined strings; success is
            // signalled by an empty ErrorMessage together with filled SysScopeInfo.
            result.ErrorMessage = string.Empty;
            result.SysScopeInfo = string.Empty;

            SysScope sysScope = new SysScope();
            if (!sysScope.IsAvailable)
            {
                result.ErrorMessage = "System scope tool is either not installed or not running on the SUT.";
                _logger.Error("System scope tool is either not installed or not running on the SUT.");
                return Task.FromResult(result);
            }

            string returnedString, errorString;
            // The IsWCOS flag is passed through unchanged; only the boolean result and
            // returnedString decide the reply.
            bool res = sysScope.GetInfo(request.IsWCOS, out returnedString, out errorString);

            _logger.Info(string.Format("res returned from _sysscope.GetInfo() : {0} ", res));
            if (!res)
            {
                result.ErrorMessage = "System Scope tool Failed to run.";
                _logger.Error("System Scope tool Failed to run.");
                return Task.FromResult(result);
            }

            result.SysScopeInfo = returnedString;

            return Task.FromResult(result);
        }

        public override Task<stringparameter> ECFWVersion(emptyrequest request, ServerCallContext context)
        {
            return Task.FromResult(
                new stringparameter { ParameterValue = GetECFWVersion() });
        }

        public override Task<stringparameter> OSEdition(emptyrequest request, ServerCallContext context)
        {
            return Task.FromResult(
                new stringparameter { ParameterValue = GetOSInfo(OSEDITION) });
        }

        public override Task<stringparameter> OSVersion(emptyrequest request, ServerCallContext context)
        {
            stringparameter result = new stringparameter();
            Version version = OsVersion.GetOsVersion();

            // Only Major, Minor and Build are sent, so a version such as 10.0.19045.3570 is
            // reported as 10.0.19045.
            result.ParameterValue = string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);

            return Task.FromResult(result);
        }

        public override Task<stringparameter> OsBits(emptyrequest request, ServerCallContext context)
        {
            stringparameter Result = new stringparameter();

            // This reflects the operating system, not the process, so a 32-bit server process on
            // 64-bit Windows still reports 64.
            if (Environment.Is64BitOperatingSystem)
            {
                Result.ParameterValue = "64";
            }
            else
            {
                Result.ParameterValue = "32";
            }

            return Task.FromResult(Result);
        }

        public override Task<emptyresponse> SetLocalAgentTime(SetLocalAgentTimeRequest request, ServerCallContext context)
        {
            try
            {
                // Invariant-culture parsing keeps the console's date text independent of this
                // host's regional settings. A string without an offset has unspecified kind, which
                // ToUniversalTime treats as local time.
                DateTime timeConsoleDateTime = DateTime.Parse(request.ConsoleDateTime, CultureInfo.InvariantCulture);
                DateTime timeAgentDateTimeUTC = timeConsoleDateTime.ToUniversalTime();
                _logger.Info("SetLocalAgentTime consoleDateTime: " + timeConsoleDateTime.ToString());

                // SetSystemTime takes UTC, so every field comes from the converted value;
                // DayOfWeek is left at zero.
                SYSTEMTIME sysTimeAgentDateTimeUTC = new SYSTEMTIME();
                sysTimeAgentDateTimeUTC.Year = (short)timeAgentDateTimeUTC.Year;
                sysTimeAgentDateTimeUTC.Month = (short)timeAgentDateTimeUTC.Month;
                sysTimeAgentDateTimeUTC.Day = (short)timeAgentDateTimeUTC.Day;
                sysTimeAgentDateTimeUTC.Hour = (short)timeAgentDateTimeUTC.Hour;
                sysTimeAgentDateTimeUTC.Minute = (short)timeAgentDateTimeUTC.Minute;
                sysTimeAgentDateTimeUTC.Second = (short)timeAgentDateTimeUTC.Second;
                sysTimeAgentDateTimeUTC.Milliseconds = (short)timeAgentDateTimeUTC.Millisecond;
                SetSystemTime(ref sysTimeAgentDateTimeUTC);

                CMD cmd = new CMD();

                string output, errOutput;

                string workExecutableMachinePath = @"C:\Windows\system32";
                // Embedded double quotes are stripped because the zone name is wrapped in quotes
                // in the tzutil argument. For example, Pacific Standard Time becomes /s "Pacific
                // Standard Time".
                string timeZone = (request.ConsoleTimeZone ?? string.Empty).Replace("\"", string.Empty);
                // The clock is set before the zone changes. Because the clock was written in UTC,
                // switching zones afterwards shifts only the local reading, not the instant.
                cmd.RunCommandLine(workExecutableMachinePath, "tzutil.exe",
                    string.Format("/s \"{0}\"", timeZone), null, out output, out errOutput);

                _logger.Info("SetLocalAgentTime stdOutput: " + output);
                _logger.Info("SetLocalAgentTime errOutput: " + errOutput);
            }
            catch (Exception ex)
            {
                // Any failure, including a parse error, is logged only at debug level, and the RPC
                // still returns an empty response.
                if (_logger.IsDebugEnabled)
                {
                    _logger.DebugFormat("--> Set Local Agent Time same as Console: {0}", ex.Message);
                }
            }
            return Task.FromResult(new emptyresponse());
        }

        public override Task<stringparameter> GetWLANDriverVersion(emptyrequest request, ServerCallContext context)
        {
            stringparameter result = new stringparameter();
            _logger.DebugFormat("Started GetWLANDriverVersion()");

            string wifiDriverName = "netw";
            Version lastGreaterVersion = null;

            try
            {
                using (var searcher = new ManagementObjectSearcher(
                string.Format("SELECT PathName FROM Win32_SystemDriver where name like \"{0}%\"", wifiDriverName)))
                {

                    foreach (ManagementObject objMgt in searcher.Get())
                    {
                        var path = objMgt["PathName"];
                        // Entries whose PathName is null are skipped rather than compared.
                        if (path != null)
                        {
                            _logger.DebugFormat("path:{0}", path);
                            var fileVersion = FileSystemUtils.GetFileVersion(path.ToString());
                            _logger.DebugFormat("fileVersion:{0}", fileVersion);

                            // Version throws on a malformed string; that ends the loop and leaves
                            // ParameterValue unset through the catch below.
                            var currentFileVersion = new Version(fileVersion);

                            // Version compares component by component numerically, so 10.0 ranks
                            // above 9.9 even though string comparison would order them the other
                            // way.
                            if (lastGreaterVersion == null || lastGreaterVersion < currentFileVersion)
                            {
                                _logger.DebugFormat("currentFileVersion:{0}", currentFileVersion);
                                lastGreaterVersion = currentFileVersion;
                                _logger.DebugFormat("lastGreaterVersion:{0}", lastGreaterVersion);
                            }

                        }
                    }

                }

                result.ParameterValue = lastGreaterVersion.ToString();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }

            _logger.DebugFormat("Finished GetWLANDriverVersion()");
            return Task.FromResult(result);
        }

        private readonly string OSVERSION = "Version";
        /// <summary>
        /// Win32_OperatingSystem property name that OSEdition passes to GetOSInfo.
        /// </summary>
        private readonly string OSEDITION = "Caption";

        private string GetECFWVersion()
        {
            string ECFWVersion = string.Empty;
            try
            {
                using (ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS"))
                {
                    ManagementObjectCollection result = query.Get();
                    // Both values stay zero if the query returns no rows, which maps to N/A below;
                    // if several rows come back, the last one wins.
                    byte EmbeddedControllerMajorVersion = 0; byte EmbeddedControllerMinorVersion = 0;

                    foreach (ManagementObject mgmtObj in result)
                    {
                        // The unboxing casts need the WMI values to arrive boxed as byte. A null
                        // or differently typed value throws, and the catch turns that into N/A.
                        EmbeddedControllerMajorVersion = (byte)mgmtObj["EmbeddedControllerMajorVersion"];
                        EmbeddedControllerMinorVersion = (byte)mgmtObj["EmbeddedControllerMinorVersion"];
                    }
                    if (EmbeddedControllerMajorVersion == 0 && EmbeddedControllerMinorVersion == 0)
                    {
                        ECFWVersion = "N/A";
                    }
                    else
                    {
                        // For example, major 1 and minor 5 give 1.5.
                        ECFWVersion = string.Format("{0}.{1}", EmbeddedControllerMajorVersion, EmbeddedControllerMinorVersion);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_logger.IsErrorEnabled)
                {
                    _logger.ErrorFormat("Error: {0}, {1}", ex.Message, ex.Source);
                    if (_logger.IsDebugEnabled)
                    {
                        _logger.DebugFormat("StackTrace: {0}", ex.StackTrace);
                    }
                }

                ECFWVersion = "N/A";
            }
            return ECFWVersion;
        }

        private string GetOSInfo(string info)
        {
            string OSInfo = string.Empty;
            try
            {
                // If several instances come back, the last one's property value is kept.
                using (ManagementObjectSearcher managementSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_OperatingSystem"))
                {
                    foreach (ManagementObject queryObj in managementSearcher.Get())
                    {
                        // Convert.ToString returns an empty string for a null property, which the
                        // check below turns into N/A.
                        OSInfo = Convert.ToString(queryObj[info]);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_logger.IsErrorEnabled)
                {
                    _logger.ErrorFormat("Error: {0}, {1}", ex.Message, ex.Source);
                    if (_logger.IsDebugEnabled)
                    {
                        _logger.DebugFormat("StackTrace: {0}", ex.StackTrace);
                    }
                }
                OSInfo = "N/A";
            }

            if (string.IsNullOrEmpty(OSInfo))
            {
                OSInfo = "N/A";
            }

            return OSInfo;
        }

    }
}
