using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using PIBootOptions;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// 052's boot option and event log steps in a package run through TestCaseManager against the AMT
    /// stand-in, on the test SUT at 127.0.0.1.
    /// </summary>
    [Collection("ConfigRepository")]
    public class BootOptionsTests
    {
        private static string Log(ILogicTestBlock step)
        {
            return step.Fullname + ": " + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }

        [Fact]
        public void OptionsSetReadBackAndClearedAndTheLogSavedAndCleared()
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIBootOptions"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "052_PIBootOptions", "BootOptions.pkg"));
            manager.Exec();

            var steps = manager.TestCases.Single().TestBlocks;
            foreach (var step in steps)
                Assert.True(step.IsPass, Log(step));
            Assert.Contains("LockKeyboard is set to true", Log(steps[1]));
            Assert.Contains("Platform Event Trap (PET) Messages:", File.ReadAllText(Directory.GetFiles(Path.Combine(AppConfig.GetAbsolutePath("."), "BootOptionsTestLogs")).Last()));
        }

        [Fact]
        public void OptionsLeftSetAreNotCleared()
        {
            var sut = AmtSut.Entity();
            Assert.True(AmtSut.Run(typeof(TBVerifyLastBootStatus), "SetNextBiosBootOptions", out RecordsLogger log,
                ("ConfigMeEntity", sut), ("BootOptionFlags", "LockKeyboard")), AmtSut.Text(log));
            try
            {
                Assert.False(AmtSut.Run(typeof(TBVerifyLastBootStatus), "VerifyBootOptionsCleared", out log, ("ConfigMeEntity", sut)));
                Assert.False(AmtSut.Run(typeof(TBVerifyLastBootStatus), "VerifyLastBootStatus", out log, ("ConfigMeBlock", sut.MeBlock), ("BootStatus", "Failed")));
            }
            finally
            {
                Assert.True(AmtSut.Run(typeof(TBVerifyLastBootStatus), "ClearBootOptions", out log, ("ConfigMeEntity", sut)));
            }
        }
    }
}
