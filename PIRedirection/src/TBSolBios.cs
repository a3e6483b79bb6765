/*
 * Test block that boots the system under test into a Serial-over-LAN session, optionally into BIOS
 * setup, and passes or fails on how the console session ends. Exec takes a pooled AMT instance,
 * powers down and waits unless Reset is set, starts a RedirectionTerminal, sets the next boot to
 * the SOL device and then resets or powers up. Unless NoPutty is set, it waits for the console to
 * close and maps that outcome to the result. On any exception it reports the error and tries to
 * power the system back on.
 */
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.Manageability.Power;
using Intel.PeTS.TDK;
using log4net;
using System;
using Utils.Exceptions;
using Utils.ResultsLog;

namespace PIRedirection
{
    [TestBlock(Name = "SOL", Description = "open SOL session")]
    public class TBSOLBios:StoppableTB, ITestBlock
    {
        #region consts

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBSOLBios));
        private Intel.Manageability.IAMTInstance _amt = null;
        private static log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(TBSOLBios));
        /// <summary>
        /// Value given to Delay when it is 0, later passed to Wait as an int.
        /// </summary>
        private const double defaultDelay = 5000;
        [ConfigMember]
        public MeEntity ConfigMeEntity{ get; set;}
        #endregion

        //getter and setters for the attributes.
        public string PuttyDirectory { get; set; }
        public bool EnterBIOS { get; set; }
        public bool Inverted { get; set; }
        public bool Reset { get; set; }
        public bool NoPutty { get; set; }
        [StoppableTimeout]
        public double Delay { get; set; }

        public TBSOLBios() : base()
        {
            this.NoPutty = false;
        }

        /// <summary>
        /// Maps how the terminal closed to a pass or fail: a user close or a pause/abort passes, a
        /// dropped connection or an already closed terminal fails, and an unknown value throws.
        /// </summary>
        private bool WaitForTerminalCloser(RedirectionTerminal terminal, ref IResultLogger logger)
        {
            logger.LogAction("Waiting for the user");
            
            var resultType = terminal.WaitForTerminalToBeClosed(AbortPending, _stopEvent);

            switch (resultType)
            {
                case RedirectionTerminal.TerminalClosedResultType.User :
                    logger.LogResult("The user had closed the console window");
                    return true;
                case RedirectionTerminal.TerminalClosedResultType.ConnectionDropped :
                    logger.LogResult("Redirection connection was dropped. Closing Putty");
                    return false;
                case RedirectionTerminal.TerminalClosedResultType.PauseOrAbort :
                    logger.LogResult("The action was aborted by the user");
                    return true;
                case RedirectionTerminal.TerminalClosedResultType.AlreadyClosed:
                    logger.LogResult("The Terminal is already closed");
                    return false;
                default :
                    throw new Exception("Missing implementation for RedirectionTerminal enum: " + resultType.ToString());
            }
        }
		
        /// <summary>
        /// Launches the Terminal front-end (putty.exe) and connects to AMT
        /// SOL/IDE-R using the supplied port. It throws exceptions if there
        /// are any errors.
        /// </summary>
        /// <param name="logger"></param>
        /// <returns>True or False</returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                var connectionEx = ConfigMeEntity.MeBlock.Networks.Default;

                if (EnterBIOS)
                {
                    if (connectionEx!=null)
                    logger.LogAction("Opening SOL session with BIOS to  {0} \nAMT Key = {1} ", connectionEx.Address, ConfigMeEntity.UniqueName);
                }
                else
                {
                    if (connectionEx != null)
                        logger.LogAction("Opening SOL session to  {0}\nAMT Key = {1} ", connectionEx.Address, ConfigMeEntity.UniqueName);
                }
                

                _amt = AmtPool.GetInstance(ConfigMeEntity.MeBlock);

                // With NoPutty the terminal gets an empty directory, and Exec returns true after
                // booting without waiting on a console.
                String puttyDir = NoPutty ? "" : PuttyDirectory;
                using (var terminal = new RedirectionTerminal(_amt, puttyDir))
                {
                    if (!Reset)
                    {
                        _amt.Power.PowerDown();
                        // Compares string forms, so only a Delay of exactly 0 gets the default;
                        // e.g. 0 becomes 5000 while 2500 stays 2500.
                        if (Delay.ToString() == 0.ToString())
                        {
                            Delay = defaultDelay;
                        }
                        Wait((int)Delay);
                    }
                    terminal.Start();
                    BootOptionsFlags bootFlag = BootOptionsFlags.UseSOLBootDevice;
                    if (EnterBIOS)
                    {
                        // e.g. EnterBIOS yields UseSOLBootDevice | BiosSetup; otherwise only the
                        // SOL device flag is set.
                        bootFlag |= BootOptionsFlags.BiosSetup;
                    }
                    _amt.BootControl.SetNextBoot(bootFlag);
                    if (Reset)
                    {
                        _amt.Power.Reset();
                    }
                    else
                    {
                        _amt.Power.Powerup();
                    }

                    logger.LogResult("Succeeded to open SOL session");
                    if (!NoPutty)
                    {
                        // With Inverted the terminal is stopped first and the wait result is
                        // negated; e.g. AlreadyClosed gives false, so Exec returns true.
                        if (Inverted)
                            terminal.Stop();
                        var result = WaitForTerminalCloser(terminal, ref logger);

                        return Inverted ? !result : result;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Exceptions whose message begins with this prefix are wrapped so the user sees
                // GeneralUtils.BIOS_ERROR, keeping the original as the inner exception.
                if (e.Message.StartsWith("In the SUT the BIOS setup field"))
                {
                    e = new Exception(GeneralUtils.BIOS_ERROR, e);
                }
                e.ReportUserAndDebugLog(_debugLog, logger, e.Message);
                // Without Reset the block may already have powered the system down, so it powers
                // up if the state is not On; errors here are only logged and Exec still returns
                // false.
                if (!Reset)
                {
                    try
                    {
                        if (_amt.Power.CurrentOSPowerState.PowerState != PowerState.On)
                        {
                            _amt.Power.Powerup();
                        }
                    }
                    catch(Exception ex)
                    {
                        _logger.Error(ex.ToString());
                    }
                }
                return false;
            }
        }
    }
}
