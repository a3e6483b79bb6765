using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.GlobalParameter;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's command and global-parameter steps in a package run through TestCaseManager:
    /// a command's output and exit code are checked, its output goes into a global parameter
    /// that the next command reads, and a wrong exit code fails its step.
    /// </summary>
    [Collection("ConfigRepository")]
    public class CommandStepsTests
    {
        private static readonly string Package = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "057_PIGeneral", "CommandSteps.pkg");

        private static string Log(ILogicTestBlock step)
        {
            return string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }

        [Fact]
        public void CommandOutputGoesThroughAGlobalParameterToTheNextCommand()
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIGeneral"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Package);

            manager.Exec();

            var steps = manager.TestCases.Single().TestBlocks;
            Assert.True(steps[0].IsPass, Log(steps[0]));
            Assert.Equal("tool version 4.2", GlobalParameterManager.Instance["Tool"].Trim());
            Assert.True(steps[2].IsPass, Log(steps[2]));
            Assert.False(steps[3].IsPass, "CMD with the wrong exit code");
        }
    }
}
