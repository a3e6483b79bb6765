/*
 * Resets the system under test by sending a remote control power reset command over a WS-Man
 * connection to ME. The connection is opened on the wired or the wireless address. A result of 0
 * is followed by a wait of RestartDelay milliseconds before reporting success. The connection is
 * closed in the finally block whatever the outcome.
 */
using System;
using System.ComponentModel;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;
using Amt.WsmanCommands;
using Utils.Exceptions;
using Amt;
using ConfigMe.DataStructure.Blocks;

namespace PIPower
{
    /// <summary>
    /// Perform a Power reset by Sending Remote Control Command to the SUT
    /// </summary>
    [TestBlock(Name = "RCOPowerReset", Description = "Perform a Power reset by Sending Remote Control Command to the SUT")]
    public class RCOPowerReset : StoppableTB, ITestBlock
    {

        /// <summary>
        /// sets whether to use the ME's wireless address or not
        /// </summary>
        public bool UseWirelessAddress { get; set; }
        /// <summary>
        /// Delay in milliseconds waited after a successful reset command before the step returns.
        /// </summary>
        private int _restartDelay = 15000;

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        public RCOPowerReset()
        {
        }


        public int RestartDelay
        {
            get
            {
                return _restartDelay;
            }
            set
            {
                _restartDelay = value;
            }
        }

        public bool Exec(ref IResultLogger logger)
        {
            Intel.Management.Wsman.IWsmanConnection wsman = null;
            try
            {
                if (!UseWirelessAddress)
                {
                    wsman = MEBlockExtension.GetWsmanConnection(ConfigMeBlock, null, false);
                }
                else
                {
                    wsman = MEBlockExtension.GetWsmanConnectionWireless(ConfigMeBlock, null, true);
                }

                // A result of 0 means the command was accepted. Any other value is logged as an
                // error code and returns false without waiting.
                int result = PowerCommands.PowerTransition(wsman, PowerAction.ResetByRCO);
                if (result == 0)
                {
                    logger.LogActionAndResult("Sending Remote Control - Power Reset", "succeeded");

                    // The step returns only after this wait, giving the system time to restart.
                    Wait(_restartDelay, false);

                    logger.LogActionAndResult("Polling timeout for {0} seconds", "Done", _restartDelay / Const.SECOND);

                    return true;
                }
                else
                {
                    logger.LogActionAndResult("Sending Remote Control - Power Reset", "failed with Error code: {0}", result);
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a failure to open the connection, makes the step fail.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
            finally
            {
                // The connection is null when opening it threw, so there is nothing to close.
                if (wsman != null)
                {
                    wsman.Close();
                }
            }
        }
    }
}
