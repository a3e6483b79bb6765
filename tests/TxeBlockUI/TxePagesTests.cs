using System.Windows.Forms;
using ConfigCore.DataStructure.Info;
using ConfigTxe.DataStructures.Entities;
using Tests.ConfigEditor;
using Xunit;

namespace Tests.TxeBlockUI
{
    /// <summary>
    /// The TXE pages of the SUT editor on a TXE SUT: the system information page shows what was
    /// retrieved before, the power settings page loads and saves the G3 on S4/S5 support.
    /// </summary>
    [Collection("ConfigRepository")]
    public class TxePagesTests
    {
        [Fact]
        public void InformationIsShownAndG3SupportSaved()
        {
            TxeEntity sut = EditorDriver.NewSut<TxeEntity>("TxeSut");
            sut.SystemBlock.OsData.OsType = OsInfo.OSType.Windows;
            sut.TXEBlock.TXEInfo.TXEIDriverVersion = "2.1.0.1";
            EditorDriver.WriteSuts(sut);
            EditorDriver.Run("System Information",
                () =>
                {
                    Assert.Contains("Power Settings", EditorDriver.PageTitles);
                    Assert.DoesNotContain("Intel® ME Settings", EditorDriver.PageTitles);
                    Assert.Contains("TEXI Driver Version: 2.1.0.1", EditorDriver.Find<TextBox>("txtTxeInfo").Text);
                    Assert.Equal("Refresh", EditorDriver.Find<Button>("btn_InfoRefresh").Text);
                    EditorDriver.ShowPage("Power Settings");
                    CheckBox g3 = EditorDriver.Find<CheckBox>("cbxSupportG3onS4S5");
                    Assert.False(g3.Checked);
                    g3.Checked = true;
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => ((TxeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("TxeSut")).SystemBlock.PlatformData.SupportG3onS4S5
                    && EditorDriver.CloseEditor());

            Assert.True(EditorDriver.ReadSut<TxeEntity>("TxeSut").SystemBlock.PlatformData.SupportG3onS4S5);
        }
    }
}
