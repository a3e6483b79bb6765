/*
 * Gathers diagnostic files and event-log entries into a staging folder next to the executable and
 * packs them into a timestamped zip, or clears the same sources. RetrieveAllLogs runs six
 * collectors in parallel: file copies from machine-wide and per-user folders, and event-log
 * exports limited to the last seven days. It then writes an internal log and zips the staging
 * folder, deleting the folder only once the zip exists. ClearLogs clears event channels with
 * wevtutil, stops the client service and monitor process, deletes files from the same folders and
 * starts them again. Per-user folders are found by swapping the current user name in a local
 * app-data path for each folder name under the users root. Progress and failures go to the shared
 * Logger singleton, whose text ends up in the internal log or on the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO.Compression;
using IA_Recovery.Properties;

namespace IA_Recovery
{
    /// <summary>
    /// One instance serves one run; the constructor prepares the staging folder that every
    /// collector writes into.
    /// </summary>
    class LogRetriever
    {
        #region Variables
        /// <summary>
        /// Staging folder under the executable's base directory; ZipFolderAndDelete zips it into
        /// its parent and then removes it.
        /// </summary>
        private readonly string _destinationFolder;
        /// <summary>
        /// Text handed in by the caller; RecoveryLog writes it as RecoveryLog.log only when it is
        /// not blank.
        /// </summary>
        private string _log;
        /// <summary>
        /// Set only by ZipFolderAndDelete; it gates the final Success entry and the removal of the
        /// staging folder.
        /// </summary>
        private bool _zipCreated;

        #region possible log path locations
        public static string ClientServiceName {  get { return "IAClientService"; } }
        public static string MonitorName {  get { return "IAMonitor"; } }
        /// <summary>
        /// ProgramFilesX86Str picks the 32-bit Program Files folder on a 64-bit OS, so this path
        /// resolves on both kinds of system.
        /// </summary>
        public static string IAMonitorExePath { get { return Path.Combine(ProgramFilesX86Str(), "Intel\\Intel Authenticate\\Client\\IAMonitor.exe"); } }
        public static string programDataDir { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Intel\\Intel Authenticate\\Client\\Logs"); } }
        
        /// <summary>
        /// Resolves for the user running the process; the per-user copy and delete helpers reuse it
        /// as a template by replacing that user's name.
        /// </summary>
        public static string appDataActiveUserDir { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Intel\\Intel Authenticate\\Client"); } }
        
        /// <summary>
        /// A fixed path on the C: drive root, not derived from a special folder, so it is only
        /// found there.
        /// </summary>
        public static string CClientDir { get { return @"C:\Intel\Intel Authenticate\Client"; } }
        
        public static string SmartCardProgramDataDir { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Intel\\PKIEnrolCertificate"); } }
        
        public static string SmartCardUserAppDataDir { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Intel\\PKIEnrolCertificate"); } }

        #endregion

        /// <summary>
        /// Channel names read by RetrieveEngineLogs and cleared by ClearLogs; PKIEventPaths below
        /// serves RetrievePKILogs and ClearLogs the same way.
        /// </summary>
        List<string> engineEventPaths = new List<string>(new string[] { "IntelAuthenticateAdmin", "IntelAuthenticateAudit", "IntelAuthenticateTrace" });
        List<string> PKIEventPaths = new List<string>(new string[] { "Intel-IPT with PKI-Crypto/Admin", "Intel-IPT with PKI-Crypto/Audit" });
        #endregion

        #region Ctor
        /// <summary>
        /// A null or blank recoverLog is allowed and only means RecoveryLog writes nothing.
        /// </summary>
        public LogRetriever(string recoverLog = null)
        {
            _log = recoverLog;

            _destinationFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Resources.AuthenticateLogsStr);

            // The folder must exist before the collectors run, because they write into it in
            // parallel.
            if (!Directory.Exists(_destinationFolder))
            {
                Directory.CreateDirectory(_destinationFolder);
            }
        }
        #endregion
        
        /// <summary>
        /// Starts the method on a pool task and polls its state once a second, so the calling
        /// thread blocks until the method ends and may wait up to a second longer.
        /// </summary>
        public void RunAsyncMethod(Action method, string methodName)
        {
            var task = Task.Factory.StartNew(() => { method(); });
            
            while (!task.IsCompleted)
            {
                Thread.Sleep(1000);
            }
        }

        public void RetrieveAllLogs()
        {
            // Without elevation the client and smart-card collectors copy only the current user's
            // folders, so the warning is printed before collection starts.
            if (!Program.IsElavated())
            {
                Console.BackgroundColor = ConsoleColor.Yellow;
                Console.ForegroundColor = ConsoleColor.Black;
                Console.Write($@"{Resources.NotAllLogFilesCollected}");
                Console.ResetColor();
            }

            Console.Write("Retrieving logs files...");

            // Due to performance reasons we are running the log retriever methods in parallel
            Dictionary<Action, string> retrieveMethodMap = new Dictionary<Action, string>
            {
                { new Action(RetrieveClientLogs), "RetrieveClientLogs" },
                { new Action(RetrieveEngineLogs), "RetrieveEngineLogs" },
                { new Action(RetrievePKILogs), "RetrievePKILogs" },
                { new Action(RetrieveSystemAndApplicationLogs), "RetrieveSystemAndApplicationLogs" },
                { new Action(RecoveryLog), "RecoveryLog" },
                { new Action(RetrieveSmartCardLogs), "RetrieveSmartCardLogs" }
            };
            // Set when a collector's run throws; it chooses between the timeout and success
            // messages.
            bool timeout = false;
            try
            {

                CancellationTokenSource cts = new CancellationTokenSource();
                CancellationToken ct = cts.Token;
                // Prints one dot per second as a progress sign until the token is cancelled; the
                // token passed to Task.Run only stops the task from starting if it is already
                // cancelled.
                var dotTask = Task.Run(() =>
                {
                    while (true)
                    {
                        if (ct.IsCancellationRequested) { return; }
                        Console.Write(".");
                        Thread.Sleep(1000);

                    }
                }, ct);

                try
                {

                    // Each collector runs on its own worker; an exception from one is rethrown by
                    // Parallel.ForEach after the others finish, reaches the outer catch, which
                    // prints it and rethrows, so no zip is made.
                    Parallel.ForEach(retrieveMethodMap, (method) =>
                    {
                        try
                        {
                            RunAsyncMethod(method.Key, method.Value);

                        }
                        catch (Exception)
                        {
                            timeout = true;
                            throw;
                        }
                    });

                    //cancel the dottop after all the logs were retrieved
                    cts.Cancel();
                    // Waits until the dot task has seen the cancellation, so no dot follows the
                    // result messages and the task is in a final state when Dispose is called,
                    // which Task.Dispose requires.
                    while (!dotTask.IsCanceled && !dotTask.IsCompleted && !dotTask.IsFaulted)
                    {
                        //wait for the cancellation`s end
                        Thread.Sleep(100);
                    }
                }
                finally
                {
                    if (dotTask != null)
                    {
                        dotTask.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write(string.Format(@"Failed to get all logs- {0}", ex.Message));
                throw;
            }
            if (timeout)
            {
                Console.Write("Timeout while gathering all the logs!");
            }
            else
            {
                Console.Write("Success!\n");
            }
         
            #region Generate Zip file
            // The zip goes to the staging folder's parent, named after the folder with a timestamp
            // suffix.
            Console.Write("Generating ZIP of all log files to {0}_*.zip...", _destinationFolder);
            // Written after the collectors finish so it includes every Logger entry they added.
            CreateInternalLog();
            Thread.Sleep(1000);
            ZipFolderAndDelete();
            if (_zipCreated)
            {
                // The success note goes to the Logger rather than the console, and only when a zip
                // exists.
                Logger.Instance.AddEntry("Success!");
            }
            #endregion
        }

        /// <summary>
        /// Returns true when every step ran; on any exception it prints the Logger text, then
        /// starts the monitor and the client service again in case ClearLogsFromClient stopped them
        /// before failing.
        /// </summary>
        public bool ClearLogs()
        {
            try
            {
                ClearLogsFromEventView(engineEventPaths);
                ClearLogsFromEventView(PKIEventPaths);
                ClearSmartCardLogs();
                ClearLogsFromClient();
                Console.WriteLine(Logger.Instance.getLog());
                return true;


            }
            catch (Exception ex)
            {
                Console.WriteLine(Logger.Instance.getLog());
                Console.WriteLine("clearLogs ended unsuccessfully\n {0}", ex.Message);
                Process.Start(LogRetriever.IAMonitorExePath);
                AdministrativeUninstaller.StartService(ClientServiceName);
                
                return false;
            }

        }

        /// <summary>
        /// Deletes only the files directly in the folder, keeping subfolders; a missing folder is
        /// skipped, and the first file that fails ends deletion in that folder with a console
        /// message.
        /// </summary>
        private void deleteFilesFromDirectory(string DirToDeleteFiles)
        {
            try
            {
                if (Directory.Exists(DirToDeleteFiles))
                {
                    Logger.Instance.AddEntry(string.Format("{0} {1} {2}", "Clearing logs from",DirToDeleteFiles,"\n"));
                    Array.ForEach(Directory.GetFiles(DirToDeleteFiles), File.Delete);

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Cannot copy files: {ex.Message}");
            }
        }

        /// <summary>
        /// Applies the folder deletion to every user profile by rewriting the active user's path
        /// for each folder found under the users root.
        /// </summary>
        private void deleteFilesFromUsersLocalFolders(string activeUserDirToDelete)
        {
            string activeUserName = Environment.UserName;
            DirectoryInfo users;
            try
            {
                // Three levels up from local app data, for example from Users\A\AppData\Local to
                // Users; a path too shallow gives a null Parent, which the catch turns into a
                // Logger entry.
                users = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).Parent.Parent.Parent; //localAppData/../../..
            }
            catch (Exception)
            {
                Logger.Instance.AddEntry(Resources.AppDataDirNotInDefaultLocation);
                return;
            }
            DirectoryInfo[] subDirs = users.GetDirectories();
            foreach (var subDir in subDirs)
            {
                string userName = subDir.Name;
                // Replaces every occurrence of the active user name, for example
                // Users\A\AppData\Local\... with active user A and folder B becomes
                // Users\B\AppData\Local\....
                string userAppDataDir = activeUserDirToDelete.Replace(activeUserName, userName);
                deleteFilesFromDirectory(userAppDataDir);
            }

        }
        
        /// <summary>
        /// The service is stopped and the monitor process ended before the deletes and both are
        /// started again after; the monitor is restarted only when KillProcess returned a process.
        /// </summary>
        private void ClearLogsFromClient()
        {
            Logger.Instance.AddEntry(AdministrativeUninstaller.StopService(ClientServiceName));
            Process IAMonitorProcess = AdministrativeUninstaller.KillProcess(LogRetriever.MonitorName, LogRetriever.IAMonitorExePath, true);
            deleteFilesFromDirectory(LogRetriever.programDataDir);
            deleteFilesFromDirectory(LogRetriever.CClientDir);
            deleteFilesFromUsersLocalFolders(LogRetriever.appDataActiveUserDir);
            if (IAMonitorProcess != null)
            {
                AdministrativeUninstaller.startProcess(IAMonitorProcess,LogRetriever.MonitorName, LogRetriever.IAMonitorExePath, true);
            }
            Logger.Instance.AddEntry(AdministrativeUninstaller.StartService(ClientServiceName));
            
        }
        
        /// <summary>
        /// Clears the machine-wide smart-card folder, then the matching folder of every user
        /// profile.
        /// </summary>
        private void ClearSmartCardLogs()
        {
            deleteFilesFromDirectory(LogRetriever.SmartCardProgramDataDir);
            deleteFilesFromUsersLocalFolders(LogRetriever.SmartCardUserAppDataDir);
        }

        internal static string ProgramFilesX86Str()
        {
            // On a 64-bit OS the 32-bit programs live under ProgramFiles(x86), so that variable is
            // read instead of ProgramFiles.
            if (Environment.Is64BitOperatingSystem)
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// Each channel is cleared by launching wevtutil with "cl"; Process.Start does not wait for
        /// it, so "Success" means the tool was launched, not that the channel is empty.
        /// </summary>
        private void ClearLogsFromEventView(List<string> eventPaths)
        {
            if (eventPaths == null || eventPaths.Count == 0)
            {
                Logger.Instance.AddEntry("Failed clear eventView entries. no correct paths were supplied");
                
            }

            foreach (var eventPath in eventPaths)
            {
                try
                {
                    Logger.Instance.AddEntry(string.Format("Clearing Logs from EventView in branch {0} ... ", eventPath));
                    // The quotes keep channel names with spaces and slashes, such as the PKI ones,
                    // as one argument.
                    Process.Start("wevtutil.exe", "cl \"" + eventPath + "\"");
                    Logger.Instance.AddEntry(string.Format("Success \n", eventPath));
                }
                catch
                {
                    Logger.Instance.AddEntry(string.Format("Error while trying {0} to clear logs from eventView", eventPath));
                }

            }
        }

        #region Core methods
        private void RecoveryLog()
        {
            if (!string.IsNullOrWhiteSpace(_log))
            {
                File.WriteAllText(Path.Combine(_destinationFolder, "RecoveryLog.log"), _log);
            }
        }

        /// <summary>
        /// Writes three lines: the tool version, the collection time and the whole Logger text
        /// gathered so far.
        /// </summary>
        private void CreateInternalLog()
        {
            string version = @"Intel Authenticate Support Tool Version ";
            string filesCollectedIn = "Log files were collected in ";
            string[] infoAndIALogs = { version + Program.version, filesCollectedIn + DateTime.Now, Logger.Instance.getLog() };

            File.WriteAllLines(_destinationFolder + "//InternalLog.log", infoAndIALogs);
        }

        /// <summary>
        /// Copies a machine-wide folder without renaming; CopyLogFiles handles its own errors, so
        /// no catch is needed here.
        /// </summary>
        private void CopyFilesFromDirectory(string Dir)
        {
            if (Directory.Exists(Dir))
            {
                CopyLogFiles(Dir, _destinationFolder);
            }
        }

        /// <summary>
        /// Passes the user name on so each copied .log file gets it as a suffix and copies from
        /// different users cannot collide.
        /// </summary>
        private void CopyFilesFromDirectory(string Dir, string userName)
        {
            try
            {
                if (Directory.Exists(Dir))
                {
                    CopyLogFiles(Dir, _destinationFolder, userName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Cannot copy files: {ex.Message}");
            }
        }

        /// <summary>
        /// Copies every user's folder into a separate subfolder of the staging folder; the active
        /// user appears here again, so that user's files are also in the staging root.
        /// </summary>
        private void CopyFilesFromUsersLocalsDirectories(string _activeUserName, string _activeUserAppDataDir)
        {
            string moreClientLogsPath = Path.Combine(_destinationFolder, Resources.clientLogsAppDataSubFolder);
            if (!Directory.Exists(moreClientLogsPath))
            {
                Directory.CreateDirectory(moreClientLogsPath);
            }

            DirectoryInfo users;
            try
            {
                users = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).Parent.Parent.Parent; //localAppData/../../..
            }
            catch (Exception)
            {
                Logger.Instance.AddEntry(Resources.AppDataDirNotInDefaultLocation);
                return;
            }
            DirectoryInfo[] subDirs = users.GetDirectories();
            foreach (var subDir in subDirs)
            {
                string userName = subDir.Name;
                string userAppDataDir = _activeUserAppDataDir.Replace(_activeUserName, userName);
                if (Directory.Exists(userAppDataDir))
                {
                    CopyLogFiles(userAppDataDir, moreClientLogsPath, userName);
                }
            }
        }

        /// <summary>
        /// Machine-wide folders first, then the current user's, then other profiles only when
        /// elevated, since reading other profiles needs rights the plain user may lack.
        /// </summary>
        private void RetrieveClientLogs()
        {
            CopyFilesFromDirectory(programDataDir);
            CopyFilesFromDirectory(CClientDir);

            string activeUserName = Environment.UserName;
            CopyFilesFromDirectory(appDataActiveUserDir, activeUserName);

            if (Program.IsElavated())
            {
                CopyFilesFromUsersLocalsDirectories(activeUserName, appDataActiveUserDir);
            }
        }

        /// <summary>
        /// Events from the three engine channels within the last seven days are merged into one
        /// file.
        /// </summary>
        private void RetrieveEngineLogs()
        {
            string eventMessages = String.Empty;

            var engineEventRecords = RetrieveEventRecords(engineEventPaths, ref eventMessages, 7);

            // Sorting by creation time, then record id, interleaves the channels into one
            // timeline, and the id keeps events with equal times in order.
            engineEventRecords = engineEventRecords.OrderBy(r => r.TimeCreated).ThenBy(r => r.RecordId).ToList();


            // The formatter turns CR and LF into tabs so every event takes exactly one line, and
            // provider headers are off because the channels are interleaved.
            WriteEventRecordsToFile(engineEventRecords, "EngineLogs", seperateProviders: false,
                recordDescriptionFormatter: (recordDescription) => { return recordDescription.Replace('\r', '\t').Replace('\n', '\t'); },
                message: eventMessages);
        }

        private void RetrievePKILogs()
        {
            string eventMessages = String.Empty;

            var PKIEventRecords = RetrieveEventRecords(PKIEventPaths, ref eventMessages, 7);

            // Unlike the engine logs these keep the reader's newest-first order per channel, with
            // a provider header at each change.
            WriteEventRecordsToFile(PKIEventRecords, "PKILogs", message: eventMessages);
        }

        private void RetrieveSmartCardLogs()
        {
            CopyFilesFromDirectory(SmartCardProgramDataDir);

            string activeUserName = Environment.UserName;
            CopyFilesFromDirectory(SmartCardUserAppDataDir, activeUserName);

            if (Program.IsElavated())
            {
                CopyFilesFromUsersLocalsDirectories(activeUserName, SmartCardUserAppDataDir);
            }
            
        }

        private void RetrieveSystemAndApplicationLogs()
        {
            var systemAndApplicationPaths = new List<string>(new[] { "Application", "Security", "System" });
            string eventErrors = String.Empty;

            // Same seven-day window as the other event collectors.
            var systemEventRecords = RetrieveEventRecords(systemAndApplicationPaths, ref eventErrors, 7);

            WriteEventRecordsToFile(systemEventRecords, "SystemLogs", message: eventErrors);
        }

        /// <summary>
        /// Reads each channel newest first and returns the records in that order, one channel after
        /// another; message receives errors but never stops the loop.
        /// </summary>
        private List<EventRecord> RetrieveEventRecords(List<string> eventPaths, ref string message, int daysToCollect = 0)
        {
            var eventRecords = new List<EventRecord>();

            if (eventPaths == null || eventPaths.Count == 0)
            {
                message = $"No event paths were supplied.\n";
                return eventRecords;
            }

            foreach (var eventPath in eventPaths)
            {
                try
                {
                    // ReverseDirection makes ReadEvent return the newest event first, which the
                    // day cutoff below depends on.
                    var log = new EventLogReader(new EventLogQuery(eventPath, PathType.LogName) { ReverseDirection = true });

                    EventRecord eventInstance = null;
                    if (daysToCollect == 0)
                    {
                        while ((eventInstance = log.ReadEvent()) != null)
                             eventRecords.Add(eventInstance);
                    }
                    else
                    {
                        while ((eventInstance = log.ReadEvent()) != null)
                        {
                            var eventTime = ((DateTime)eventInstance.TimeCreated);
                            
                            // With newest first, the first event older than the window ends the
                            // channel; for example with 7 days, an event created 8 days ago plus 7
                            // days lies before now, so reading stops.
                            if (eventTime.AddDays(daysToCollect).CompareTo(DateTime.Now) < 0)
                                break;
                            eventRecords.Add(eventInstance);
                        }
                    }
                }
                catch (Exception ex)
                {

                    // A channel that does not exist on this machine is skipped silently; any other
                    // failure replaces message, so it holds the latest such error.
                    if (!(ex.GetType().Equals(typeof(EventLogNotFoundException))))
                    {
                        message = $"\nRetrieve event records from {eventPath} failed because of {ex.Message}\n";
                    }
                }
            }

            return eventRecords;
        }

        private void CopyLogFiles(string sourcefolder, string desFolder)
        {
            CopyLogFiles(sourcefolder, desFolder, null);
        }

        /// <summary>
        /// Copies every file under sourcefolder, recursively and in parallel, to the same relative
        /// path under desFolder, overwriting existing copies; a failing file is logged and the rest
        /// go on.
        /// </summary>
        private void CopyLogFiles(string sourcefolder, string desFolder, string userName)
        {
            try
            {
                var files = Directory.GetFiles(sourcefolder, "*.*", SearchOption.AllDirectories);
                Parallel.ForEach(files, (logFile) =>
                {
                    // The destination is built by replacing the source folder text in the full
                    // path with the destination folder.
                    string _dest = logFile.Replace(sourcefolder, desFolder);
                    if (userName != null)
                    {
                        // Adds the user name before each ".log", for example Client.log with user
                        // A becomes Client_A.log; other extensions keep their names.
                        _dest = _dest.Replace(".log", "_" + userName + ".log");
                    }
                    try
                    {
                        // The relative subfolder may not exist yet under the destination, and the
                        // copy would fail without it.
                        Directory.CreateDirectory(Path.GetDirectoryName(_dest));
                        File.Copy(logFile, _dest, true);
                    }
                    catch (Exception)
                    {
                        Logger.Instance.AddEntry(string.Format("Failed copy file {0} to {1}", logFile, _dest));
                    }
                });


            }
            catch (Exception)
            {
                // A single file that fails is noted and skipped; failures outside the copy loop end here.
                Logger.Instance.AddEntry(string.Format("Failed copy files from {0} to {1}", sourcefolder, desFolder));
            }
        }

        /// <summary>
        /// Writes one timestamped file with start and end markers around one line per record, plus
        /// any collected error message; a failure opening or writing the file is logged and
        /// rethrown.
        /// </summary>
        private void WriteEventRecordsToFile(List<EventRecord> eventRecords, string fileName, bool seperateProviders = true, Func<string, string> recordDescriptionFormatter = null, string message = null)
        {
            try
            {
                // The timestamp suffix keeps files from separate runs apart; its hour uses the
                // 12-hour format with no AM/PM marker.
                fileName = Path.Combine(_destinationFolder, string.Format(fileName + "_{0}.log", DateTime.Now.ToString("yyyy-MM-dd-h-mm-ss")));
                using (var file = new StreamWriter(fileName, false))
                {
                    file.WriteLine(Resources.EventLogStart);
                    string sourceName = string.Empty;
                    foreach (EventRecord eventRecord in eventRecords)
                    {
                        try
                        {
                            // A header is written whenever the provider differs from the previous
                            // record's, so a provider appearing in separate runs gets one header
                            // per run.
                            if (seperateProviders && sourceName != eventRecord.ProviderName)
                            {
                                sourceName = eventRecord.ProviderName;
                                file.WriteLine('\t' + string.Format(Resources.SourceStart, sourceName));
                            }

                            string formattedDescription = null;
                            try
                            {
                                //This method allocates large amounts of memory on the native side if the event log message contains a large amount of string parameters.
                                //For events as such we are going to catch and save the message data without language translation.
                                formattedDescription = eventRecord.FormatDescription();
                            }
                            catch (Exception)
                            {
                                //ignore this exception. 
                            }

                            // A record with no creation time shows the default DateTime, and a
                            // description that failed to format stays null here.
                            var strToAdd = string.Format(Resources.EventlogLine, eventRecord.LogName, eventRecord.ProviderName,
                                                                        string.Format(Resources.OperationLogFormat,
                                                                            eventRecord.TimeCreated.GetValueOrDefault().ToString("yyyy/MM/dd h:mm:ss.fff tt"),
                                                                            formattedDescription));

                            if (recordDescriptionFormatter != null)
                            {
                                strToAdd = recordDescriptionFormatter(strToAdd);
                            }

                            file.WriteLine(strToAdd);
                        }
                        catch (Exception)
                        {
                            // A record that cannot be written is skipped and noted in message,
                            // which is written after all records.
                            message = $"{message}\nFailed to add all event records ({eventRecord.ProviderName}-{eventRecord.Id})\n";
                        }

                    }
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        file.WriteLine(message);
                    }
                    
                    file.WriteLine(Resources.EventLogEnd);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.AddEntry(string.Format("Failed to save Eventlogs with message: {0}", ex.Message));
                // Rethrown so the failure ends the collector and surfaces through Parallel.ForEach
                // in RetrieveAllLogs.
                throw;
            }
        }
        #endregion

        #region Helpers functions

        /// <summary>
        /// Zips the staging folder into its parent, so the zip is not inside the folder being
        /// compressed, then deletes the folder; each step gets at most two attempts.
        /// </summary>
        private void ZipFolderAndDelete()
        {
            bool success = true;
            _zipCreated = false;
            //generate zip file
            var zipPath = Path.Combine(Path.GetDirectoryName(_destinationFolder),
                string.Format(Resources.AuthenticateLogsStr + "_{0}.zip", DateTime.Now.ToString("yyyy-MM-dd-h-mm-ss")));
            // success toggles: the first failure removes any partial zip, waits two seconds and
            // sets success false to retry; a second failure is logged and sets it true again,
            // ending the loop.
            do
            {
                try
                {
                    ZipFile.CreateFromDirectory(_destinationFolder, zipPath);
                    _zipCreated = true;
                    success = true;
                }
                catch (Exception ex)
                {
                    if (success)
                    {
                        
                        if (File.Exists(zipPath))
                        {
                            File.Delete(zipPath);
                        }
                        Thread.Sleep(2000);

                    }
                    else
                    {
                        Logger.Instance.AddEntry(string.Format("Failed to zip log files. {0}.\n This can happen when there are a lot of logs to process, please run the tool again with a bigger timeout flag (exp \"-Timeout 0\" for no timeout).", ex.Message));
                    }
                    success = !success;
                }
            } while (!success);

            // Without a zip, the staging folder is kept so the collected logs are not lost.
            if (!_zipCreated)
            {
                return;
            }

            // The same two-attempt pattern: a failed delete waits two seconds and tries once more,
            // then logs and leaves the folder in place.
            success = true;
            do
            {
                try
                {
                    Directory.Delete(_destinationFolder, true);
                    success = true;
                }
                catch (Exception ex2)
                {
                    if (success)
                    {
                        Thread.Sleep(2000);
                    }
                    else
                    {
                        Logger.Instance.AddEntry(string.Format("Failed to delete the temporary log folder. {0}", ex2.Message));
                    }
                    success = !success;
                }
            } while (!success);
            

            #endregion
        }
    }
}
