using System.Linq;
using System.Windows.Forms;
using ConfigMe.DataStructure.Entiteis;
using Tests.ConfigEditor;
using Xunit;

namespace Tests.SystemBlockUI
{
    /// <summary>
    /// The feature-selection page of the SUT editor lists the prerequisites that 077's manager finds
    /// among 078's plug-ins for the SUT, and saves the checked ones to the SUTs file.
    /// </summary>
    [Collection("ConfigRepository")]
    public class FeatureSelectionPageTests
    {
        private const string PAGE = "Feature Selection";

        [Fact]
        public void PrerequisitesOfThePlugInsAreListedAndTheCheckedOnesSaved()
        {
            MeEntity sut = EditorDriver.NewMeSut("FeatureSut");
            sut.SystemBlock.PlatformData.Platform = APSCommon.General.PlatformVersion.TigerLake;
            sut.MeBlock.MEPlatformSize = PetsPowerDataStructure.PlatformSize.Full;
            EditorDriver.WriteSuts(sut);
            EditorDriver.Run(PAGE,
                () =>
                {
                    Assert.Contains(PAGE, EditorDriver.PageTitles);
                    var boxes = EditorDriver.Find<Panel>("pnlPrerequisitesCheckBoxes").Controls.OfType<CheckBox>().ToList();
                    // Shown to the user and available on a wired, full-size ME SUT of this platform that is no client
                    // (no S0ix, DC or WoWLAN), in the plug-ins' order.
                    Assert.Equal(new[] { "AMT_KVM", "AMT_SOL", "Power_WoL" }, boxes.Select(b => b.Name));
                    boxes.Single(b => b.Name == "AMT_SOL").Checked = false;
                    return EditorDriver.Click(() => EditorDriver.Editor.ButtonSave);
                },
                () => ((MeEntity)ConfigCore.ConfigEngine.ConfigRepository.Instance.GetEntityByName("FeatureSut")).SystemBlock.FeatureSelected.Count > 0
                    && EditorDriver.CloseEditor());

            var saved = EditorDriver.ReadSut<MeEntity>("FeatureSut").SystemBlock.FeatureSelected.Select(f => f.PrerequisitName).ToList();
            Assert.Contains("AMT_KVM", saved);
            Assert.DoesNotContain("AMT_SOL", saved);
        }
    }
}
