using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using PackagesManagerLib;
using Prerequisites.Core;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.GlobalParameter;
using Utils.ResultsLog;
using Xunit;

namespace Tests.TestCases
{
    /// <summary>
    /// Packages loaded, saved and run through TestCaseManager as the program does: the SUT file
    /// loaded, the plug-ins found in the plug-ins folder, then Load and Exec. The package reads a
    /// UFS card with PIUFS, passes the LUN list to the next step with !GetValue(...)! and reads the
    /// size of the LUN that the global parameter LunId names.
    /// </summary>
    [Collection("ConfigRepository")]
    public class TestCaseManagerTests : IDisposable
    {
        private static readonly string Package = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "TestCasesLib", "UfsLuns.pkg");
        private static readonly string WaitingPackage = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "TestCasesLib", "WaitSteps.pkg");
        private readonly ManualResetEventSlim _started = new ManualResetEventSlim();
        private readonly List<ITestItem> _ended = new List<ITestItem>();
        private readonly List<string> _sizesRead = new List<string>();
        private readonly TestCaseManager _manager = TestCaseManager.Instance;

        public TestCaseManagerTests()
        {
            UseSut("ConfigTestSut");
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIUFS"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            _manager.Load(Package);
            _manager.EventUtils.StepEnd += OnStepEnd;
            _manager.EventUtils.StepStart += OnStepStart;
        }

        /// <summary>
        /// Puts the SUT of the config tests' SUT file into the repository the runner reads.
        /// </summary>
        private static void UseSut(string name)
        {
            if (ConfigRepository.Instance.GetEntityByName(name) == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName(name));
            }
            foreach (var entity in ConfigRepository.Instance.AllEntities)
                entity.Selected = entity.UniqueName == name;
        }

        public void Dispose()
        {
            _manager.EventUtils.StepEnd -= OnStepEnd;
            _manager.EventUtils.StepStart -= OnStepStart;
            // The abort notice stays for stoppable steps run outside a package run (the next run clears it).
            StoppableTB.AbortPending = false;
        }

        private void OnStepStart(object sender, StepStartEventArgs e)
        {
            _started.Set();
        }

        private void OnStepEnd(object sender, StepEndEventArgs e)
        {
            _ended.Add(e.Step);
            // Values passed between steps live until the end of the iteration.
            _sizesRead.Add(TestStepCommunicator.Me["ParamValue", "GetLunParamValue"]?.Value);
        }

        private ITestCase Test => _manager.TestCases.Single(t => t.RunTest);

        private ILogicTestBlock Step(int index) => Test.TestBlocks[index];

        [Fact]
        public void PackageIsSavedAndReadBack()
        {
            string copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pkg");
            try
            {
                _manager.Save(copy, true);
                _manager.Load(copy);
                Assert.Equal(new[] { "PIUFS.ReadCardInfo", "PIUFS.GetLunParamValue", "PIUFS.GetLunParamValue", "PIUFS.ReadCardInfo" }, Test.TestBlocks.Select(tb => tb.Fullname));
                Assert.Equal("!GetValue(ReadCardInfo,LunsInfo)!", Step(1).GetParameterValue("LunsInfo"));
                Assert.Equal("GlobalParameter.LunId==0", Step(2).Condition);
                Assert.Equal("1", GlobalParameterManager.Instance["LunId"]);
            }
            finally
            {
                File.Delete(copy);
            }
        }

        /// <summary>
        /// A package loaded for the SUT, as the main window does once a SUT is selected, with one of
        /// its steps hidden by the SUT's prerequisites (one step asks for APS, the next for no APS),
        /// and the description of a shown step edited, is saved: the save ends, and the file keeps
        /// every step, the hidden one too.
        /// </summary>
        [Fact]
        public void PackageWithAHiddenStepAndAnEditedStepIsSaved()
        {
            string copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pkg");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "TestCasesLib", "ApsSteps.pkg"), copy);
            try
            {
                PrerequisitesManager.Initialize(ConfigRepository.Instance.GetEntityByName("ConfigTestSut"));
                _manager.Load(copy, PrerequisitesManager.Instance.SupportedPrerequisites);
                Assert.Equal(2, Test.TestBlocks.Length);
                Step(0).Description = "The SUT's card";

                _manager.UpdatePackageManager(copy, true);
                Task save = Task.Run(() => _manager.Save(copy, true));
                Assert.True(save.Wait(10000), "the save did not end");
                _manager.Load(copy);

                Assert.Equal(new[] { "PIUFS.ReadCardInfo", "PIUFS.GetLunParamValue", "PIUFS.GetLunParamValue" }, Test.TestBlocks.Select(tb => tb.Fullname));
                Assert.Equal(new[] { "1", "0" }, Test.TestBlocks.Skip(1).Select(tb => tb.GetParameterValue("LUNId")));
            }
            finally
            {
                PrerequisitesManager.Clear();
                File.Delete(copy);
            }
        }

        /// <summary>
        /// The SUT's prerequisites, as the main window reads them to load a package, where the automation settings lack
        /// the SPI/PSS answer source: they are read, the answers not taken from the image.
        /// </summary>
        [Fact]
        public void PrerequisitesAreReadWithoutAnAnswerSource()
        {
            List<AutomationParameter> section = AutomationParameters.Instance.Single(s => s.SectionName == "SPI/PSS Automation").AutomationParameter;
            AutomationParameter source = section.Single(p => p.Name == "AnswerSource");
            int index = section.IndexOf(source);
            section.Remove(source);
            try
            {
                PrerequisitesManager.Initialize(ConfigRepository.Instance.GetEntityByName("ConfigTestSut"));
                Assert.Contains(PrerequisitesManager.Instance.SupportedPrerequisites, p => p.Name == "Configurations_Use_ImageValues");
            }
            finally
            {
                section.Insert(index, source);
                PrerequisitesManager.Clear();
            }
        }

        [Fact]
        public void StepOutputReachesTheNextStepAndResultsAreLogged()
        {
            _manager.Exec();

            Assert.True(Test.IsPass);
            Assert.Equal("1024", _sizesRead.Last());
            Assert.Contains(_ended.Single(s => s == Step(1)) is ILogicTestBlock tb ? ((IResultReader)tb.Logger).Records : null,
                r => r.Action == "Get Lun param value completed" && r.Result == "Success");
            // The third step runs only if LunId is 0.
            Assert.Equal(Status.SKIPPED, Step(2).CurrentStatus);
            Assert.Contains(Step(3), _ended);
        }

        [Fact]
        public void FailedStepWithStopEndsTheTest()
        {
            GlobalParameterManager.Instance.SetGlobalParameter("LunId", "7");
            Step(1).FailureBehavior = TestItemFailureBehavior.Stop;

            _manager.Exec();

            Assert.False(Test.IsPass);
            Assert.False(Step(1).IsPass);
            Assert.DoesNotContain(Step(3), _ended);
        }

        [Fact]
        public void FailedStepWithSkipAndContinueGoesOnToTheNextStep()
        {
            GlobalParameterManager.Instance.SetGlobalParameter("LunId", "7");
            Step(1).FailureBehavior = TestItemFailureBehavior.SkipAndContinue;

            _manager.Exec();

            Assert.False(Step(1).IsPass);
            Assert.Contains(Step(3), _ended);
        }

        [Fact]
        public void FailedStepAsksTheUserWhoFailsItWithNotes()
        {
            GlobalParameterManager.Instance.SetGlobalParameter("LunId", "7");
            Step(1).FailureBehavior = TestItemFailureBehavior.AskUser;
            Task answer = Task.Run(() => Answer("btnFailContinue", "LUN 7 is not on this card"));

            _manager.Exec();
            answer.Wait();

            Assert.False(Test.IsPass);
            Assert.Contains(((IResultReader)Step(1).Logger).Records, r => r.Action == "Test Operator Notes" && r.Result == "LUN 7 is not on this card");
            Assert.DoesNotContain(Step(3), _ended);
        }

        /// <summary>
        /// Runs one test case of the waiting package on a worker thread, as the main window does, once
        /// its first step has been waiting in StoppableTB.Wait for a second.
        /// </summary>
        private Task RunWaiting(string testName)
        {
            _manager.Load(WaitingPackage);
            foreach (ITestCase tc in _manager.TestCases)
                tc.RunTest = tc.Name == testName;
            Task run = Task.Run(() => _manager.Exec());
            Assert.True(_started.Wait(30000));
            Thread.Sleep(1000);
            return run;
        }

        /// <summary>
        /// Abort ends the wait of the running step at once (it does not wait out its twenty seconds),
        /// and the run with it: the next step does not run; the next run is not cut by it.
        /// </summary>
        [Fact]
        public void AbortEndsAStepWaitingInStoppableWait()
        {
            Task run = RunWaiting("Abort");
            _manager.Abort();

            Assert.True(run.Wait(5000), "the run did not end after the abort");
            Assert.False(Test.IsPass);
            Assert.Contains(Step(0), _ended);
            Assert.DoesNotContain(Step(1), _ended);

            // The next run starts with the reset that Exec begins with: the abort no longer stands.
            _manager.Reset();
            Assert.False(StoppableTB.AbortPending, "the abort still stands for the next run");
        }

        /// <summary>
        /// Pause lets the waiting step end, then holds the run before the next step until Resume.
        /// </summary>
        [Fact]
        public void PauseHoldsTheRunAfterTheWaitingStepUntilResume()
        {
            Task run = RunWaiting("Pause");
            _manager.Pause();

            Assert.False(run.Wait(5000), "the run went on while paused");
            Assert.Contains(Step(0), _ended);
            Assert.DoesNotContain(Step(1), _ended);

            _manager.Resume();
            Assert.True(run.Wait(10000), "the run did not go on after the resume");
            Assert.Contains(Step(1), _ended);
        }

        /// <summary>
        /// Waits for the ask-user dialog, writes the notes and presses the button, as the operator does.
        /// </summary>
        private static void Answer(string button, string notes)
        {
            for (int i = 0; i < 300; i++)
            {
                Form form = null;
                try
                {
                    form = Application.OpenForms.OfType<UserModeFrm>().FirstOrDefault(f => f.Visible);
                }
                catch (InvalidOperationException)
                {
                }
                if (form != null)
                {
                    form.Invoke(() =>
                    {
                        form.Controls.Find("txtNotes", true).Single().Text = notes;
                        ((Button)form.Controls.Find(button, true).Single()).PerformClick();
                    });
                    return;
                }
                Thread.Sleep(100);
            }
        }
    }
}
