using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Amt;
using Amt.WsmanCommands;
using PIBootOptions;
using Intel.PeTS.TDK;
using TestCasesLib;
using Utils;
using Utils.MessagesManager;
using Utils.Configuration;
using Utils.ResultsLog;
using System.Windows.Forms;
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
        [Fact]
        public void OptionsSetReadBackAndClearedAndTheLogSavedAndCleared()
        {
            var steps = AmtSut.RunPackage("PIBootOptions", "PIBootOptions", "BootOptions.pkg");
            foreach (var step in steps)
                Assert.True(step.IsPass, AmtSut.Log(step));
            Assert.Contains("LockKeyboard is set to true", AmtSut.Log(steps[1]));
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
    
        [Fact]
        public void PollingFindsTheBootAlertOnlyOnceTheHostBoots()
        {
            var sut = AmtSut.Entity();
            var osBoot = new (string, object)[] { ("ConfigMeEntity", sut), ("Timeout", 300.0), ("WaitTimeout", 50.0), ("BaePetEventName", "OS boot"),
                ("BaePetSensorType", "0Fh"), ("BaePetEventType", "N/A"), ("BaePetEventOffset", "N/A"), ("BaePetEventData1", "N/A"),
                ("BaePetEventData2", "13h"), ("BaePetEventData3", "N/A"), ("BaePetEventData4", "N/A"), ("BaePetEventData5", "N/A") };
            Assert.True(AmtSut.Run(typeof(TBVerifyLastBootStatus), "ClearLogs", out RecordsLogger log, ("ConfigMeEntity", sut)), AmtSut.Text(log));
            Assert.False(AmtSut.Run(typeof(TBVerifyLastBootStatus), "PollingEvent", out log, osBoot));

            Assert.Equal(0, PowerCommands.PowerTransition(sut.MeBlock.GetWsmanConnection(), PowerAction.PowerCycle));
            Assert.True(AmtSut.Run(typeof(TBVerifyLastBootStatus), "PollingEvent", out log, osBoot), AmtSut.Text(log));
        }

        [Fact]
        public void EventLogCopiedOverTheShareHoldsTheBootAlerts()
        {
            // The log is saved into a folder this machine shares and copied over \\127.0.0.1\BootEvents
            // (the network stand-in); the operator confirms the defined alert VerifyEvents lists.
            // The share step spells the program folder as lanmeNia does ("." after the base directory), the
            // log step as AppConfig does: one folder only with the trailing separator a program's base has.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            setup.ApplicationBase = setup.ApplicationBase.TrimEnd('/') + "/";
            List<ILogicTestBlock> steps = null;
            AmtSut.WithOperator<PetAlertsUI>(form => AmtSut.Find<Button>(form, "Yes").PerformClick(),
                () => steps = AmtSut.RunPackage("PIBootOptions", "PIBootOptions", "EventLogShare.pkg", () =>
                {
                    // The runners name the package's report folder before they run it.
                    TestCaseManager.Instance.CurrentPacakgeLogDirectory = "EventLogShare";
                    TestCaseManager.Instance.Exec();
                }));

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Contains("Succeeded. BAE PET for OS boot", AmtSut.Log(steps[6]));
        }

        [Fact]
        public void OptionsPickedByTheOperatorAreSetAndTheBootsConfirmed()
        {
            // The operator picks PXE (hard drive for the reset) and a locked keyboard, types the
            // erase password, and answers that the boots went as chosen.
            Func<object, UserDialogEventArgs, DialogResponse> yes = (sender, args) => DialogResponse.Yes;
            UserDialogManager.Me.UserDialogEvent += yes;
            List<ILogicTestBlock> steps = null;
            try
            {
                AmtSut.WithOperator<Form>(form =>
                {
                    if (form is RSEPasswordUI)
                    {
                        AmtSut.Find<TextBox>(form, "").Text = "Erase-Me1";
                        AmtSut.Find<Button>(form, "OK").PerformClick();
                        return;
                    }
                    bool offered = form.Text.StartsWith("Available");
                    AmtSut.Find<RadioButton>(form, offered ? "Force PXE Boot" : "Force Hard-drive Boot").Checked = true;
                    AmtSut.Find<CheckBox>(form, "Lock Keyboard").Checked = true;
                    AmtSut.Find<Button>(form, offered ? "OK" : "Perform Boot").PerformClick();
                }, () => steps = AmtSut.RunPackage("PIBootOptions", "PIBootOptions", "OperatorSteps.pkg"));
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= yes;
            }

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Contains("LockKeyboard is set to true", AmtSut.Log(steps[2]));
            Assert.Contains("EnforceSecureBoot is set to true", AmtSut.Log(steps[4]));
            Assert.Equal("Erase-Me1", AmtSut.Read("AMT_BootSettingData", null, "RSEPassword"));
            Assert.Contains("BootSource: ForceHardDriveBoot", AmtSut.Log(steps[6]));
        }
    }
}
