using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using PETSServicesCommon;
using Utils.OSUtilities;

namespace PETSServicesServer
{
    /// <summary>
    /// The OS utilities service as the console's WCF contract (IOSUtilities) asks it.
    /// </summary>
    public partial class OSUtilities : IOSUtilities
    {
        private static readonly emptyrequest Empty = new emptyrequest();

        DateTime IOSUtilities.LastBootTime => DateTime.Parse(LastBootTime(Empty, null).Result.ParameterValue);

        string IOSUtilities.ECFWVersion => GetECFWVersion();

        string IOSUtilities.CheckSysScopeAvailablity() => CheckSysScopeAvailablity(Empty, null).Result.ParameterValue;

        string IOSUtilities.GetSysScopeInfo()
        {
            var response = GetSysScopeInfo(new BoolParameter(), null).Result;
            if (!string.IsNullOrEmpty(response.ErrorMessage))
            {
                throw new Exception(response.ErrorMessage);
            }
            return response.SysScopeInfo;
        }

        OSInfo IOSUtilities.GetOSInfo()
        {
            return new OSInfo
            {
                ECFWVersion = GetECFWVersion(),
                OSEdition = GetOSInfo(OSEDITION),
                OSVersion = GetOSInfo(OSVERSION),
                OSArchitecture = GetOSInfo("OSArchitecture"),
                BuildNumber = GetOSInfo("BuildNumber"),
                BuildType = GetOSInfo("BuildType"),
                CreationClassName = GetOSInfo("CreationClassName"),
                CSCreationClassName = GetOSInfo("CSCreationClassName"),
                FreePhysicalMemory = GetOSInfo("FreePhysicalMemory"),
                FreeVirtualMemory = GetOSInfo("FreeVirtualMemory"),
                LastBootUpTime = GetOSInfo("LastBootUpTime"),
                LocalDateTime = GetOSInfo("LocalDateTime"),
                IsPrimary = GetOSInfo("Primary"),
                TotalVirtualMemorySize = GetOSInfo("TotalVirtualMemorySize"),
                TotalVisibleMemorySize = GetOSInfo("TotalVisibleMemorySize"),
                ServicePackMajorVersion = GetOSInfo("ServicePackMajorVersion"),
                ServicePackMinorVersion = GetOSInfo("ServicePackMinorVersion"),
                CSDVersion = GetOSInfo("CSDVersion"),
                SystemDirectory = GetOSInfo("SystemDirectory")
            };
        }

        void IOSUtilities.SetLocalAgentTime(string consoleTimeZone, DateTime consoleDateTime)
        {
            SetLocalAgentTime(new SetLocalAgentTimeRequest { ConsoleTimeZone = consoleTimeZone ?? string.Empty, ConsoleDateTime = consoleDateTime.ToString(CultureInfo.InvariantCulture) }, null).Wait();
        }

        Version IOSUtilities.GetWLANDriverVersion() => new Version(GetWLANDriverVersion(Empty, null).Result.ParameterValue);

        /// <summary>
        /// Creates an empty text file and opens it in Notepad for the person at the SUT; gives its path.
        /// </summary>
        string IOSUtilities.CreateAndOpenTXTFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(path, string.Empty);
            Process.Start("notepad.exe", "\"" + path + "\"");
            return path;
        }

        /// <summary>
        /// Closes the Notepad window of the file and gives what was typed into it.
        /// </summary>
        string IOSUtilities.ReadAndCloseTXTFile(string path)
        {
            foreach (var notepad in Process.GetProcessesByName("notepad"))
            {
                if (notepad.MainWindowTitle.StartsWith(Path.GetFileName(path)))
                {
                    notepad.CloseMainWindow();
                    notepad.WaitForExit(5000);
                }
            }
            return File.ReadAllText(path);
        }
    }
}
