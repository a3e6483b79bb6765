namespace IA_Recovery
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.ServiceProcess;
    using System.Text;
    using Microsoft.Win32;
    using PeatTestApp;

    /// <summary>
    /// The applet clearing of an elevated run, which may also restart the DAL host service, and the
    /// administrative steps of the recovery: registry and CSP diagnostics, service and process restarts.
    /// Each step returns (or logs) a line telling what it did.
    /// </summary>
    class AdministrativeUninstaller : AppletUninstaller
    {
        private const string JhiServiceName = "jhi_service";
        private const uint CRYPT_VERIFYCONTEXT = 0xF0000000;
        private const uint PP_VERSION = 5;
        private static readonly TimeSpan ServiceTimeout = TimeSpan.FromSeconds(30);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptAcquireContext(out IntPtr hProv, string container, string provider, uint provType, uint flags);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CryptGetProvParam(IntPtr hProv, uint param, byte[] data, ref uint dataLength, uint flags);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CryptReleaseContext(IntPtr hProv, uint flags);

        public AdministrativeUninstaller(string appletId, string appletName)
            : base(appletId, appletName)
        {
        }

        /// <summary>
        /// After the applet is uninstalled, the DAL host service is restarted so that it drops the
        /// applet's loaded context before the applet is installed again.
        /// </summary>
        public override bool ClearApplet()
        {
            var cleared = base.ClearApplet();
            if (cleared)
            {
                log += RestartService(JhiServiceName);
            }
            return cleared;
        }

        /// <summary>The key's values and those of its sub-keys, one "name = value" line each.</summary>
        public static string GetRegData(string keyPath, RegistryKey baseKey)
        {
            var data = new StringBuilder();
            try
            {
                using (var key = baseKey.OpenSubKey(keyPath))
                {
                    if (key == null)
                    {
                        return string.Format("{0}: not found\n", keyPath);
                    }
                    AppendKey(key, data);
                }
            }
            catch (Exception ex)
            {
                data.AppendFormat("{0}: {1}\n", keyPath, ex.Message);
            }
            return data.ToString();
        }

        private static void AppendKey(RegistryKey key, StringBuilder data)
        {
            data.AppendFormat("{0}\n", key.Name);
            foreach (var name in key.GetValueNames())
            {
                data.AppendFormat("    {0} = {1}\n", name, key.GetValue(name));
            }
            foreach (var subKeyName in key.GetSubKeyNames())
            {
                using (var subKey = key.OpenSubKey(subKeyName))
                {
                    if (subKey != null)
                    {
                        AppendKey(subKey, data);
                    }
                }
            }
        }

        /// <summary>Whether the cryptographic provider answers, and its version.</summary>
        public static string GetProvParamData(string providerName)
        {
            try
            {
                IntPtr provider;
                if (!CryptAcquireContext(out provider, null, providerName, TestConstants.providerType, CRYPT_VERIFYCONTEXT))
                {
                    return string.Format("Provider {0}: no context, {1}\n", providerName, (TestConstants.ErrorCodes)Marshal.GetLastWin32Error());
                }
                try
                {
                    var version = new byte[4];
                    var length = (uint)version.Length;
                    if (!CryptGetProvParam(provider, PP_VERSION, version, ref length, 0))
                    {
                        return string.Format("Provider {0}: no version, {1}\n", providerName, (TestConstants.ErrorCodes)Marshal.GetLastWin32Error());
                    }
                    return string.Format("Provider {0}: version {1}.{2}\n", providerName, version[1], version[0]);
                }
                finally
                {
                    CryptReleaseContext(provider, 0);
                }
            }
            catch (Exception ex)
            {
                return string.Format("Provider {0}: {1}\n", providerName, ex.Message);
            }
        }

        public static string RestartService(string serviceName)
        {
            return StopService(serviceName) + StartService(serviceName);
        }

        public static string StopService(string serviceName)
        {
            return Execute(serviceName, service => new StopServiceCommandExecutor(service));
        }

        public static string StartService(string serviceName)
        {
            return Execute(serviceName, service => new StartServiceCommandExecutor(service));
        }

        /// <summary>
        /// Runs the command when the service is in the state it expects, and waits for the state it
        /// should reach.
        /// </summary>
        private static string Execute(string serviceName, Func<ServiceController, IServiceCommandExecutor> commandFor)
        {
            try
            {
                using (var service = new ServiceController(serviceName))
                {
                    var command = commandFor(service);
                    if (service.Status != command.BeforeActionStatus)
                    {
                        return string.Format("Service: {0} is {1}.\n", serviceName, service.Status);
                    }
                    var result = string.Format(command.message, serviceName);
                    command.ExcuteAction();
                    service.WaitForStatus(command.AfterActionStatus, ServiceTimeout);
                    return result + "Done.\n";
                }
            }
            catch (Exception ex)
            {
                return string.Format("Service: {0}: {1}\n", serviceName, ex.Message);
            }
        }

        /// <summary>Kills the running instances of the process; returns the last one killed, else null.</summary>
        public static Process KillProcess(string processName, string exePath, bool addToLog)
        {
            Process killed = null;
            foreach (var process in Process.GetProcessesByName(processName))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit((int)ServiceTimeout.TotalMilliseconds);
                    killed = process;
                    Note(addToLog, string.Format("Process {0} ({1}) was stopped.\n", exePath, process.Id));
                }
                catch (Exception ex)
                {
                    Note(addToLog, string.Format("Process {0} was not stopped: {1}\n", exePath, ex.Message));
                }
            }
            return killed;
        }

        /// <summary>Starts the program again in place of the process that was killed.</summary>
        public static void startProcess(Process killed, string processName, string exePath, bool addToLog)
        {
            try
            {
                var started = Process.Start(exePath);
                Note(addToLog, string.Format("Process {0} ({1}) was started again as {2}.\n", processName, killed.Id, started.Id));
            }
            catch (Exception ex)
            {
                Note(addToLog, string.Format("Process {0} was not started from {1}: {2}\n", processName, exePath, ex.Message));
            }
        }

        /// <summary>Kills the process and, when one was running, starts it again.</summary>
        public static void RestartProcess(string processName, string exePath, bool addToLog)
        {
            var killed = KillProcess(processName, exePath, addToLog);
            if (killed != null)
            {
                startProcess(killed, processName, exePath, addToLog);
            }
        }

        private static void Note(bool addToLog, string entry)
        {
            if (addToLog)
            {
                Logger.Instance.AddEntry(entry);
            }
        }
    }
}
