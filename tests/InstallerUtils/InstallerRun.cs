using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests.Installers
{
    // The installer tests share the registry and the installer log, so they run one at a time.
    [CollectionDefinition("Installers")]
    public class InstallersCollection { }

    // Runs an installer assembly of bin/ through the installer host, the way the setup runs it.
    public static class InstallerRun
    {
        public static string Bin => AppDomain.CurrentDomain.BaseDirectory;

        // In a host process of its own, started in workFolder (where Mono puts the shortcuts, having
        // no common desktop or start menu) without MONO_IOMAP, under which Mono opens a file of a
        // folder whose name holds a backslash at another path than the one it created the folder at.
        public static int RunProcess(string workFolder, params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "InstallUtil.exe") + "\" \"" + string.Join("\" \"", args) + "\"")
            {
                WorkingDirectory = workFolder,
                UseShellExecute = false
            };
            start.EnvironmentVariables.Remove("MONO_IOMAP");
            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        // In this process, answering each message box it shows (the answer chosen from the box's
        // caption) and noting the captions. Boxes of other threads (other tests) are left alone.
        public static int Run(List<string> captions, Func<string, DialogResult> answer, params string[] args)
        {
            var done = false;
            var installerThread = Thread.CurrentThread.ManagedThreadId;
            var watcher = new Thread(() =>
            {
                var seen = new HashSet<Form>();
                while (!Volatile.Read(ref done))
                {
                    Thread.Sleep(50);
                    foreach (var form in Snapshot())
                    {
                        if (!form.Modal || !form.IsHandleCreated || !seen.Add(form))
                            continue;
                        try
                        {
                            var asked = form.BeginInvoke(new Func<int>(() => Thread.CurrentThread.ManagedThreadId));
                            if (!asked.AsyncWaitHandle.WaitOne(2000) || (int)form.EndInvoke(asked) != installerThread)
                                continue;
                            lock (captions)
                                captions.Add(form.Text);
                            var result = answer(form.Text);
                            form.BeginInvoke(new Action(() => form.DialogResult = result));
                        }
                        catch (Exception ex) when (ex is InvalidOperationException || ex is ObjectDisposedException)
                        {
                            // Closed meanwhile.
                        }
                    }
                }
            }) { IsBackground = true };
            watcher.Start();
            try
            {
                return InstallUtil.Program.Main(args);
            }
            finally
            {
                Volatile.Write(ref done, true);
                watcher.Join();
            }
        }

        private static List<Form> Snapshot()
        {
            try
            {
                var forms = new List<Form>();
                foreach (Form form in Application.OpenForms)
                    forms.Add(form);
                return forms;
            }
            catch (InvalidOperationException)
            {
                return new List<Form>();
            }
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "installer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Writes a zip holding the given files (relative path -> content).
        public static void Zip(string zipPath, params string[] pathAndContent)
        {
            using (var archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                for (var i = 0; i < pathAndContent.Length; i += 2)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(pathAndContent[i]).Open()))
                        writer.Write(pathAndContent[i + 1]);
                }
            }
        }
    }
}
