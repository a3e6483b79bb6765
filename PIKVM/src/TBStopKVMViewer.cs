/*
 * Closes every running VNC viewer and deletes the last viewer log through KVMUtils.CloseVNCViewer,
 * logging the outcome.
 */
using System;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using log4net;
using Utils;
using Utils.ResultsLog;
using static System.Console;
using System.ComponentModel;

namespace PIKVM
{
    [TestBlock(Name = "StopVNCViewer", Description = "Stop VNC viewer")]
    class TBStopKVMViewer : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Closing VNC viewer");

            // Exceptions from killing processes or deleting the log are not caught here and
            // propagate out of Exec.
            if (KVMUtils.CloseVNCViewer())
            {
                logger.LogResult("succeeded, VNC viewer closed");
            }
            else
            {
                logger.LogResult("Failed to close VNC viewer");
                return false;
            }
            return true;
        }
    }
}
