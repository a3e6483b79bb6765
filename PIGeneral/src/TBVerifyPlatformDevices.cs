/*
 * Fails the test step when the device manager on the system under test reports devices with
 * problems, logging the issue text and a suggested remedy; when the setting turns the step off, it
 * marks itself skipped instead.
 */
using System.Linq;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using Intel.PeTS.TDK;

using RemoteUtils;

using TestCasesLib;

using Utils;
using Utils.Properties;
using System.Management;

using Utils.GlobalParameter;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "VerifyPlatformDevices", Description = "Verify platform devices status from the device manager.")]
    public class TBVerifyPlatformDevices : ITestBlock
    {
        #region user parameters

        public string SkippedStatusCodes { get; set; }

        [ConfigMember]
        public SystemEntity ConfigEntity { get; set; }

        #endregion

        #region Interface Functions

        public bool Exec(ref IResultLogger logger)
        {
            // With the setting off, the current block of the first running test case is marked as
            // skipped and the step passes; if no running test case is found, the check runs
            // anyway.
            if (!Settings.Default.RunVerifyPlatformDevicesTestStep)
            {
                ILogicTestBlock logicTest = TestCaseManager.Instance.TestCases.Where(x => x.CurrentStatus == Status.Running).FirstOrDefault()?.CurrentTestBlock;
                if (logicTest != null)
                {
                    logicTest.isSkip = true;
                    return true;
                }
            }

            string issues = string.Empty;
            // A true result means problems were found, with their description written into issues;
            // SkippedStatusCodes is passed through to the check unchanged.
            if (RemoteSutInformation.CheckPlatformDevicesStatus(ConfigEntity, ref issues, SkippedStatusCodes))
            {
                logger.LogActionAndResult("Check Platform Devices", "Failed: There are issues in the device manager.");
                logger.LogActionAndResult("Platform Devices Issues:", issues);
                logger.LogActionAndResult("Suggestion for Platform Devices Issues:", "If you made a recent configuration changes, please make sure to update the related drivers, then run PETS SetupEnvironmentTest.xml package.");
                return false;
            }
            else
            {
                logger.LogActionAndResult("Check Platform Devices", "Pass: No issues found in the device manager.");
            }
            return true;
            #endregion
        }
    }
}
