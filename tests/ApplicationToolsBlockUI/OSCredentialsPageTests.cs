using System.Linq;
using System.Windows.Forms;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Tests.ConfigEditor;
using Xunit;

namespace Tests.ApplicationToolsBlockUI
{
    /// <summary>
    /// The OS credentials page of the SUT editor: a bad agent port is refused with its reason,
    /// a good one is saved to the SUTs file.
    /// </summary>
    [Collection("ConfigRepository")]
    public class OSCredentialsPageTests
    {
        private const string PAGE = "General Host Settings";

        [Fact]
        public void BadPortIsShownAndGoodPortIsSaved()
        {
            MeEntity sut = EditorDriver.NewMeSut("OsSut");
            EditorDriver.WriteSuts(sut);
            string shown = null;
            EditorDriver.Run(PAGE,
                () =>
                {
                    Assert.Equal("12000", EditorDriver.Find<TextBox>("tb_Port").Text);
                    EditorDriver.Find<TextBox>("tb_Port").Text = "70000";
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => EditorDriver.CloseMessage(text => shown = text),
                () =>
                {
                    EditorDriver.Find<TextBox>("tb_Port").Text = "12345";
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => ((MeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("OsSut")).ApplicationToolsBlock.Agent.CommunicationPort == 12345
                    && EditorDriver.CloseEditor());

            Assert.Contains("Invalid port", shown);
            MeEntity saved = EditorDriver.ReadSut<MeEntity>("OsSut");
            Assert.Equal(12345, saved.ApplicationToolsBlock.Agent.CommunicationPort);
            // The stored LAN entry is updated, not added again.
            Assert.Single(saved.SystemBlock.OsData.HostNetworks.List);
        }

        /// <summary>
        /// An ME SUT on LAN and WLAN (LAN the default) whose ME has only a LAN network is saved,
        /// with the host's WLAN entry.
        /// </summary>
        [Fact]
        public void SutOnLanAndWlanWithoutMeWlanIsSaved()
        {
            MeEntity sut = EditorDriver.NewMeSut("OsSut");
            sut.SystemBlock.NetworkSkuData.SupportedNetworkInterface = SupportedNetworkInterfaces.WIRED_AND_WIRELESS;
            sut.SystemBlock.OsData.HostNetworks.List.Add(new NetworkDetails(NetworkInterface.WLAN, "127.0.0.1", null, null));
            sut.MeBlock.Networks.List.Add(new NetworkDetails(NetworkInterface.LAN, "127.0.0.1", null, null));
            EditorDriver.WriteSuts(sut);
            object before = null;
            EditorDriver.Run(PAGE,
                () =>
                {
                    before = ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("OsSut");
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("OsSut") != before && EditorDriver.CloseEditor());

            MeEntity saved = EditorDriver.ReadSut<MeEntity>("OsSut");
            Assert.Equal("127.0.0.1", saved.SystemBlock.OsData.HostNetworks.Wireless.Address);
        }
    }
}
