using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Tests.ConfigEditor;
using Xunit;

namespace Tests.MeBlockUI
{
    /// <summary>
    /// The ME page of the SUT editor: its Test Connectivity button refuses a bad ME address with its
    /// reason, then reaches the AMT stand-in at the good one, and the WLAN one at the address the ME
    /// takes from the wireless host; the ME user and WLAN address are saved to the SUTs file.
    /// </summary>
    [Collection("ConfigRepository")]
    public class MePageTests
    {
        private const string PAGE = "Intel® ME Settings";

        private static bool ClickTest() => EditorDriver.Click(() => EditorDriver.Find<Button>("button_testMeConnectivity"));

        [Fact]
        public void ConnectivityButtonReachesTheAmtAndTheUserIsSaved()
        {
            MeEntity sut = EditorDriver.NewMeSut("MeSut");
            sut.MeBlock.MEPlatformSize = PetsPowerDataStructure.PlatformSize.RB2;
            sut.MeBlock.MeUsers.Add(new UserInfo { UserName = "meadmin", Password = "P@ssw0rd", Authentication = UserInfo.AuthenticationType.DIGEST });
            sut.MeBlock.MeUsers.SetDefaultUser(0);
            var lan = new NetworkDetails(NetworkInterface.LAN, "127.0.0.1", null, null);
            sut.MeBlock.Networks.List.Add(lan);
            sut.MeBlock.Networks.SetDefault(lan);
            // A wireless host too: the page offers the WLAN test, whose ME address is the host's.
            sut.SystemBlock.NetworkSkuData.SupportedNetworkInterface = SupportedNetworkInterfaces.WIRED_AND_WIRELESS;
            sut.SystemBlock.OsData.HostNetworks.List.Add(new NetworkDetails(NetworkInterface.WLAN, "127.0.0.1", null, null));
            EditorDriver.WriteSuts(sut);
            string refused = null, reached = null, reachedWireless = null;
            EditorDriver.Run(PAGE,
                () =>
                {
                    Assert.Equal("meadmin", EditorDriver.Find<TextBox>("tb_UserName").Text);
                    EditorDriver.Find<TextBox>("tb_address").Text = "300.1.1.1";
                    return ClickTest();
                },
                () => EditorDriver.CloseMessage(text => refused = text),
                () =>
                {
                    EditorDriver.Find<TextBox>("tb_address").Text = "127.0.0.1";
                    EditorDriver.Find<TextBox>("tb_UserName").Text = "admin"; // the AMT's admin (amt.ini)
                    return ClickTest();
                },
                () => !Application.OpenForms.OfType<ProgressWindow>().Any() && EditorDriver.CloseMessage(text => reached = text),
                () => EditorDriver.Click(() => EditorDriver.Find<Button>("button_testWLANMeConnectivity")),
                () => !Application.OpenForms.OfType<ProgressWindow>().Any() && EditorDriver.CloseMessage(text => reachedWireless = text),
                () => EditorDriver.Click(() => EditorDriver.Editor.ButtonSave),
                () => ((MeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("MeSut")).MeBlock.MeUsers.DefaultUser.UserName == "admin"
                    && EditorDriver.CloseEditor());

            Assert.Contains("Invalid address", refused);
            Assert.Contains("Connection Succeeded", reached);
            Assert.Contains("Connection Succeeded", reachedWireless);
            MeEntity saved = EditorDriver.ReadSut<MeEntity>("MeSut");
            Assert.Equal("admin", saved.MeBlock.MeUsers.DefaultUser.UserName);
            Assert.Equal("127.0.0.1", saved.MeBlock.Networks.Find(NetworkInterface.WLAN).Address);
        }

        [Fact]
        public void AnRb3MeKeepsTheHostAddressWhenSaved()
        {
            MeEntity sut = EditorDriver.NewMeSut("MeSut");
            sut.MeBlock.MEPlatformSize = PetsPowerDataStructure.PlatformSize.RB3;
            sut.MeBlock.MeUsers.Add(new UserInfo { UserName = "meadmin", Password = "P@ssw0rd", Authentication = UserInfo.AuthenticationType.DIGEST });
            sut.MeBlock.MeUsers.SetDefaultUser(0);
            EditorDriver.WriteSuts(sut);
            EditorDriver.Run(PAGE,
                () =>
                {
                    EditorDriver.Find<TextBox>("tb_UserName").Text = "admin";
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => ((MeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("MeSut")).MeBlock.MeUsers.DefaultUser.UserName == "admin"
                    && EditorDriver.CloseEditor());

            // The RB3 ME has no address of its own on the page: it takes the host's.
            MeEntity saved = EditorDriver.ReadSut<MeEntity>("MeSut");
            Assert.Equal("127.0.0.1", saved.MeBlock.Networks.Default.Address);
        }
    }
}
