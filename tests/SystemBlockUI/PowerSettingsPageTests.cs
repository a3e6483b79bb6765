using System.Windows.Forms;
using ConfigMe.DataStructure.Entiteis;
using PetsPowerDataStructure;
using PowerDataStructure;
using Tests.ConfigEditor;
using Xunit;

namespace Tests.SystemBlockUI
{
    /// <summary>
    /// The power settings page of the SUT editor on a desktop ME SUT (shown beside the power
    /// provider page): Deep Sx without a policy is refused on save, a chosen policy is saved to the
    /// SUTs file.
    /// </summary>
    [Collection("ConfigRepository")]
    public class PowerSettingsPageTests
    {
        private const string PAGE = "Power Settings";

        private static LowPowerPolicy SavedPolicy()
        {
            var sut = (MeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("PowerSut");
            return sut.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios;
        }

        [Fact]
        public void DeepSxPolicyIsRequiredAndSaved()
        {
            MeEntity sut = EditorDriver.NewMeSut("PowerSut");
            sut.SystemBlock.PlatformData.PlatformType = PlatformType.Desktop;
            EditorDriver.WriteSuts(sut);
            string refused = null;
            EditorDriver.Run(PAGE,
                () =>
                {
                    Assert.Contains("PETS Power Provider", EditorDriver.PageTitles);
                    Assert.True(EditorDriver.Find<RadioButton>("rb_DeepSx").Checked);
                    Assert.Equal("", EditorDriver.Find<ComboBox>("cb_S4S5_policy").Text);
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => EditorDriver.CloseMessage(text => refused = text),
                () =>
                {
                    EditorDriver.Find<ComboBox>("cb_S4S5_policy").SelectedItem = "S5_S4_AC_DESKTOP_Workstation";
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => SavedPolicy() == LowPowerPolicy.S5_S4_AC_DESKTOP_Workstation && EditorDriver.CloseEditor());

            Assert.Contains("You must choose Deep S4 / S5 policy", refused);
            MeEntity saved = EditorDriver.ReadSut<MeEntity>("PowerSut");
            Assert.Equal(LowPowerPolicy.S5_S4_AC_DESKTOP_Workstation, saved.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios);
            Assert.Equal(LowPowerConfiguration.S4_S5_LOW_POWER_ENABLE, saved.SystemBlock.PlatformData.LowPower.LowPowerEnabled);
        }

        /// <summary>
        /// A server SUT saved with SUS well down disabled (as this page saves it) opens with that
        /// choice shown, and saving it again keeps it.
        /// </summary>
        [Fact]
        public void SusWellDownDisabledIsShownAndSavedAgain()
        {
            MeEntity sut = EditorDriver.NewMeSut("PowerSut");
            sut.SystemBlock.PlatformData.Platform = APSCommon.General.PlatformVersion.MTL;
            sut.SystemBlock.PlatformData.PlatformType = PlatformType.Server;
            sut.SystemBlock.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.DISABLE_SUS_WELL_UP_DOWN;
            sut.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.DISABLE_LOW_POWER_POLICY;
            EditorDriver.WriteSuts(sut);
            object before = null;
            EditorDriver.Run(PAGE,
                () =>
                {
                    before = ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("PowerSut");
                    Assert.True(EditorDriver.Find<RadioButton>("rb_SUSWellDown").Checked);
                    Assert.True(EditorDriver.Find<RadioButton>("rb_SUSWellDownDisabled").Checked);
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("PowerSut") != before && EditorDriver.CloseEditor());

            MeEntity saved = EditorDriver.ReadSut<MeEntity>("PowerSut");
            Assert.Equal(LowPowerConfiguration.DISABLE_SUS_WELL_UP_DOWN, saved.SystemBlock.PlatformData.LowPower.LowPowerEnabled);
            Assert.Equal(LowPowerPolicy.DISABLE_LOW_POWER_POLICY, saved.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios);
        }

        /// <summary>
        /// A mobile SUT saved with SUS well down, S5 only and DC and ACDC (a choice the page offers)
        /// opens with that policy shown, and saving it again keeps it.
        /// </summary>
        [Fact]
        public void SusWellDownS5OnlyWithAcdcIsShownAndSavedAgain()
        {
            MeEntity sut = EditorDriver.NewMeSut("PowerSut");
            sut.SystemBlock.PlatformData.Platform = APSCommon.General.PlatformVersion.Pets2_1;
            sut.SystemBlock.PlatformData.PlatformType = PlatformType.Client;
            sut.SystemBlock.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.Sus_Well_Down;
            sut.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5Only;
            sut.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.Ac_Battery;
            EditorDriver.WriteSuts(sut);
            object before = null;
            EditorDriver.Run(PAGE,
                () =>
                {
                    before = ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("PowerSut");
                    Assert.True(EditorDriver.Find<RadioButton>("rb_SUSWellDownEnabled").Checked);
                    Assert.True(EditorDriver.Find<RadioButton>("rb_DC_n_ACDC").Checked);
                    Assert.True(EditorDriver.Find<RadioButton>("rb_S5Only").Checked);
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("PowerSut") != before && EditorDriver.CloseEditor());

            MeEntity saved = EditorDriver.ReadSut<MeEntity>("PowerSut");
            Assert.Equal(LowPowerConfiguration.Sus_Well_Down, saved.SystemBlock.PlatformData.LowPower.LowPowerEnabled);
            Assert.Equal(LowPowerPolicy.S5Only, saved.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios);
            Assert.Equal(PowerSource.Ac_Battery, saved.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy);
        }
    }
}
