/*
 * Runs the MeManuf tool on the system under test through a remote helper and reports whether its
 * NFC check passed. Exec builds the helper from the record, the flags and the arguments, then
 * checks that a default host network exists. It resolves the firmware version for the platform,
 * picks the tool path for that version and runs the tool. Only if the run succeeds does it ask the
 * helper to judge the output. Missing network data or an unmapped platform ends the block with
 * false before anything runs.
 */
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;

namespace PIGeneral
{
    /// <summary>
    /// using PETS Local Agent in the OS to run MeManuf locally
    /// </summary>
    [TestBlock(Name = "LocalAgentMeManuf", Description = "Run MeManuf and get MeManuf output with given arguments by PETS local agent")]
    public class LocalAgentMeManuf : ITestBlock
    {
        #region members

        public bool IgnoreRFErrors { get; set; } = false;
        public string Arguments { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        #endregion members

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Running CMD with Memanuf");
            RemoteMeManuf remoteMeManuf = new RemoteMeManuf(ConfigMeEntity, IgnoreRFErrors, Arguments);

            // The host network comes from ConfigSystemEntity, while the platform below comes from
            // ConfigMeEntity, so both injected records must be set.
            if (ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default == null)
            {
                logger.LogResult("Network address was not found. Please check connection definitions.");
                return false;
            }

            // A null version means the platform has no known firmware mapping; the path selection
            // below needs this value, so the block stops here.
            var fwVersion = RemoteSutInformation.GetFwVersionByPlatformVersion(ConfigMeEntity.SystemBlock.PlatformData.Platform);
            if (fwVersion == null)
            {
                logger.LogActionAndResult("Unable to retrieve FW version for platform {0}", "Failed", ConfigMeEntity.SystemBlock.PlatformData.Platform);
                return false;
            }

            // Called before the run, with the firmware version used to choose the tool path.
            remoteMeManuf.FindTheCurrectPathForMeManufOnSut(fwVersion);

            var MeManufResult = remoteMeManuf.RunMeManufTestOnSut();
            // The exit code is logged whether or not the run succeeded.
            logger.LogResult("Synchronous command run completed  (Exit Code {0})", remoteMeManuf.ExitCode);
            // A failed run skips the output check and returns false; after a good run the result
            // is what CheckIfNFCTestPassed decides, so a clean run with a failed NFC check still
            // returns false.
            if (MeManufResult)
            {
                MeManufResult = remoteMeManuf.CheckIfNFCTestPassed();
                logger.LogActionAndResult(MeManufResult == true ? "Memanuf test passed successfully" : "Memanuf test failed", remoteMeManuf.MeManufOutput);
            }
            return MeManufResult;
        }
    }
}
