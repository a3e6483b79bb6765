/*
 * Applies MPHY lane settings through the ICC SDK, passing only the table length taken from
 * MPHYTableSize. The size is logged first, then a SetMPHYSettings command is built and run once.
 * The command's status gives the return value, and any exception is logged and turned into false.
 */
using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using UtilsICC.ICCSDK;

namespace PIICC.ICCSDKTBs
{
    /// <summary>
    /// Configures MPHY Lanes through the ICC SDK
    /// </summary>
    [TestBlock(Name = "SetMPHYSettings", Description = "Set MPHY Configuration")]
    public class TBSetMPHYSettings : ITestBlock
    {
        #region Properties

        public UInt32 MPHYTableSize { set; get; }

        #endregion Properties
        public bool Exec(ref IResultLogger logger)
        {
            // This is logged as its own action and result pair before the command, so the size is
            // recorded even if the run throws.
            logger.LogActionAndResult("MPHYTable Size", String.Format("{0}", MPHYTableSize));
            SetMPHYSettings MPHYCommand = new SetMPHYSettings
            {
                MPHYTableLength = MPHYTableSize
            };

            try
            {
                MPHYCommand.RunICCSDKCommand();
                logger.LogAction("Set MPHY Settings");

                if (MPHYCommand.Status == ICC_Status.SUCCESS)
                {
                    logger.LogResult("Passed, ICC SDK output: {0}", MPHYCommand.ErrorString);
                    return true;
                }
                else
                {
                    logger.LogResult("Failed, ICC SDK output: {0}", MPHYCommand.ErrorString);
                    return false;
                }
            }
            catch (Exception exc)
            {
                string m_errorMessage = exc.Message;
                // With an action already pending, only the message is attached as its result;
                // otherwise a separate "Error" action is written.
                if (logger.WaitingAction)
                {
                    logger.LogResult(m_errorMessage);
                }
                else
                {
                    logger.LogActionAndResult("Error", exc.Message);
                }
                return false;
            }
        }
    }
}
