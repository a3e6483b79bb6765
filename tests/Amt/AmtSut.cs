using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Amt;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.ResultsLog;

namespace Tests.Amt
{
    /// <summary>
    /// The SUT whose AMT (the in-memory stand-in at 127.0.0.1) the AMT tests use, and running a
    /// plug-in step as the runner does: found by its TestBlock name, properties set, Exec.
    /// </summary>
    internal static class AmtSut
    {
        public static MeEntity Entity()
        {
            var me = new MeEntity();
            me.MeBlock.MeUsers.Add(new UserInfo { UserName = "admin", Password = "P@ssw0rd", Authentication = UserInfo.AuthenticationType.DIGEST });
            me.MeBlock.MeUsers.SetDefaultUser(0);
            var lan = new NetworkDetails(NetworkInterface.LAN, "127.0.0.1", null, null);
            me.MeBlock.Networks.List.Add(lan);
            me.MeBlock.Networks.SetDefault(lan);
            return me;
        }

        public static MeBlock Block() => Entity().MeBlock;

        /// <summary>One property of the AMT's object, read over WS-Man.</summary>
        public static string Read(string className, string key, string property)
        {
            IWsmanConnection wsman = Block().GetWsmanConnection();
            return wsman.NewReference(CimClassesUtils.GetQueryString(className, key)).Get().GetProperty(property).ToString();
        }

        public static bool Run(Type anyStep, string name, out RecordsLogger log, params (string, object)[] properties)
        {
            return Tests.PIMeBios.PIMeBiosTests.Run(anyStep, name, out log, properties);
        }

        /// <summary>
        /// Runs a package of TestData/&lt;part&gt; through TestCaseManager on the test SUT of 011 (all
        /// addresses 127.0.0.1) and gives its steps.
        /// </summary>
        public static List<ILogicTestBlock> RunPackage(string plugin, string part, string package, Action run = null)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists(plugin))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", part, package));
            (run ?? manager.Exec)();
            return manager.TestCases.Single().TestBlocks.ToList();
        }

        /// <summary>
        /// Runs with the given SUT (e.g. an agent's, whose SUTs file replaced the test SUTs) in the
        /// repository as the selected one, then the test SUT again.
        /// </summary>
        public static void OnSut(GenericEntity sut, Action run)
        {
            ConfigRepository repository = ConfigRepository.Instance;
            repository.AllEntities.Add(sut);
            repository.ChangeSelectedEntity(sut);
            try
            {
                run();
            }
            finally
            {
                repository.AllEntities.Remove(sut);
                repository.ChangeSelectedEntity(repository.GetEntityByName("ConfigTestSut"));
            }
        }

        /// <summary>
        /// Runs run while the operator at the console answers each dialog of type T that shows
        /// (on the dialog's thread).
        /// </summary>
        public static void WithOperator<T>(Action<T> answer, Action run) where T : Form
        {
            bool running = true;
            var operatorAtTheConsole = new Thread(() =>
            {
                var answered = new HashSet<T>();
                while (running)
                {
                    Thread.Sleep(100);
                    T form;
                    try
                    {
                        form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.IsHandleCreated && !answered.Contains(f));
                    }
                    catch (InvalidOperationException)
                    {
                        continue; // the list of forms changed while read
                    }
                    if (form == null)
                        continue;
                    answered.Add(form);
                    form.Invoke(() => answer(form));
                }
            }) { IsBackground = true };
            operatorAtTheConsole.Start();
            try
            {
                run();
            }
            finally
            {
                running = false;
            }
        }

        /// <summary>A control of the form, in whichever box it sits.</summary>
        public static TControl Find<TControl>(Control parent, string text) where TControl : Control
        {
            foreach (Control control in parent.Controls)
            {
                TControl found = control is TControl match && control.Text == text ? match : Find<TControl>(control, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static string Log(ILogicTestBlock step)
        {
            return step.Fullname + ": " + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }

        public static string Text(RecordsLogger log)
        {
            return string.Join("\n", log.Records.Select(r => r.Action + " " + r.Result));
        }
    }
}
