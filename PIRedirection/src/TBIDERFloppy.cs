/*
 * Runs a manual check that boots the target machine from a remote disk image over an IDER
 * redirection session. Exec first validates ImagePath. PerformRedirection then opens the
 * redirection listeners and powers the machine down. After a wait it starts IDER with the image,
 * selects IDER CD as the next boot source, and resets or powers up the machine before asking the
 * operator to confirm. Whatever happens, Exec then runs CloseRedirectionSession and ResetAmt, so
 * the session is ended when CloseRedirection is set and the machine is powered on if it is not
 * already on.
 */
using ConfigMe.DataStructure.Blocks;
using Intel.PeTS.TDK;
using System;
using System.Runtime.CompilerServices;
using Utils;
using Utils.ResultsLog;
using Utils.Exceptions;

namespace PIRedirection
{
    [TestBlock(Name = "IDERFloppy", Description = "Opens IDER session and reboot from remote floppy image", Manual = true)]
    public class TBIDERFloppy : StoppableTB, ITestBlock
    {
        private static readonly log4net.ILog debug_log = log4net.LogManager.GetLogger(typeof(TBIDERFloppy));
        private const string QUESTION_FLOPPY = "Was the IDER session started on the SUT as expected, and did you see the message \"Hello from PETS - Floppy\" ?";
        /// <summary>
        /// Written into Delay when Delay is 0, before the wait that follows the power-down.
        /// </summary>
        private const double defaultDelay = 5000.0;

        /// <summary>
        /// Sets ShowMessage and CloseRedirection to true; Reset stays false and Delay stays 0,
        /// which PerformRedirection replaces with defaultDelay.
        /// </summary>
        public TBIDERFloppy() => InitialDefaultValues();

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public string ImagePath { get; set; }

        public bool Reset { get; set; }

        public bool CloseRedirection { get; set; }

        public bool ShowMessage { get; set; }

        [StoppableTimeout]
        public double Delay { get; set; }

        /// <summary>
        /// Returns true only when PerformRedirection reports a confirmed boot and
        /// CloseRedirectionSession also succeeds; for example, a Yes answer followed by a failed
        /// close still gives false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            var result = false;
            try
            {
                ValidateParameters();
                result = PerformRedirection(logger);
            }
            catch (Exception exception)
            {
                exception.ReportUserAndDebugLog(debug_log, logger, exception.Message);

                // In the failure path, a machine left off is powered up here unless Reset was set;
                // the finally block calls ResetAmt again in either case.
                if (!Reset)
                    ResetAmt();

                result = false;
            }
            finally
            {
                // Runs on success and on failure, so a session opened before an exception is still
                // ended; a false close overrides a true redirection result.
                var isClosed = CloseRedirectionSession(ref logger);
                result = result ? isClosed : false;
                ResetAmt();
            }

            return result;
        }

        /// <summary>
        /// Powers the machine up only when its reported OS power state is anything other than On.
        /// </summary>
        private void ResetAmt()
        {
            var amt = AmtPool.GetInstance(ConfigMeBlock);
            if (amt.Power.CurrentOSPowerState.PowerState != Intel.Manageability.Power.PowerState.On)
                amt.Power.Powerup();
        }

        private bool DisplayQuestion(IResultLogger logger)
        {
            // With ShowMessage off, the check passes without asking; otherwise only a No answer
            // fails it.
            if (ShowMessage)
            {
                logger.LogAction("Display Question to user: {0}", QUESTION_FLOPPY);

                var response = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, QUESTION_FLOPPY);
                logger.LogResult("Done Displaying - User Click on {0}", response);

                if (response == DialogResponse.No)
                    return false;
            }
            return true;
        }

        private bool PerformRedirection(IResultLogger logger)
        {

            logger.LogAction("Opening IDER session to  {0}  ", ConfigMeBlock.Networks.Default?.Address);

            var amt = AmtPool.GetInstance(ConfigMeBlock);
            try
            {
                // A failure here is logged with its own message and rethrown, so Exec's catch also
                // reports it and the power steps are skipped.
                RedirectionTerminal.OpenListeners(amt);
            }
            catch (Exception exception)
            {
                exception.ReportUserAndDebugLog(debug_log, logger, "Failed to enable SOL -IDER listeners");
                throw;
            }

            // Relative ImagePath values are resolved through AppConfig before they are handed to
            // IDER.
            var imagePath = Utils.Configuration.AppConfig.GetAbsolutePath(ImagePath);

            amt.Power.PowerDown();
            // Compares text forms, so only a Delay that prints as 0 is replaced; the property
            // keeps 5000 afterwards.
            if (Delay.ToString() == 0.ToString())
                Delay = defaultDelay;

            // The cast drops any fraction; for example, 2500.7 waits 2500.
            Wait((int)Delay);
            amt.RedirectionIDER.StartIDERCD(imagePath);
            // The image and the next-boot choice are both set while the machine is off, before the
            // reset or power-up below.
            amt.BootControl.SetNextBoot(new Intel.Manageability.BootControl.BootSource(Intel.Manageability.BootControl.BootSourceEnum.IDERCD));

            if (Reset)
                amt.Power.Reset();
            else
                amt.Power.Powerup();

            logger.LogResult("Succeed to open IDER session and reboot");
            // Lets the machine boot from the image before the operator is asked what they saw.
            Wait(20000);
            return DisplayQuestion(logger);

        }

        /// <summary>
        /// Returns false only when ending the session throws; the Exec result of
        /// TBEndRedirectionSession is not checked, and nothing runs when CloseRedirection is false.
        /// </summary>
        private bool CloseRedirectionSession(ref IResultLogger logger)
        {
            try
            {
                if (CloseRedirection)
                {
                    using (var redirectionClose = new PIRedirection.TBEndRedirectionSession() { ConfigMeBlock = ConfigMeBlock })
                        redirectionClose.Exec(ref logger);

                }
            }
            catch (Exception exception)
            {
                // Logs as the result of an action already open, or as a complete action and result
                // pair when none is pending.
                if (logger.WaitingAction)
                    logger.LogResult(string.Format("Error while returning Redirection Interface to original state.\n{0}", exception.Message));
                else
                    logger.LogActionAndResult("Error while returning Redirection Interface to original state",
                        "Information: " + exception.Message);

                return false;
            }
            return true;
        }

        private void ValidateParameters()
        {
            // Throws before any AMT call; Exec's handlers still power the machine up and close the
            // session.
            if (string.IsNullOrEmpty(ImagePath))
                throw new Exception("No Image path was supplied");
        }

        private void InitialDefaultValues()
        {
            ShowMessage = true;
            CloseRedirection = true;
        }
    }
}
