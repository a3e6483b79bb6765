using System;
using System.Diagnostics;

namespace InstallerUtils
{
    /// <summary>
    /// Registers and removes a Windows service through the service control tool (sc.exe). Each
    /// call returns an empty string on success and the error text otherwise.
    /// </summary>
    public static class AgentServiceInstaller
    {
        public static string CreateService(string serviceName, string displayName, string executablePath)
        {
            return RunServiceControl($"create \"{serviceName}\" binPath= \"{executablePath}\" DisplayName= \"{displayName}\" start= auto");
        }

        public static string DeleteService(string serviceName)
        {
            return RunServiceControl($"delete \"{serviceName}\"");
        }

        private static string RunServiceControl(string arguments)
        {
            try
            {
                using (var process = Process.Start(new ProcessStartInfo
                {
                    FileName = "sc.exe",
                    Arguments = arguments,
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                }))
                {
                    var output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return process.ExitCode == 0 ? string.Empty : output;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
