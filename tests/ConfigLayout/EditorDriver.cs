using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using ConfigLayout.Engine;
using ConfigLayout.UI;
using Utils.Configuration;
using Xunit;

namespace Tests.ConfigEditor
{
    /// <summary>
    /// Drives the SUT configuration editor the way the main window opens it: writes the SUTs file,
    /// configures the layout and opens the editor, then runs the steps one after the other on the
    /// window's thread (a step returning false is retried on the next tick).
    /// </summary>
    internal static class EditorDriver
    {
        public static MeEntity NewMeSut(string name) => NewSut<MeEntity>(name);

        /// <summary>A SUT that the SUTs file and every page accept: named, selected, host at 127.0.0.1, an OS user, manual power.</summary>
        public static T NewSut<T>(string name) where T : SystemEntity, new()
        {
            var sut = new T { UniqueName = name, Selected = true };
            sut.Role |= EntityRole.SUT;
            sut.SystemBlock.PlatformData.PlatformType = PowerDataStructure.PlatformType.MT;
            sut.DeviceBlock.Aps.ProviderType = PetsPowerDataStructure.PowerProviderType.Manual;
            sut.SystemBlock.OsData.Users.Add(new UserInfo { UserName = "osadmin", Password = "OsPass01!", Authentication = UserInfo.AuthenticationType.DIGEST });
            sut.SystemBlock.OsData.Users.SetDefaultUser(0);
            var lan = new NetworkDetails(NetworkInterface.LAN, "127.0.0.1", null, null);
            sut.SystemBlock.OsData.HostNetworks.List.Add(lan);
            sut.SystemBlock.OsData.HostNetworks.SetDefault(lan);
            return sut;
        }

        public static void WriteSuts(params GenericEntity[] entities)
        {
            File.Delete(AppConfig.SutsFile);
            ConfigRepository.Instance.UpdateSingleton();
            ConfigRepository rep = ConfigRepository.Instance;
            foreach (GenericEntity entity in entities)
            {
                rep.AllEntities.Add(entity);
            }
            rep.SaveConfiguration(AppConfig.SutsFile);
        }

        public static T ReadSut<T>(string name) where T : GenericEntity
        {
            ConfigRepository.Instance.UpdateSingleton();
            return (T)ConfigRepository.Instance.AllEntities.Single(e => e.UniqueName == name);
        }

        public static void Run(string pageName, params Func<bool>[] steps)
        {
            ConfigLayoutManager.Instance.Configure(AppConfig.ConfigLayoutSettingsPath);
            int next = 0;
            bool busy = false;
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            DateTime deadline = DateTime.Now.AddSeconds(60);
            timer.Tick += (s, e) =>
            {
                if (busy)
                {
                    return;
                }
                busy = true;
                try
                {
                    if (DateTime.Now > deadline)
                    {
                        throw new TimeoutException("step " + next + " did not complete");
                    }
                    if (next < steps.Length && steps[next]())
                    {
                        next++;
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                    next = steps.Length;
                    foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                    {
                        form.Close();
                    }
                }
                finally
                {
                    busy = false;
                }
            };
            timer.Start();
            try
            {
                ConfigLayoutManager.Instance.DisplayConfigLayout(false, pageName);
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (error != null)
            {
                throw new Exception("Editor step failed: " + error.Message, error);
            }
            Assert.Equal(steps.Length, next);
        }

        public static ConfigTabs Editor => Application.OpenForms.OfType<ConfigTabs>().FirstOrDefault();

        public static IEnumerable<string> PageTitles => Editor.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(t => t.Text);

        /// <summary>The control of the given name on the shown page, once the editor is open.</summary>
        public static T Find<T>(string name) where T : Control
        {
            return (T)Editor.Controls.OfType<TabControl>().Single().SelectedTab.Controls.Find(name, true).Single();
        }

        public static void ShowPage(string title)
        {
            TabControl tabs = Editor.Controls.OfType<TabControl>().Single();
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == title);
        }

        /// <summary>Clicks a button after the current step returns, so a dialog it opens does not block the steps.</summary>
        public static bool Click(Func<Button> button)
        {
            Editor.BeginInvoke(new Action(() => button().PerformClick()));
            return true;
        }

        /// <summary>Reads and closes the message box shown over the editor; false while there is none.</summary>
        public static bool CloseMessage(Action<string> check)
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && !(f is ConfigTabs));
            if (box == null)
            {
                return false;
            }
            check(string.Join("\n", box.Controls.OfType<Label>().Select(l => l.Text)));
            box.Close();
            return true;
        }

        public static bool CloseEditor()
        {
            Editor.ChangedValues = false;
            Editor.Close();
            return true;
        }
    }
}
