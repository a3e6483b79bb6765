/*
 * Drives the VNC viewer used to check a KVM session. StartKVMandVNCViewer rewrites the viewer's
 * config file with host, color level, quality and log folder, starts the viewer, then polls its
 * log until a known phrase appears or five minutes pass. SetLastState classifies the log text that
 * ReadVNCViewerLogFile supplies into a VNCViewerStatus. The config step must run before any status
 * check, because it sets the log path those checks read. All state is static and shared between
 * calls, and CloseVNCViewer kills viewers and deletes the last log so the next session starts
 * without old text.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Text;
using System.Threading;
using ConfigMe.DataStructure.Blocks;
using log4net;
using Utils.PrerequesDownload;

namespace PIKVM
{
    public static class KVMUtils
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set only by ConfigureVNCViewer to the log folder plus vncviewer.log. Read by
        /// ReadVNCViewerLogFile and CloseVNCViewer.
        /// </summary>
        private static string VNCViewerLogFilePath = string.Empty;
        private static string VNCLogFileName = "vncviewer.log";
        private static string VNCViewerExecutablePath = string.Empty;
        /// <summary>
        /// This is a relative path, so it resolves against the process's current directory. The
        /// file is rewritten in place on each start.
        /// </summary>
        private const string VNCViewerConfigFilePath = @"Plugins\Me\KVM\VNCViewer.vnc";
        /// <summary>
        /// Holds the full viewer log text from the last successful read, not a logger object. It
        /// keeps its old content when a read finds no file.
        /// </summary>
        private static string logger = string.Empty;
        /// <summary>
        /// Until SetLastState first runs, this holds the enum default, which is Succeeded, the
        /// first member.
        /// </summary>
        private static VNCViewerStatus lastState;
        private const string ColorLevelLabel = "ColorLevel=";
        private const string QualityLabel = "Quality=";
        private const string HostAddressLabel = "Host=";
        private const string LogDirLabel = "LogDir=";
        private const string VNCViewerArgs = "-config";
        /// <summary>
        /// Five minutes in milliseconds. Each polling loop applies it separately, so waits across
        /// loops can add up.
        /// </summary>
        private const int Timeout = 300000;
        private const int TimeoutBeforeNextTry = 3000;
        private const int ReadLogsTimeoutBeforeNextTry = 10000;
        private const string TIMED_OUT = "Timed out waiting for a response from the computer";
        private const string SUCCEEDED = "Initialisation done";
        private const string UNSUPPORTED = "Error: 0x80862001: Unsupported or inactive display adapter";
        private const string CLOSED_REMOTELY = "The connection was closed remotely";

        public static VNCViewerStatus LastState
        {
            get { return lastState; }
            set { lastState = value; }
        }

        public static string Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        private static void ConfigureVNCViewer(string address, string logDir, ColorLevel colorLevel, bool AutoBandwidth)
        {
            // All lines are read before the writer opens, because opening the StreamWriter
            // truncates this same file.
            string[] lines = File.ReadAllLines(VNCViewerConfigFilePath);
            // The caller's int was cast to ColorLevel, so interpolation writes the member name
            // when one matches the value and the number otherwise.
            string colorLevelLine = $"{ColorLevelLabel}{colorLevel}";
            string hostAddLine = $"{HostAddressLabel}{address}";
            string quality = $"{QualityLabel}{(AutoBandwidth ? "Auto" : "Low")}";
            string logDirLine = $"{LogDirLabel}{logDir}";
            // Later status reads and CloseVNCViewer depend on this path. For example, logDir
            // C:\R\T gives C:\R\T\vncviewer.log.
            VNCViewerLogFilePath = Path.Combine(logDir,  VNCLogFileName);

            using (StreamWriter sw = new  StreamWriter(VNCViewerConfigFilePath))
            {
                // Writes back the access rules just read from the same file.
                File.SetAccessControl(VNCViewerConfigFilePath, new FileSecurity(VNCViewerConfigFilePath, AccessControlSections.Access));

                for (int i = 0; i < lines.Length; i++)
                {
                    // Each line is tested against the labels in this order, and the first match
                    // replaces the whole line. Lines without a label are copied unchanged, and a
                    // label missing from the file is never added.
                    if (lines[i].Contains(ColorLevelLabel))
                    {
                        sw.WriteLine(colorLevelLine);
                    }
                    else if (lines[i].Contains(HostAddressLabel))
                    {
                        sw.WriteLine(hostAddLine);
                    }
                    else if (lines[i].Contains(QualityLabel))
                    {
                        sw.WriteLine(quality);
                    }
                    else if (lines[i].Contains(LogDirLabel))
                    {
                        sw.WriteLine(logDirLine);
                    }
                    else
                    {
                        sw.WriteLine(lines[i]);
                    }
                }
            }
        }

        public static bool StartKVMandVNCViewer(MeBlock meBlock, string logDirectory, bool negativeCase, int colorLevel = 0, bool AutoBandwidth = false)
        {
            try
            {
                // The executable is located by name through the prerequisite manager. Both it and
                // the config file must exist before the config is touched.
                VNCViewerExecutablePath = new PrerequisiteInstallManager().GetPrerequisiteInstallPath("VNCViewer");
                
                if (!File.Exists(VNCViewerExecutablePath))
                {
                    throw new  FileNotFoundException("Unable to Find VNCViewer.exe, make sure to connect PETS management console to the Internet, then run Prerequisites Manager from Tools menu, and download VNC Viewer", VNCViewerExecutablePath);
                }

                if (!File.Exists(VNCViewerConfigFilePath))
                {
                    throw new FileNotFoundException("Unable to Find VNC Viewer Config File",VNCViewerConfigFilePath);
                }

                // A null anywhere in the chain yields a null address, which interpolation writes
                // as an empty Host= value.
                string address = meBlock?.Networks?.Default?.Address;
                ConfigureVNCViewer(address, logDirectory, (ColorLevel)colorLevel, AutoBandwidth);
                

                Process proc = Process.Start(new ProcessStartInfo() { UseShellExecute = true, FileName = VNCViewerExecutablePath, Arguments = $"{VNCViewerArgs} {VNCViewerConfigFilePath}" });
                // In a negative run the viewer is expected to fail, so the code waits up to 90
                // seconds for it to exit instead of polling for the process.
                if (negativeCase)
                {
                    proc.WaitForExit(90000);
                }
                else
                {
                    // check Timeout which is 5 minutes
                    DateTime startTime = DateTime.Now;
                    TimeSpan elapsed = DateTime.Now - startTime;

                    // as long as timeout didnt occur
                    while (elapsed.TotalMilliseconds <= Timeout)
                    {
                        _debugLog.Debug($"VNC process ID : {proc.Id}");

                        // Rechecks the started process by its id every 3 seconds, for at most five
                        // minutes.
                        if (Process.GetProcessById(proc.Id) != null)
                        {

                            // VNC viewer process exist
                            break;
                        }
                        Thread.Sleep(TimeoutBeforeNextTry);

                        elapsed = DateTime.Now - startTime;
                        _debugLog.Debug($"diff time in seconds: {elapsed.TotalSeconds}");
                    }
                }
                // Each SetLastState call can itself block for up to five minutes while waiting for
                // the log file.
                SetLastState();
                // While no known phrase is in the log, the log is re-read every 10 seconds for up
                // to five more minutes. The loop ends as soon as any other status is set.
                if (lastState == VNCViewerStatus.Unknown)
                {
                    // check Timeout which is 5 minutes
                    DateTime startTime = DateTime.Now;
                    TimeSpan elapsed = DateTime.Now - startTime;
                    int count = 1;
                    // as long as timeout didnt occur and LastState is unknown
                    while (elapsed.TotalMilliseconds <= Timeout && lastState == VNCViewerStatus.Unknown)
                    {
                        Thread.Sleep(ReadLogsTimeoutBeforeNextTry);
                        _debugLog.Debug($"Getting VNC Status from Logs Trial # {count}");
                        SetLastState();
                        count++;
                        elapsed = DateTime.Now - startTime;
                    }
                }

                // Success needs a running viewer and the success phrase together. A viewer that
                // logged success and then exited returns false, while LastState still reads
                // Succeeded.
                if (!proc.HasExited && lastState == VNCViewerStatus.Succeeded)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure, including the missing-file errors above, is rethrown as a plain
                // Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }

        private static void ReadVNCViewerLogFile()
        {
            // check Timeout which is 5 minutes
            DateTime startTime = DateTime.Now;
            TimeSpan elapsed = DateTime.Now - startTime;
            // Polls every 3 seconds for up to five minutes until the log file exists, then reads
            // it once and stops.
            while (elapsed.TotalMilliseconds <= Timeout)
            {
                if (File.Exists(VNCViewerLogFilePath))
                {
                    // Shared read-write access lets the file be read while the viewer still has it
                    // open for writing.
                    using (var fileStream = new FileStream(VNCViewerLogFilePath,
                        FileMode.Open,
                        FileAccess.Read,
                        FileShare.ReadWrite))
                    {
                        using (var streamReader = new StreamReader(fileStream, Encoding.Default))
                        {
                            logger = streamReader.ReadToEnd();
                            break;
                        }
                    }
                }
                Thread.Sleep(TimeoutBeforeNextTry);
                elapsed = DateTime.Now - startTime;
            }
        }

        private static void SetLastState()
        {
            // The checks run in this order, so text containing the success phrase counts as
            // Succeeded even if it also holds a failure phrase. Text with none of the four phrases
            // gives Unknown.
            ReadVNCViewerLogFile();
            if (logger.Contains(SUCCEEDED))
            {
                lastState = VNCViewerStatus.Succeeded;
            }
            else if (logger.Contains(TIMED_OUT))
            {
                lastState = VNCViewerStatus.ConnectionTimedOut;
            }
            else if (logger.Contains(CLOSED_REMOTELY))
            {
                lastState = VNCViewerStatus.ConnectionClosed;
            }
            else if (logger.Contains(UNSUPPORTED))
            {
                lastState = VNCViewerStatus.ServerUnsupported;
            }
            else
            {
                lastState = VNCViewerStatus.Unknown;
            }

        }

        public static bool CloseVNCViewer()
        {
            _debugLog.Info($"start exe CloseVNCViewer()");
            _debugLog.DebugFormat("checking if there is existing VNCViewer process");

            // Matches by name without extension and kills every such process, not only one started
            // here, waiting for each to exit.
            var processesLikeVNCViewer = Process.GetProcessesByName("VNCViewer");
            _debugLog.DebugFormat("Found {0} VNcViewer process", processesLikeVNCViewer.Length);
            foreach (var vncviewerproc in processesLikeVNCViewer)
            {
                _debugLog.DebugFormat("killing  VNcViewer process with process id={0}", vncviewerproc.Id);
                    vncviewerproc.Kill();
                    vncviewerproc.WaitForExit();
                    vncviewerproc.Dispose();
            }
            // Deleted so the next session's status check cannot match text left by an earlier
            // session, also when that viewer has already exited by itself.
            if (File.Exists(VNCViewerLogFilePath))
            {
                _debugLog.DebugFormat("Deleting the log of the last session");
                File.Delete(VNCViewerLogFilePath);
            }
            _debugLog.Info($"finished exe CloseVNCViewer()");

            // Returns true whenever it finishes. Errors from killing or deleting propagate as
            // exceptions.
            return true;
        }
    }
}
