using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AMT_SW_GUI;
using ConfigGuiUtils;
using ConfigMe.DataStructure.Entiteis;
using Tests.Agent;
using Tests.ConfigEditor;
using Utils.Configuration;
using Xunit;

namespace Tests.ApplicationToolsBlockUI
{
    /// <summary>
    /// The local agent connectivity button of the OS credentials page, against the agent (107) started
    /// on 127.0.0.1: the results window shows the host answering the ping and the agent its version.
    /// </summary>
    [Collection("ConfigRepository")]
    public class AgentConnectivityTests
    {
        [Fact]
        public void AgentAnswersWithItsVersion()
        {
            // The agent also reads the SUTs file beside it (the console's here), whose selected SUT an earlier test set.
            File.Delete(AppConfig.SutsFile);
            List<string> results = null;
            using (var agent = new AgentFixture())
            {
                MeEntity sut = EditorDriver.NewMeSut("AgentConnSut");
                sut.ApplicationToolsBlock.Agent.CommunicationPort = agent.Port;
                EditorDriver.WriteSuts(sut);
                EditorDriver.Run("General Host Settings",
                    () => EditorDriver.Click(() => EditorDriver.Find<Button>("button_testLocalAgentConnectivity")),
                    () =>
                    {
                        // The results window names each shown check "success" or "failure": LAN ping, agent reply, same version.
                        Form shown = Application.OpenForms.OfType<LocalConnectivityRes>().FirstOrDefault(f => f.Visible);
                        if (shown == null || Application.OpenForms.OfType<ProgressWindow>().Any())
                        {
                            return false;
                        }
                        results = new[] { "pingLAN_res", "communicate_res", "version_res" }
                            .Select(field => ((Control)typeof(LocalConnectivityRes).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shown)).Name).ToList();
                        shown.Close();
                        return true;
                    },
                    EditorDriver.CloseEditor);
            }

            Assert.Equal(new[] { "success", "success", "success" }, results);
        }
    }
}
