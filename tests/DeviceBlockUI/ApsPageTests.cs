using System.Windows.Forms;
using ConfigMe.DataStructure.Entiteis;
using PetsPowerDataStructure;
using PowerDataStructure;
using Tests.ConfigEditor;
using Xunit;

namespace Tests.DeviceBlockUI
{
    /// <summary>
    /// The power provider page of the SUT editor: it shows the saved delays, flags a bad delay
    /// while it is typed, and saves the delays (seconds on screen, milliseconds in the SUTs file).
    /// </summary>
    [Collection("ConfigRepository")]
    public class ApsPageTests
    {
        private const string PAGE = "PETS Power Provider";

        private static MeEntity Sut(string name)
        {
            var sut = EditorDriver.NewMeSut(name);
            sut.SystemBlock.PlatformData.PlatformType = PlatformType.MT;
            sut.DeviceBlock.Aps.ProviderType = PowerProviderType.APS3;
            sut.DeviceBlock.Aps.ApsConfiguration.ShortResetHoldTime = 1000;
            sut.DeviceBlock.Aps.ApsConfiguration.UnconditionalPowerHoldTime = 20000;
            return sut;
        }

        private static string ErrorOf(Control control)
        {
            var page = EditorDriver.Editor.Controls.Find("tb_rstDelay", true)[0].Parent;
            while (!(page is global::DeviceBlockUI.ApsPage))
            {
                page = page.Parent;
            }
            var provider = (ErrorProvider)typeof(global::DeviceBlockUI.ApsPage)
                .GetField("errorProvider1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
            return provider.GetError(control);
        }

        private static int SavedResetHoldTime()
        {
            var sut = (MeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("ApsSut");
            return sut.DeviceBlock.Aps.ApsConfiguration.ShortResetHoldTime;
        }

        [Fact]
        public void DelaysLoadValidateAndSaveThroughTheEditor()
        {
            EditorDriver.WriteSuts(Sut("ApsSut"));
            EditorDriver.Run(PAGE,
                () =>
                {
                    Assert.Contains(PAGE, EditorDriver.PageTitles);
                    // The saved override delay is shown, not the page's built-in default.
                    Assert.True(EditorDriver.Find<RadioButton>("rb_PBODelay").Checked);
                    Assert.Equal("20", EditorDriver.Find<TextBox>("tb_pwbtnoverrideDelay").Text);
                    Assert.Equal("1", EditorDriver.Find<TextBox>("tb_rstDelay").Text);
                    TextBox reset = EditorDriver.Find<TextBox>("tb_rstDelay");
                    reset.Text = "abc";
                    Assert.NotEqual("", ErrorOf(reset));
                    reset.Text = "2.5";
                    Assert.Equal("", ErrorOf(reset));
                    EditorDriver.Find<TextBox>("tb_pwbtnoverrideDelay").Text = "30";
                    return true;
                },
                () => EditorDriver.Click(() => EditorDriver.Editor.ButtonSave),
                () => SavedResetHoldTime() == 2500 && EditorDriver.CloseEditor());

            var saved = EditorDriver.ReadSut<MeEntity>("ApsSut");
            Assert.Equal(2500, saved.DeviceBlock.Aps.ApsConfiguration.ShortResetHoldTime);
            Assert.Equal(30000, saved.DeviceBlock.Aps.ApsConfiguration.UnconditionalPowerHoldTime);
            Assert.Equal(PowerProviderType.APS3, saved.DeviceBlock.Aps.ProviderType);
        }
    }
}
