using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ConfigCore.ConfigEngine;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.GlobalParameter;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIPSS
{
    /// <summary>
    /// The soft-strap checks of PIPSS as the runner runs them (a package through TestCaseManager, ValidateAnswerSheet
    /// through TestSetPluginsManager.ExecTestBlock): the answers come from an answer sheet, or from the user through
    /// the program's dialog event, whose handler here answers the yes/no questions and fills in the steps' own forms
    /// under Xvfb.
    /// </summary>
    [Collection("ConfigRepository")]
    public class PIPSSTests
    {
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PIPSS");

        private static ILogicTestBlock[] RunPackage(bool useAnswerSheet, string package = "SoftStraps.pkg")
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIPSS"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(Data, package));
            GlobalParameterManager.Instance["UseAnswerSheet"] = useAnswerSheet.ToString();
            manager.Exec();
            return manager.TestCases.Single().TestBlocks.ToArray();
        }

        private static string Log(ILogicTestBlock step)
        {
            return step.Name + ": " + string.Join("\n", ((IResultReader)step.Logger).Records.Select(r => r.Action + " " + r.Result));
        }

        private static void AssertStraps(ILogicTestBlock[] steps)
        {
            for (int i = 0; i < 8; i++)
                Assert.True(steps[i].IsPass, Log(steps[i]));
            Assert.False(steps[8].IsPass, Log(steps[8]));
            Assert.False(steps[9].IsPass, Log(steps[9]));
        }

        [Fact]
        public void SoftStrapsAreCheckedAgainstTheAnswerSheet()
        {
            ILogicTestBlock[] steps = RunPackage(true);
            AssertStraps(steps);
            Assert.Contains("Pass, PCIe Controller 1 value is 11b.", Log(steps[2]));
            Assert.Contains("Fail, Top Swap Block size value is 11b.", Log(steps[8]));
            Assert.Contains("Pass, FIA_LOSL8 value is 1011b.", Log(steps[7]));
        }

        /// <summary>
        /// The user at the program's dialogs: a yes/no question, or a step's own form filled in under Xvfb, is answered by
        /// the first answer whose key the question holds (a form's question is its labels' text): its first number is the
        /// choice (a radio button's tag where the form tags them, else its position; 1 yes, 0 no), its second checks the
        /// form's check box (lanes reversed). Questions without an answer are answered no.
        /// </summary>
        private static Func<object, UserDialogEventArgs, DialogResponse> User(params (string Key, int[] Answer)[] answers)
        {
            int[] Find(string question) => answers.FirstOrDefault(a => question.IndexOf(a.Key, StringComparison.OrdinalIgnoreCase) >= 0).Answer;
            return (sender, args) =>
            {
                if (args.DialogType == UserDialogTypes.YesNo)
                    return Find(args.StrMsg)?[0] == 1 ? DialogResponse.Yes : DialogResponse.No;
                if (args.DialogType != UserDialogTypes.CustomForm)
                    return DialogResponse.None;
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
                        if (form == null)
                            return;
                        var controls = All(form).ToList();
                        int[] answer = Find(string.Join("\n", controls.OfType<Label>().Select(l => l.Text)));
                        var choices = controls.OfType<RadioButton>().ToList();
                        if (answer != null) // else the form closes unanswered
                        {
                            (choices.FirstOrDefault(b => b.Tag?.ToString() == answer[0].ToString()) ?? choices[answer[0]]).Checked = true;
                            foreach (CheckBox box in controls.OfType<CheckBox>())
                                box.Checked = answer.Length > 1 && answer[1] == 1;
                        }
                        form.Close();
                    };
                    timer.Start();
                    ((ITBHandleGUI)args.CustomForm.plugin).CreateAndDisplayGUI(args.CustomForm.args);
                }
                return DialogResponse.None;
            };
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static ILogicTestBlock[] RunPackageAnswered(bool useAnswerSheet, string package, params (string Key, int[] Answer)[] answers)
        {
            Func<object, UserDialogEventArgs, DialogResponse> user = User(answers);
            UserDialogManager.Me.UserDialogEvent += user;
            try
            {
                return RunPackage(useAnswerSheet, package);
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= user;
            }
        }

        [Fact]
        public void SoftStrapsAreCheckedAgainstTheUsersAnswers()
        {
            // The user picks the same answers as the sheet's (boot block 256 KB, one x4 port with its lanes reversed, one x1 multi-VC port on lane 8).
            AssertStraps(RunPackageAnswered(false, "SoftStraps.pkg", ("Deep Sx", new[] { 1 }), ("boot block", new[] { 2 }),
                ("PCIe Controller 1 (", new[] { 0, 1 }), ("Multi VC Controller 1", new[] { 1 })));
        }

        /// <summary>Each step of a package but the last passes, with its answers from the sheet and from the user.</summary>
        private static void AssertPackage(string package, params (string Key, int[] Answer)[] answers)
        {
            foreach (bool useAnswerSheet in new[] { true, false })
            {
                ILogicTestBlock[] steps = RunPackageAnswered(useAnswerSheet, package, answers);
                for (int i = 0; i < steps.Length - 1; i++)
                    Assert.True(steps[i].IsPass, useAnswerSheet + " " + Log(steps[i]));
                Assert.False(steps.Last().IsPass, Log(steps.Last()));
            }
        }

        [Fact]
        public void LaneSplitsAndMultiVCLanesAreChecked()
        {
            AssertPackage("Lanes.pkg", ("PCIe Controller 2 (", new[] { 1, 0 }), ("PCIe Controller 3 (", new[] { 0, 1 }), ("PCIe Controller 4 (", new[] { 3, 0 }),
                ("PCIe Controller 5 (", new[] { 2, 0 }), ("PCIe Controller 6 (", new[] { 0, 0 }), ("Multi VC Controller 2", new[] { 3 }), ("Multi VC Controller 3", new[] { 0 }));
        }

        [Fact]
        public void ComboPortsAreChecked()
        {
            AssertPackage("Ports.pkg", ("port 2 as USB3 Port 6", new[] { 1 }), ("port 2 as USB3 Port 8", new[] { 1 }), ("port 4 as USB3 Port 10", new[] { 1 }),
                ("port 5 as USB3 port 5", new[] { 1 }), ("port 6 / USB3 port 6", new[] { 2 }),
                ("Combo Port 0 Strap", new[] { 0 }), ("Combo Port 1 Strap", new[] { 1 }), ("Combo Port 2 Strap", new[] { 2 }), ("Combo Port 3 Strap", new[] { 0 }),
                ("Combo Port 4 Strap", new[] { 1 }), ("Combo Port 5 Strap", new[] { 0 }), ("Combo Port 6 Strap", new[] { 2 }), ("Combo Port 7 Strap", new[] { 1 }));
        }

        // A ten-port platform: ports 8 and 9 are checked against their own answers (0: SATA, 3: by pin mode), not port 7's (1: PCIe).
        [Fact]
        public void PortsEightAndNineOfATenPortPlatformAreCheckedAgainstTheirAnswers()
        {
            ILogicTestBlock step = RunPackage(true, "TenPorts.pkg").Single();
            Assert.True(step.IsPass, Log(step));
            Assert.Contains("Pass, SATA / PCIe Combo Port 8 Strap value is 0b.", Log(step));
            Assert.Contains("Pass, SATA / PCIe Combo Port 9 Strap value is 11b.", Log(step));
        }

        [Fact]
        public void TpmSmbusAndWiredLanAreChecked()
        {
            AssertPackage("Devices.pkg", ("TPM connected", new[] { 1 }), ("Clock Frequency", new[] { 1 }), ("integrated wired LAN solution", new[] { 1 }),
                ("PHY attached", new[] { 2 }), ("GPD11", new[] { 1 }));
        }

        [Fact]
        public void SoftStrapsAreCheckedAgainstTheImage()
        {
            string tool = Path.Combine(Path.GetTempPath(), "fit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tool);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fitc.exe"), Path.Combine(tool, "fitc.exe"));
            File.WriteAllText(Path.Combine(Data, "Pss.img"), "Top Swap Block Size = 256KB\r\nPCIe Controller 1 = 1x4\r\nPCIe Controller 1 Lane Reversal = Yes\r\n" +
                "SLP_WLAN# / GPD9 = GPD9\r\nDeep Sx Platform Configuration = Supported\r\nPCIe Multi-VC Controller 1 = 1x1 on lane 8\r\nFIA Lane 8 Owner = PCIe Multi-VC\r\n\0");
            AutomationParameters.Instance.Single(s => s.SectionName == "FIT").AutomationParameter.Single(p => p.Name == "FITPath").Value = tool;
            AutomationParameter source = AutomationParameters.Instance.Single(s => s.SectionName == "SPI/PSS Automation").AutomationParameter.Single(p => p.Name == "AnswerSource");
            source.Value = "ImageValues";
            try
            {
                ILogicTestBlock[] steps = RunPackage(true);
                AssertStraps(steps);
                Assert.Contains("Pass, PCIeController1LaneReversal is 1, the image's 'Yes' expects 1", Log(steps[2]));
                Assert.Contains("Fail, BIOSBootBlocksize is 3, the image's '256KB' expects 2", Log(steps[8]));
            }
            finally
            {
                source.Value = "QuestionsToUser";
                Directory.Delete(tool, true);
            }
        }

        [Fact]
        public void AnswerSheetIsValidatedAgainstItsSchema()
        {
            Assert.True(Validate("PssAnswers.xml"));
            Assert.False(Validate("PssBadAnswers.xml"));
        }

        private static bool Validate(string sheet)
        {
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIPSS"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            var parameters = new Parameters
            {
                ["AnswerSheetPath"] = new ParameterInfo { Value = Path.Combine(Data, sheet) },
                ["AnswerSheetValidationPath"] = new ParameterInfo { Value = Path.Combine(Data, "PssSchema.xml") }
            };
            IResultLogger logger = new RecordsLogger();
            return TestSetPluginsManager.Me.ExecTestBlock("PIPSS", "ValidateAnswerSheet", ref parameters, ref logger, false);
        }
    }
}
