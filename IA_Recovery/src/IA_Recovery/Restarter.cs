/*
 * Restart recovers the Intel Authenticate stack and builds a text report along the way. It first
 * hooks assembly resolution and unhandled-exception handling, then checks for JHI.dll and starts a
 * console dot ticker. Next it dumps registry keys from both the 32-bit and 64-bit views and
 * queries both IPT providers in a background task. It then clears and reinstalls each applet in a
 * second background task, and restarts the services and the monitor process. Every step appends to
 * one static log string that all tasks share and that Log exposes. The handlers must be registered
 * before any code loads the embedded assemblies.
 */
namespace IA_Recovery
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Security.Principal;
    using System.ServiceProcess;
    using System.Linq;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Security.Cryptography.X509Certificates;

    class Restarter
    {
        /// <summary>
        /// Prefix for manifest resource names; an assembly named "JhiSharp" resolves to the
        /// resource "IA_Recovery.Embedded.JhiSharp.dll".
        /// </summary>
        private const string EmbeddedResourcePath = "IA_Recovery.Embedded";
        public const string intelEnhancedProviderName = "Intel IPT CSP - Non-Exportable Keys";
        public const string intelSecureProviderName = "Intel IPT CSP - Exportable Keys";

        /// <summary>
        /// Applet GUIDs without dashes, paired with display names and processed in this order; each
        /// pair goes to an uninstaller constructor as (GUID, name).
        /// </summary>
        private static readonly List<KeyValuePair<string, string>> AppletTypes = new List<KeyValuePair<string, string>>()
        {
            // Pairs: GUID, Name.
            new KeyValuePair<string, string>("FAA5DB69EB0545F0AD48079B456986EA", "Authenticate Applet"),
            new KeyValuePair<string, string>("6B68CCE256EC4B18984ED8D39B78758F", "PTD Factor Applet"),
            new KeyValuePair<string, string>("E7E78D51C0484082A235195BDAA0473F", "Non-Exportable IPT PKI Applet"),
            new KeyValuePair<string, string>("90167A3CBA954053A034A699457949C7", "Exportable IPT PKI Applet"),
            new KeyValuePair<string, string>("A68C19E7A2D140E9A716B537F9C568AC", "Hub Applet(Probebly not found)"),
            new KeyValuePair<string, string>("4A8C2F7B24F84588A229EED808EF75A3", "Satellite 1 Applet(Probebly not found)"),
            new KeyValuePair<string, string>("4A8C2F7A24F74587A228EED808EF75A2", "Satellite 0 Applet(Probebly not found)"),
            new KeyValuePair<string, string>("535EA12BFFC84F89B9750818A53D163B", "Old IPT PKI Applet(Probebly not found)"),
        };

        /// <summary>
        /// Three subkey paths, each paired once with the 32-bit and once with the 64-bit HKLM view,
        /// so the same data is dumped per view.
        /// </summary>
        private static readonly List<KeyValuePair<string, RegistryKey>> Registrys = new List<KeyValuePair<string, RegistryKey>>()
        {
            new KeyValuePair<string, RegistryKey>(@"SOFTWARE\Policies\Intel\Intel IPT with PKI", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)),
            new KeyValuePair<string, RegistryKey>(@"SOFTWARE\Intel\Intel Authenticate\Engine", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)),
            new KeyValuePair<string, RegistryKey>(@"SOFTWARE\Intel\Services", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)),
            new KeyValuePair<string, RegistryKey>(@"SOFTWARE\Policies\Intel\Intel IPT with PKI", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)),
            new KeyValuePair<string, RegistryKey>(@"SOFTWARE\Intel\Intel Authenticate\Engine", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)),
            new KeyValuePair<string, RegistryKey>(@"SOFTWARE\Intel\Services", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
        };

        /// <summary>
        /// Static, so report text from every Restarter instance, background task and AddToLog call
        /// collects in one string.
        /// </summary>
        private static string log = string.Empty;
        private static Action stopAction;
        private static Action startAction;

        public static string Log { get { return log; } }
        /// <summary>
        /// Appends verbatim; callers must include their own newline.
        /// </summary>
        public static void AddToLog(string entry)
        {
            log += entry;
        }

        /// <summary>
        /// Returns if currently running with elevated permissions.
        /// </summary>
        internal static bool IsElevated
        {
            get
            {
                var identity = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(identity);

                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public void Restart()
        {
            // Registered before anything touches the JHI wrappers so missing assemblies come from
            // embedded resources; each Restart call adds another subscription.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(JhiAssemblyResoveHandler);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DllNotFoundExceptionHandler);
            // A missing JHI.dll is only reported, with the log so far flushed to Logger; the
            // recovery steps still run.
            string jhiIasoComDllPath = Path.Combine(LogRetriever.ProgramFilesX86Str(), "Intel\\Intel(R) Management Engine Components\\DAL\\JHI.dll");
            if (!File.Exists(jhiIasoComDllPath))
            {
                log += String.Format("Error: The \"Intel(R) Management Engine Components\" files are missing from their folder (tested for \"{0}\"), please verify they exist or reinstall them.\n", jhiIasoComDllPath);    
                Logger.Instance.AddEntry(log);
            }
            log += String.Format("Restarting... {0}\n", DateTime.Now.ToString());
            Console.Write("\nRestarting...");
            // Running this first thread so we'll have a "progress bar" until the app restarts.
            CancellationTokenSource cts = new CancellationTokenSource();
            CancellationToken ct = cts.Token;
            // Prints one dot per second until cts is cancelled after the services restart;
            // cancellation is checked only between sleeps.
            Task.Run(() =>
            {
                while (true) 
                {
                    // Other way of killing a task.
                    if (ct.IsCancellationRequested) 
                    {
                        return;
                    }
                    Console.Write(".");
                    System.Threading.Thread.Sleep(1000);
                }
            }, ct);
            // Each block is prefixed with its registry view, so the 32-bit and 64-bit dumps of the
            // same path can be told apart.
            foreach (KeyValuePair<string, RegistryKey> regData in Registrys)
            {
                log += "Reg View: " + regData.Value.View + "\n" + AdministrativeUninstaller.GetRegData(regData.Key, regData.Value);
            }

            // Applied separately to each task, so the two waits can take up to 30 seconds
            // together. A timed-out task is not stopped and may still append to log later.
            Int32 maxWaitTime = 15000;
            Task tProv;
            Task tApplets;
            // Queries both provider names, the non-exportable one first.
            tProv = Task.Factory.StartNew(() =>
            {
                log += AdministrativeUninstaller.GetProvParamData(Restarter.intelEnhancedProviderName);
                log += AdministrativeUninstaller.GetProvParamData(Restarter.intelSecureProviderName);

            });
            if (!tProv.Wait(maxWaitTime))
            {
                log += ("Testing the IPT with PKI timed out, probably JHI hanged!\n");
            }
            
            // We're running this thread first, so the applets uninstall will restart the service which should help clearing the app's loaded context.
            tApplets = Task.Factory.StartNew(() =>
            {
                // Each applet has its own try block, so one failure is logged and the loop moves
                // on. An applet is reinstalled only when ClearApplet returns true. If an exception
                // is thrown, that uninstaller's own log is lost.
                foreach (KeyValuePair<string, string> appletType in AppletTypes)
                {
                    try
                    {
                        log += string.Format("\n{0}...\n", appletType.Value);
                        AppletUninstaller appletUninstaller;
                        // Checked for each applet: an administrator token gets
                        // AdministrativeUninstaller, any other the base AppletUninstaller.
                        if (IsElevated)
                        {
                            appletUninstaller = new AdministrativeUninstaller(appletType.Key, appletType.Value);
                        }
                        else
                        {
                            appletUninstaller = new AppletUninstaller(appletType.Key, appletType.Value);
                        }
                        if (appletUninstaller.ClearApplet())
                        {
                            appletUninstaller.InstallApplet();
                        }
                        log += appletUninstaller.log;
                    }
                    catch (Exception ex)
                    {
                        log += string.Format("{0}\n", ex.Message);
                    }
                    // One extra dot per applet, on top of the ticker's.
                    Console.Write(".");
                }
            });
            if (!tApplets.Wait(maxWaitTime))
            {
                log += "Clearing the applets from DAL timed out, probably JHI hanged!\n";
            }

            log += "\n";
            // Runs whether or not either wait timed out.
            RestartProcess();
            // The ticker may be mid-sleep and print one more dot before it returns.
            cts.Cancel();
            Thread.Sleep(100);
            Console.WriteLine("Completed!");
        }

        /// <summary>
        /// Assembly resolver for JHI for internal DLL's.
        /// </summary>
        private static Assembly JhiAssemblyResoveHandler(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name).Name;
            var resourceName = EmbeddedResourcePath + "." + assemblyName + ".dll";

            using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // The message is fixed, whatever assembly was actually requested.
                if (resource == null)
                {
                    throw new ApplicationException("Failed to load JhiSharp.dll");
                }
                // Loads from a byte array, so no file needs to exist on disk.
                var buffer = new byte[resource.Length];
                resource.Read(buffer, 0, buffer.Length);
                return Assembly.Load(buffer);
            }
        }

        /// <summary>
        /// Handles DLL not found exceptions.
        /// </summary>
        private static void DllNotFoundExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            object e = args.ExceptionObject;
            // Other exception types are not handled here and keep the default unhandled behaviour.
            if (e is DllNotFoundException)
            {
                // The exception is thrown in finalize of object of JhiSharp.
                // This would be the reason for not working DLL.
                log += String.Format("{0}\n", "Caught DLL not found exception (likely from the JhiSharp finalize). Exception contents:\n\n" + e);
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Restart all relevant Authenticate processes and services.
        /// </summary>
        private static void RestartProcess()
        {
            // Restarted in a fixed order (ibtsiva, jhi_service, IntelAuthenticateEngine,
            // IAClientService), then the IAMonitor process; each result string goes to Logger.
            Logger.Instance.AddEntry(AdministrativeUninstaller.RestartService("ibtsiva"));

            Logger.Instance.AddEntry(AdministrativeUninstaller.RestartService("jhi_service"));


            Logger.Instance.AddEntry(AdministrativeUninstaller.RestartService("IntelAuthenticateEngine"));

            Logger.Instance.AddEntry(AdministrativeUninstaller.RestartService("IAClientService"));

            AdministrativeUninstaller.RestartProcess("IAMonitor",
                                                     LogRetriever.IAMonitorExePath,
                                                     true);
        }
    }
}
