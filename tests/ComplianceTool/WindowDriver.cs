using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComplianceTool;
using TestSetPluginsInterface;
using Utils.Configuration;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>
    /// Drives the main window in the test host as -open starts it: writes the SUTs file (the SUT of
    /// the exe tests), opens the window on that SUT and package, then runs the steps one after the
    /// other on the window's thread from a timer (a step returning false is retried on the next
    /// tick), clicking the window's own menu items and buttons and answering the dialogs they open.
    /// </summary>
    internal static class WindowDriver
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static MainDesign Window { get; private set; }

        public static string Package(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), "mainwin-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(Path.Combine(Bin, "TestData", "TestCasesLib", name), path);
            return path;
        }

        private static void WriteSuts()
        {
            string suts = File.ReadAllText(Path.Combine(Bin, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
            int i = suts.IndexOf("    <Encrypted>", StringComparison.Ordinal);
            suts = suts.Substring(0, i) + "    <DeviceBlock><Aps><ProviderType>APS3</ProviderType></Aps></DeviceBlock>\n" + suts.Substring(i);
            suts = suts.Replace("<SystemBlock>\n      <NetworkSkuData>", "<SystemBlock>\n      <PlatformData><Platform>Pets2</Platform></PlatformData>\n      <NetworkSkuData>");
            File.WriteAllText(AppConfig.SutsFile, suts);
        }

        /// <summary>Without a package, the window starts as with no arguments, with no SUTs file.</summary>
        public static void Run(string package, params Func<bool>[] steps)
        {
            string aps = Path.Combine(Path.GetTempPath(), "mainwin-aps.state");
            File.WriteAllText(aps, "PowerSource=AC\n");
            Environment.SetEnvironmentVariable("APS_STATE", aps);
            Environment.SetEnvironmentVariable("AMT_STATE", Path.Combine(Bin, "amt.ini"));
            if (package == null)
            {
                File.Delete(AppConfig.SutsFile);
            }
            else
            {
                WriteSuts();
                Assert.True(AutomatedGui.LoadArgs(new[] { "-open", "-package", package, "-sut", "ConfigTestSut" }));
            }
            ConfigCore.ConfigEngine.ConfigRepository.Instance.UpdateSingleton();
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIUFS"))
            {
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            }
            int next = 0;
            bool busy = false;
            bool done = false;
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            DateTime deadline = DateTime.Now.AddSeconds(90);
            timer.Tick += (s, e) =>
            {
                if (DateTime.Now > deadline && next < steps.Length)
                {
                    error = new TimeoutException(Window.Visible ? "step " + next + " did not complete" : "the window did not open");
                    next = steps.Length + 1;
                    done = true;
                    Close();
                    return;
                }
                if (!Window.Visible)
                {
                    // While the window loads: a build older than 60 days asks whether to go on (the
                    // test host's own start file may be), a message is read and closed.
                    CloseMessage(text => Console.WriteLine("While loading: " + text), DialogResult.Yes);
                    return;
                }
                if (busy || done)
                {
                    return;
                }
                busy = true;
                try
                {
                    if (next < steps.Length && steps[next]())
                    {
                        next++;
                    }
                    else
                    {
                        string message = null;
                        if (CloseMessage(text => message = text))
                        {
                            throw new Exception("the window said: " + message);
                        }
                    }
                    if (next == steps.Length)
                    {
                        done = true;
                        Close();
                    }
                }
                catch (Exception ex)
                {
                    error = new Exception("Window step " + next + " failed: " + ex.Message, ex);
                    next = steps.Length + 1;
                    done = true;
                    Close();
                }
                finally
                {
                    busy = false;
                }
            };
            try
            {
                // The window's loop is run here (not Application.Run), so that the test ends by the
                // deadline whatever state the window is left in.
                Window = new MainDesign(false);
                timer.Start();
                Window.Show();
                while (!(done && (Window.IsDisposed || !Window.Visible)) && DateTime.Now < deadline.AddSeconds(30))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
                if (!Window.IsDisposed)
                {
                    Set("_packageHasChanges", false);
                    Window.Dispose();
                }
                AutomatedGui.Action = AutomatedGui.GuiAction.None;
                Window = null;
                if (package != null)
                {
                    Directory.Delete(Path.GetDirectoryName(package), true);
                }
            }
            if (error != null)
            {
                throw error;
            }
        }

        private static void Close()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Window).Reverse().ToList())
            {
                form.Close();
            }
            Set("_packageHasChanges", false);
            Window.BeginInvoke(new Action(Window.Close));
        }

        public static T Get<T>(string field)
        {
            return (T)typeof(MainDesign).GetField(field, Private).GetValue(Window);
        }

        public static void Set(string field, object value)
        {
            typeof(MainDesign).GetField(field, Private).SetValue(Window, value);
        }

        /// <summary>Clicks a menu item or button of the window after the current step returns, so a dialog it opens does not block the steps.</summary>
        public static bool Click(string item)
        {
            object control = typeof(MainDesign).GetField(item, Private).GetValue(Window);
            Window.BeginInvoke(new Action(() =>
            {
                if (control is ToolStripItem menu)
                {
                    menu.PerformClick();
                }
                else
                {
                    ((Button)control).PerformClick();
                }
            }));
            return true;
        }

        /// <summary>The open dialog of the given type, null while there is none.</summary>
        public static T Dialog<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>The control of the given name in a form.</summary>
        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Reads and closes the message shown over the window; false while there is none.</summary>
        public static bool CloseMessage(Action<string> check, DialogResult answer = DialogResult.OK)
        {
            Form box = Application.OpenForms.OfType<AMT_SW_GUI.BaseForm>().FirstOrDefault(f => f.Visible && f.Modal && f.GetType() == typeof(AMT_SW_GUI.BaseForm));
            if (box == null)
            {
                return false;
            }
            check(box.Controls.OfType<Label>().Single().Text);
            box.DialogResult = answer;
            return true;
        }

        /// <summary>The steps that save the edited package (Save, then Yes to the question) and copy the saved file.</summary>
        public static Func<bool>[] SaveAndCopy(string package, string copy)
        {
            return new Func<bool>[]
            {
                () => Click("toolStripMenuItemSave"),
                () => CloseMessage(text => Assert.StartsWith("Do you want to save changes", text), DialogResult.Yes),
                () =>
                {
                    if (Get<bool>("_packageHasChanges"))
                    {
                        return false;
                    }
                    File.Copy(package, copy, true);
                    return true;
                }
            };
        }

        /// <summary>Opens the package and runs it with Run, each step's end handed to the handler.</summary>
        public static void RunWith(string package, Action<object, Intel.PeTS.TDK.Plugins.StepEndEventArgs> onStepEnd)
        {
            TestCasesLib.TestCaseManager.Instance.EventUtils.StepEnd += onStepEnd;
            try
            {
                Run(package,
                    () => TestGrid.RowCount == 1 && Click("btnRun"),
                    () => CloseMessage(text => Assert.Equal("Test Completed", text)));
            }
            finally
            {
                TestCasesLib.TestCaseManager.Instance.EventUtils.StepEnd -= onStepEnd;
            }
        }

        public static DataGridView TestGrid => Get<DataGridView>("DGV_TestCases");

        public static DataGridView StepGrid => Get<DataGridView>("DGV_TestBlocks");
    }
}
