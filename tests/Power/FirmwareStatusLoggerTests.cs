using System;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Power;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Power
{
    /// <summary>
    /// FWSTS collection after a power step: only when the setting is on and the SUT runs (S0),
    /// and only for Windows SUTs.
    /// </summary>
    [Collection("PowerProvider")]
    public class FirmwareStatusLoggerTests
    {
        [Fact]
        public void CollectsOnlyWhenEnabledAndTheSutRuns()
        {
            var settings = global::Power.Properties.Settings.Default;
            bool saved = settings.CheckFWSTSDataCollection;
            try
            {
                using (new PowerBox("SystemState=S5\n"))
                {
                    PowerBox.Configure(PowerProviderType.APS3);
                    var sut = new MeEntity();
                    sut.SystemBlock.OsData.OsType = OsInfo.OSType.Android;
                    var logger = new RecordsLogger();

                    settings.CheckFWSTSDataCollection = false;
                    logger.LogFWSTS(sut, false, SystemState.S0);
                    settings.CheckFWSTSDataCollection = true;
                    // The state comes from the box: S5, so nothing is read.
                    logger.LogFWSTS(sut);
                    Assert.Empty(logger.Records);

                    var ex = Assert.Throws<Exception>(() => logger.LogFWSTS(sut, false, SystemState.S0));
                    Assert.StartsWith("Unknown OS: Android", ex.Message);
                }
            }
            finally
            {
                settings.CheckFWSTSDataCollection = saved;
            }
        }
    }
}
