using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ConfigCore.ConfigEngine;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using PIPSS.PSSForms;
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
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "065_PIPSS");

        private static ILogicTestBlock[] RunPackage(bool useAnswerSheet)
        {
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "011_ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIPSS"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(Data, "SoftStraps.pkg"));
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

        [Fact]
        public void SoftStrapsAreCheckedAgainstTheUsersAnswers()
        {
            Func<object, UserDialogEventArgs, DialogResponse> user = (sender, args) =>
            {
                if (args.DialogType == UserDialogTypes.YesNo)
                    return args.StrMsg.Contains("Deep Sx") ? DialogResponse.Yes : DialogResponse.No;
                if (args.DialogType != UserDialogTypes.CustomForm)
                    return DialogResponse.None;
                // The user picks the same answers as the sheet's (boot block 256 KB, one x4 port with its lanes reversed, one x1 multi-VC port on lane 8).
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
                        if (form is PCIeLanes lanes)
                        {
                            lanes.Choice = 0;
                            lanes.Reversed = true;
                        }
                        else if (form is BiosBlockSize)
                            form.Controls.Find("rdb1X2_2X1", true).OfType<RadioButton>().Single().Checked = true;
                        else if (form is PSSForm question)
                            question.Choice = 1;
                        form?.Close();
                    };
                    timer.Start();
                    ((ITBHandleGUI)args.CustomForm.plugin).CreateAndDisplayGUI(args.CustomForm.args);
                }
                return DialogResponse.None;
            };
            UserDialogManager.Me.UserDialogEvent += user;
            try
            {
                AssertStraps(RunPackage(false));
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= user;
            }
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
