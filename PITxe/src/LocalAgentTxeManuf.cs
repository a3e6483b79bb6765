/*
 * Test block that runs the TxeManuf tool on the SUT through a RemoteTxeManuf object, built from
 * the TXE entity and the Arguments string, and returns pass or fail. The exit code is always
 * logged. The tool's output is checked and logged only when the run itself reported success.
 */
using System;
using ConfigTxe.DataStructures.Entities;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.ResultsLog;

namespace PITxe
{
    [TestBlock(Name = "LocalAgentTxeManuf", Description = "Perform TxeManuf Tests using the local agent", Manual = false)]
    class LocalAgentTxeManuf : ITestBlock
    {
        public string Arguments
        {
            get; set;
        }

        [ConfigMember]
        public TxeEntity ConfigTxeEntity
        { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Running CMD with Txemanuf");
            RemoteTxeManuf txeManuf = new RemoteTxeManuf(ConfigTxeEntity, Arguments);

            Version OsBits = RemoteUtils.RemoteSutInformation.GetFwVersionByPlatformVersion(ConfigTxeEntity.SystemBlock.PlatformData.Platform);

            // Called on the same RemoteTxeManuf instance before the run, so the run below uses the
            // state this call sets up.
            txeManuf.FindTheCorrectPathForTxeManufOnSut(ConfigTxeEntity);

            Boolean result = txeManuf.RunTxeManufTestOnSut();
            logger.LogResult(@"Synchronous command run completed  (Exit Code {0})", txeManuf.ExitCode);

            // A failed run returns false at once, without checking or logging the tool output.
            if (result)
            {
                result = txeManuf.CheckIfTestPassed();
                logger.LogActionAndResult(@"Txemanuf test " + (result ? "passed successfuly" : "failed"), txeManuf.TxeManufOutput);
            }

            return result;
        }

    }
}
