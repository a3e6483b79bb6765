/*
 * Test blocks that drive AMT redirection on a managed system: setting the user-consent sprite
 * language, enabling and starting IDER and SOL sessions, stopping them, and running a full IDER CD
 * boot cycle that ends with a manual confirmation. Most blocks take a shared AMT instance from
 * AmtPool keyed by the configured MeBlock, so interface states changed by one block are seen by
 * the next. ChangeOptinLanguage instead creates and disposes its own connection. The IDERCD blocks
 * compose others: TBPowerButton and PollingS5 to reach S5, RedirectionTerminal to open listeners,
 * and TBEndRedirectionSession to close them afterwards.
 */
using System;
using System.IO;
using Intel.Manageability.Redirection;
using Intel.PeTS.TDK;
using Utils;
using Utils.Configuration;
using Utils.Exceptions;
using Utils.ResultsLog;
using Intel.Manageability;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using System.Threading;
using Intel.Manageability.BootControl;
using Intel.Manageability.Exceptions;
using PIPower;
using System.ComponentModel;
using Amt;

namespace PIRedirection
{
    /// <summary>
    /// Change the optin consent messages language
    /// </summary> 
    [TestBlock(Name = "ChangeOptinLanguage", Description = "Change the optin consent messages language")]
    public class ChangeOptinLanguage : ITestBlock
    {
                /// <summary>
                /// These uppercase keys are matched against Language.ToUpper(), so the setting is
                /// case-insensitive: "german" becomes "GERMAN" and selects SpriteLanguage.German.
                /// </summary>
                private const string ENGLISH_STR = "ENGLISH";
        private const string RUSSIAN_STR = "RUSSIAN";
        private const string GERMAN_STR = "GERMAN";

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Language must be non-null, because Exec calls ToUpper on it first. Any value other than
        /// the three names throws instead of returning false.
        /// </summary>
        public string Language { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            var language = Intel.Manageability.UserConsent.SpriteLanguage.English;
            switch (Language.ToUpper())
            {
                case ENGLISH_STR:
                    language = Intel.Manageability.UserConsent.SpriteLanguage.English;
                    break;
                case RUSSIAN_STR:
                    language = Intel.Manageability.UserConsent.SpriteLanguage.Russian;
                    break;
                case GERMAN_STR:
                    language = Intel.Manageability.UserConsent.SpriteLanguage.German;
                    break;
                default:
                    throw new Exception("Currently supports only English, Russian and German");
            }

            logger.LogAction(string.Format("setting Optin language to {0}", language));
            // A fresh connection is created here and disposed by the using block rather than taken
            // from AmtPool, so nothing stays open after the language is set. English is passed as
            // the fallback language.
            using (var amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                amt.UserConsent.Local.SetSpriteLanguage((Intel.Manageability.UserConsent.SpriteLanguage)language, Intel.Manageability.UserConsent.Fallback.English);
            }

            logger.LogResult("SUCCESS --- Succeed to set consent messages language");

            return true;
        }

    }

    /// <summary>
    /// Close SOL and IDER sessions
    /// </summary> 
    [TestBlock(Name = "CloseSOLAndIDERSession", Description = "Close SOL and IDER sessions")]
    class TBCloseSOLAndIDERSession : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The overall result starts from the SOL step and is then ANDed with the IDER
                // step. The block succeeds only when both interfaces end up disabled or were
                // already disabled.
                bool breturn = false;
                var amt = AmtPool.GetInstance(ConfigMeEntity.MeBlock);
                logger.LogActionAndResult("Creating AMT instance", "Succeeded");
                if (amt.RedirectionSOL.GetInterfaceState() == true)
                {
                    // An active SOL session is stopped before its interface is disabled. The state
                    // is then read back, so a disable that did not take effect yields false.
                    amt.RedirectionSOL.StopSOL();
                    amt.RedirectionSOL.SetInterfaceState(false);
                    logger.LogActionAndResult("Closing SOL session", "Succeeded");
                    breturn = !amt.RedirectionSOL.GetInterfaceState();
                }
                else
                {
                    logger.LogActionAndResult("Closing SOL session", "SOL session is already closed");
                    breturn = true;
                }

                if (amt.RedirectionIDER.GetInterfaceState() == true)
                {
                    amt.RedirectionIDER.StopIDER();
                    amt.RedirectionIDER.SetInterfaceState(false);
                    logger.LogActionAndResult("Closing IDER session", "Succeeded");
                    breturn &= !amt.RedirectionIDER.GetInterfaceState();
                }
                else
                {
                    logger.LogActionAndResult("Closing IDER session", "IDER session is already closed");
                    // ANDing breturn with itself leaves it unchanged, so an IDER interface that is
                    // already off keeps the SOL result. Example: if the SOL readback is still
                    // enabled (false) and IDER is already off, the result is false and the failure
                    // log below is written.
                    breturn &= breturn;
                }

                // The PuTTY terminal started by TBStartSOLSession is stopped and its instance
                // cleared only when one exists.
                if (TerminalInstance.GetInstance() != null)
                {
                    Terminal.Stop();
                    TerminalInstance.Clear();
                }
                if (!breturn)
                {
                    logger.LogActionAndResult("Closing SOL and IDER sessions", "failed, Unable to close SOL and IDER sessions");
                }
                return breturn;

            }
            catch (Exception ex)
            {
                // Any exception from the AMT calls or the terminal handling is reported by its
                // message only and turned into false.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// The function open IDER session and reboot from remote cd/dvd
    /// </summary>
    [TestBlock(Name = "StartIDERSession", Description = "Start IDER session")]
    class TBStartIDERSession : StoppableTB, ITestBlock
    {
        /******************Parameters**************************/
        /// <summary>
        /// CD Image path parameter.
        /// </summary>
        private string _imagePath;

        /// <summary>
        /// Config Entity
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// CD Image path parameter.
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }

        /// <summary>
        /// Test Block should fail.
        /// </summary>
        public bool NegativeCase { get; set; }


        /// <summary>
        /// Open IDER session and reboot from remote cd/dvd
        /// </summary>
        /// <param name="logger"></param>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                bool bResult = false;

                // The image file must exist at its absolute path before any AMT call is made. A
                // missing file fails the block even when NegativeCase is set.
                if (string.IsNullOrEmpty(ImagePath) || !File.Exists(AppConfig.GetAbsolutePath(ImagePath)))
                {
                    logger.LogActionAndResult(
                        "Check if ISO image path provided is correct",
                        "Unable to Find file {0}, make sure to connect PETS management console to the Internet, then run Prerequisites Manager from Tools menu, and download Bootable ISO Image",
                        ImagePath);
                    return false;
                }
                var amt = AmtPool.GetInstance(ConfigMeEntity.MeBlock);
                logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                // bResult starts false, so this is just the open result. In the normal case a
                // failure throws from OpenIDERInterface; in NegativeCase it returns false and
                // execution continues.
                bResult |= OpenIDERInterface(ref logger, amt);

                // A negative test expects the listener to be refused, so a successful open ends
                // the block at once with false.
                if (bResult && NegativeCase)
                {
                    logger.LogActionAndResult("Failed", "IDER should be disabled");
                    return false;
                }

                // Start IDER
                bResult |= StartIDER(ref logger, amt);
                // In the normal case this line is reached only when both steps succeeded, so the
                // result is true. In NegativeCase it is reached only after the open failed, so the
                // result is true when StartIDER also failed and false when it succeeded.
                bResult = NegativeCase ? !bResult : bResult;
                return bResult;

            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }

        private bool StartIDER(ref IResultLogger logger, IAMTInstance amtInstance)
        {
            // Start IDER
            try
            {
                // The configured path is resolved the same way as in Exec's existence check, so
                // the checked file is the one that gets redirected.
                var sImagePath = AppConfig.GetAbsolutePath(ImagePath);

                amtInstance.RedirectionIDER.StartIDERCD(sImagePath);
                logger.LogActionAndResult("Starting IDER session", "Succeeded");
                
                return true;
            }
            catch (Exception startIderExc)
            {
                // In NegativeCase the expected failure is logged as a success and reported as
                // false. Otherwise a new Exception carrying only the original message is thrown,
                // which Exec catches and logs.
                if (NegativeCase)
                {
                    logger.LogActionAndResult("Starting IDER Session", 
                        "Succeeded, (Negative case:{0})",
                        startIderExc.Message);
                    return false;
                }
                throw new Exception(startIderExc.Message);
            }
        }

        private bool OpenIDERInterface(ref IResultLogger logger, IAMTInstance amtInstance)
        {
            try
            {
                // Enables the IDER listener. Failure handling is the same as in StartIDER.
                amtInstance.RedirectionIDER.SetInterfaceState(true);
                logger.LogActionAndResult("Opening IDER listener", "Succeeded");
                return true;
            }
            catch (Exception openIderExc)
            {
                if (NegativeCase)
                {
                    logger.LogActionAndResult("Opening IDER listener", "Succeeded, (Negative case:{0})", openIderExc.Message);
                    return false;
                }
                throw new Exception(openIderExc.Message);
            }
        }
    }

    /// <summary>
    /// The function find start the putty terminal and open SOL session.
    /// </summary>
    [TestBlock(Name = "StartSOLSession", Description = "Open SOL session using putty")]
    class TBStartSOLSession : StoppableTB, ITestBlock
    {
        /// <summary>
        /// PuTTY path parameter.
        /// </summary>
        private string _puttyPath;

        /// <summary>
        /// Config Entity
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// PuTTY path parameter.
        /// </summary>
        public string PuttyPath
        {
            get { return _puttyPath; }
            set { _puttyPath = value; }
        }

        /// <summary>
        /// Test Block should fail.
        /// </summary>
        public bool NegativeCase { get; set; }

        /// <summary>
        /// Start Terminal and start SOL session.
        /// </summary>
        /// <param name="logger"></param>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                bool bResult = false;

                var amt = AmtPool.GetInstance(ConfigMeEntity.MeBlock);
                logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                // The flow matches TBStartIDERSession: take the open result first, return false at
                // once if a negative case managed to open the listener, and otherwise continue.
                bResult |= OpenSOLInterface(ref logger, amt);

                if (bResult && NegativeCase)
                {
                    logger.LogActionAndResult("Failed", "SOL should be disabled");
                    return false;
                }

                // PuTTY is launched for the configured ME with PuttyPath after the listener is
                // enabled and before SOL is started. In the negative case this still runs, once
                // the open has failed.
                TerminalInstance.GetInstance().StartPutty(ConfigMeEntity.MeBlock, PuttyPath);
                logger.LogActionAndResult("Initializing Putty", "Succeeded");

                //Start SOL
                bResult |= StartSOL(ref logger, amt);

                // Same inversion as in TBStartIDERSession: in NegativeCase the block passes only
                // when StartSOL failed.
                bResult = NegativeCase ? !bResult : bResult;
                return bResult;

            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }

        private bool StartSOL(ref IResultLogger logger, IAMTInstance amtInstance)
        {
            // Start SOL
            try
            {
                amtInstance.RedirectionSOL.StartSOL();
                logger.LogActionAndResult("Starting SOL session", "Succeeded");
                return true;

            }
            catch (Exception startSolExc)
            {
                if (NegativeCase)
                {
                    logger.LogActionAndResult("Starting SOL Session", 
                        "Failed, (Negative case:{0})",
                        startSolExc.Message);
                    return false;
                }
                throw new Exception(startSolExc.Message);
            }
        }

        private bool OpenSOLInterface(ref IResultLogger logger, IAMTInstance amtInstance)
        {
            try
            {
                // Enables the SOL listener. Failure handling matches OpenIDERInterface.
                amtInstance.RedirectionSOL.SetInterfaceState(true);
                logger.LogActionAndResult("Opening SOL listener", "Succeeded");
                return true;
            }
            catch (Exception openSolExc)
            {
                if (NegativeCase)
                {
                    logger.LogActionAndResult("Opening SOL listener", "Succeeded, (Negative case:{0})", openSolExc.Message);
                    return false;
                }
                throw new Exception(openSolExc.Message);
            }
        }

        public void PerformCleanup()
        {
            // Unlike TBCloseSOLAndIDERSession, Terminal.Stop is called here without first checking
            // TerminalInstance.
            Terminal.Stop();

        }
        
    }

    /// <summary>
    /// Close Redirections Sessions
    /// </summary> 
    [TestBlock(Name = "EndRedirectionSession", Description = "close open SOL ")]
    public class TBEndRedirectionSession : StoppableTB, ITestBlock
    {
        //
        // Config Entity member
        // 
        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// The function close open Redirection session.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            // Default may be null, in which case the logged address is null. ConfigMeBlock and
            // Networks must not be null.
            logger.LogAction("Closing {0} Redirection session",
                ConfigMeBlock.Networks.Default?.Address);

            //open instance
            var amt = AmtPool.GetInstance(ConfigMeBlock);
            // Sessions are stopped before listeners are closed. Nothing is caught here, so
            // failures reach the caller; in TBIDERCD they are caught by CloseRedirectionSession.
            RedirectionTerminal.StopSessions(amt);
            RedirectionTerminal.CloseListeners(amt);

            logger.LogResult("Succeed to close Redirection session");
            // A fixed 2000 ms pause follows. The block returns true whenever no exception
            // occurred.
            Wait(2000);
            return true;
        }


    }


    [TestBlock(Name = "IDERCD", Description = "Opens IDER session and reboot from remote cd image", Manual = true)]
    public class TBIDERCD : StoppableTB, ITestBlock
    {
        private static readonly log4net.ILog debug_log = log4net.LogManager.GetLogger(typeof(TBIDERCD));
        //Defines
        private const string QUESTION_NOBOOT = "Do you see an extra CD drive when you view \"My Computer\" on the OS of the SUT?";
        private const string UN_SECURE_QUESTION = "Was the IDER session started on the SUT as expected, and did the SUT display the following message after booting \"Hello from PETS - CD \"?";
        private const string SECURE_QUESTION = "Was the IDER session started on the SUT as expected, and did the SUT display the secure image after booting? ";
        /// <summary>
        /// Both values are in milliseconds. defaultDelay replaces a zero Delay and is also the
        /// fixed wait after the second power press; defaultS5Timeout is the S5 polling timeout used
        /// when S5Timeout is 0.
        /// </summary>
        private const int defaultDelay = 20000;
        private const int defaultS5Timeout = 30000;

        public TBIDERCD()
        {
            //set the default values
            InitialDefaultValues();
        }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public string ImagePath { get; set; }

        /// <summary>
        /// Delay is the number of milliseconds to wait after S5 before the listeners are opened.
        /// Exec replaces 0 with defaultDelay, and PerformRedirection casts the value to int with
        /// overflow checking.
        /// </summary>
        [StoppableTimeout]
        public double Delay { get; set; }
        [StoppableTimeout]
        public int S5Timeout { get; set; }
        public bool IsSecureBoot { get; set; }
        public bool CloseRedirection { get; set; }
        public bool ShowMessage { get; set; }
        /// <summary>
        /// When Reset is false, a failure in validation or redirection calls ResetAmt to power the
        /// system back up. When it is true, no power-up is attempted.
        /// </summary>
        public bool Reset { get; set; }

        /// <summary>
        /// BootToOS boots the hard drive instead of the IDER CD while still mounting the image, and
        /// the question then asks whether an extra CD drive appears in the OS.
        /// </summary>
        public bool BootToOS { get; set; }
        [ConfigMember]
        public ConfigCore.DataStructure.Blocks.DeviceBlock ConfigDeviceBlock { get; set; }
        [ConfigMember]
        public ConfigCore.DataStructure.Blocks.SystemBlock ConfigSystemBlock { get; set; }
        /// <summary>
        /// function open IDER session and reboot from remote cd/dvd
        /// </summary>
        /// <param name="logger"></param>
        public bool Exec(ref IResultLogger logger)
        {
            bool bRes = false;

            // The check compares text forms, so a Delay of exactly 0 (written "0") is replaced by
            // 20000 ms. Any other value is kept.
            if (Delay.ToString() == 0.ToString())
            {
                Delay = defaultDelay;
            }
            try
            {
                //validate parameters
                ValidateParameters();
                //redirect the information to the iso
                bRes = PerformRedirection(logger);
            }
            catch (Exception ex)
            {
                if (!Reset)
                {
                    ResetAmt();
                }
                ex.ReportUserAndDebugLog(debug_log, logger, ex.Message);
                bRes = false;
            }
            finally
            {
                // The session close runs on every path, including after an exception. The final
                // result is true only when the redirection passed and the close also returned
                // true.
                bool bSessionResult = CloseRedirectionSession(ref logger);
                bRes = bRes ? bSessionResult : false;
            }
            return bRes;

        }

        /// <summary>
        /// Display the question to the user
        /// </summary>
        private bool DisplayQuestion(IResultLogger logger)
        {
            //open confirmation popup
            string question;
            if (BootToOS)
            {
                question = QUESTION_NOBOOT;
            }
            else
            {
                question = IsSecureBoot ? SECURE_QUESTION : UN_SECURE_QUESTION;
            }
            // With ShowMessage off, no question is shown and true is returned. With it on, only a
            // No answer fails; any other response passes.
            if (ShowMessage)
            {
                logger.LogAction("Display Question to user: {0}", question);
                DialogResponse DialogRespons = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoButtons, question);
                logger.LogResult("Done Displaying - User Click on {0}", DialogRespons);
                if (DialogRespons == DialogResponse.No)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Redirect to remote CD image
        /// </summary>
        /// <param name="logger"></param>
        private bool PerformRedirection(IResultLogger logger)
        {
            // One power-button block is pressed twice: first before the S5 polling, then after the
            // boot source is set, to start the boot. It is disposed when the sequence ends or
            // throws.
            using (TBPowerButton tbPowerButton = new TBPowerButton())
            {
                tbPowerButton.Exec(ref logger);
                //Poling on S5 to be sure the system is in S5
                using (var tbPollingS5 = new PollingS5())
                {
                    tbPollingS5.ConfigSystemBlock = this.ConfigSystemBlock;
                    tbPollingS5.ConfigDeviceBlock = this.ConfigDeviceBlock;
                    // A zero S5Timeout is replaced on the block itself, so the 30000 ms default
                    // stays in place after this run.
                    if (S5Timeout == 0)
                    {
                        S5Timeout = defaultS5Timeout;
                    }
                    tbPollingS5.Timeout = S5Timeout;
                    bool tbPollingResult = tbPollingS5.Exec(ref logger);
                    logger.LogAction("Polling S5");
                    if (!tbPollingResult)
                    {
                        logger.LogResult("System not in S5. Failed");
                        throw new Exception("Failed. System not in S5");
                    }

                    logger.LogResult("System successfully went into S5. Sleeping for {0} seconds before doing next power button press", Delay / 1000);
                    // The checked cast makes a Delay above int.MaxValue throw OverflowException
                    // instead of wrapping. For example, 20000 waits 20 s, matching the Delay /
                    // 1000 shown in the log.
                    Wait(checked((int)Delay));
                }

                logger.LogAction("Opening IDER session to  {0}  ",
                    ConfigMeBlock?.Networks?.Default?.Address);
                var amt = AmtPool.GetInstance(ConfigMeBlock);
                try
                {
                    // Listeners are opened only after S5 is confirmed and the delay has passed. A
                    // failure is reported and rethrown, so Exec's catch and finally blocks still
                    // run.
                    RedirectionTerminal.OpenListeners(amt);
                }
                catch (Exception ex)
                {
                    logger.LogResult("failed to open listener");
                    ex.ReportUserAndDebugLog(debug_log, logger, "Failed to enable SOL -IDER listeners");
                    throw;
                }
                logger.LogResult("Listener opened");
                var path = AppConfig.GetAbsolutePath(ImagePath);
                //  Performing IDERCD,Just define the image location
                amt.RedirectionIDER.StartIDERCD(path);

                BootSourceEnum bootSources;

                // BootToOS selects ForceHardDriveBoot, otherwise IDERCD. The image is mounted in
                // both cases, which the no-boot question relies on.
                bootSources = BootToOS ? BootSourceEnum.ForceHardDriveBoot : BootSourceEnum.IDERCD;

                amt.BootControl.SetNextBoot(new BootSource(bootSources));
                logger.LogActionAndResult("Setting next boot option to IDER", "IDER boot option successfully set");

                //Press on power to start the boot
                tbPowerButton.Exec(ref logger);

                // A fixed 20000 ms wait lets the SUT boot before the user is asked. It does not
                // depend on Delay.
                Wait(defaultDelay);
            }
            return DisplayQuestion(logger);
        }

        /// <summary>
        /// Close the redirection session
        /// </summary>
        /// <param name="logger"></param>
        private bool CloseRedirectionSession(ref IResultLogger logger)
        {
            try
            {
                // TBEndRedirectionSession works on the pooled AMT instance for this MeBlock,
                // stopping sessions and closing listeners. When CloseRedirection is false this
                // step is skipped and still counts as success.
                if (CloseRedirection)
                {
                    using (var testBlock = new TBEndRedirectionSession { ConfigMeBlock = ConfigMeBlock })
                    {
                        testBlock.Exec(ref logger);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // If an action was logged without a result, the error is attached as that result.
                // Otherwise a full action-and-result pair is written.
                if (logger.WaitingAction)
                {
                    logger.LogResult("Error while returning Redirection Interface to original state.\n" + ex.Message);
                }
                else
                {
                    logger.LogActionAndResult("Error while returning Redirection Interface to original state", "Information: " + ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Validate parameters
        /// </summary>
        private void ValidateParameters()
        {
            // Only checks that a path was given. Whether the file exists is not checked here.
            if (string.IsNullOrEmpty(ImagePath))
            {
                throw new Exception("No Image path was supplied");
            }
        }

        /// <summary>
        /// Reset Amt instance after crash
        /// </summary>
        private void ResetAmt()
        {
            // Uses the pooled instance and powers up only when the OS power state is not On, which
            // covers a system left in S5 by PerformRedirection.
            var amt = AmtPool.GetInstance(ConfigMeBlock);
            if (amt.Power.CurrentOSPowerState.PowerState != Intel.Manageability.Power.PowerState.On)
            {
                //Perform power button
                amt.Power.Powerup();
            }
        }

        /// <summary>
        /// Set default values
        /// </summary>
        private void InitialDefaultValues()
        {
            // These values are set from the constructor, so both are true unless changed
            // afterwards.
            ShowMessage = true;
            CloseRedirection = true;
        }
    }



    /// <summary>
    /// Runs the same sequence as TBIDERCD with two differences. The next boot is set with
    /// EnforceSecureBoot, and the Delay wait comes after the boot source is set, just before the
    /// second power press, instead of right after S5.
    /// </summary>
    [TestBlock(Name = "IDERCD_ForceSecure", Description = "Opens IDER session with secure boot enabled and reboot from remote cd image", Manual = true)]
    public class TBIDERCD_ForceSecure : StoppableTB, ITestBlock
    {
        /// <summary>
        /// The logger is requested for TBIDERCD's type, so entries from both blocks share one
        /// logger name.
        /// </summary>
        private static readonly log4net.ILog debug_log = log4net.LogManager.GetLogger(typeof(TBIDERCD));

        //Defines
        private const string QUESTION_NOBOOT = "Do you see an extra CD drive when you view \"My Computer\" on the OS of the SUT?";
        private const string UN_SECURE_QUESTION = "Was the IDER session started on the SUT as expected, and did the SUT display the following message after booting \"Hello from PETS - CD \"?";
        private const string SECURE_QUESTION = "Was the IDER session started on the SUT as expected, and did the SUT display the secure image after booting? ?";
        private const int defaultDelay = 20000;
        private const int defaultS5Timeout = 30000;

        public TBIDERCD_ForceSecure()
        {
            //set the default values
            InitialDefaultValues();
        }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        [StoppableTimeout]
        public double Delay { get; set; }
        [StoppableTimeout]
        public int S5Timeout { get; set; }

        public string ImagePath { get; set; }
        public bool IsSecureBoot { get; set; }
        public bool CloseRedirection { get; set; }
        public bool ShowMessage { get; set; }
        public bool Reset { get; set; }

        public bool BootToOS { get; set; }
        [ConfigMember]
        public ConfigCore.DataStructure.Blocks.DeviceBlock ConfigDeviceBlock { get; set; }
        [ConfigMember]
        public ConfigCore.DataStructure.Blocks.SystemBlock ConfigSystemBlock { get; set; }
        /// <summary>
        /// function open IDER session and reboot from remote cd/dvd
        /// </summary>
        /// <param name="logger"></param>
        public bool Exec(ref IResultLogger logger)
        {
            // Unlike TBIDERCD, a zero Delay is not replaced here; PerformRedirection does that
            // just before it waits.
            bool bRes = false;
            try
            {
                //validate parameters
                ValidateParameters();
                //redirect the information to the iso
                bRes = PerformRedirection(logger);
            }
            catch (Exception ex)
            {
                if (!Reset)
                {
                    ResetAmt();
                }
                ex.ReportUserAndDebugLog(debug_log, logger, ex.Message);
                bRes = false;
            }
            finally
            {
                bool bSessionResult = CloseRedirectionSession(ref logger);
                bRes = bRes ? bSessionResult : false;
            }
            return bRes;

        }

        /// <summary>
        /// Display the question to the user
        /// </summary>
        private bool DisplayQuestion(IResultLogger logger)
        {
            //open confirmation popup
            string question;
            if (BootToOS)
            {
                question = QUESTION_NOBOOT;
            }
            else
            {
                question = IsSecureBoot ? SECURE_QUESTION : UN_SECURE_QUESTION;
            }
            if (ShowMessage)
            {
                logger.LogAction("Display Question to user: {0}", question);
                DialogResponse DialogRespons = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoButtons, question);
                logger.LogResult("Done Displaying - User Click on {0}", DialogRespons);
                if (DialogRespons == DialogResponse.No)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Redirect to remote CD image
        /// </summary>
        /// <param name="logger"></param>
        private bool PerformRedirection(IResultLogger logger)
        {
            using (TBPowerButton tbPowerButton = new TBPowerButton())
            {
                tbPowerButton.Exec(ref logger);
                //Poling on S5 to be sure the system is in S5
                using (var tbPollingS5 = new PollingS5())
                {
                    tbPollingS5.ConfigSystemBlock = this.ConfigSystemBlock;
                    tbPollingS5.ConfigDeviceBlock = this.ConfigDeviceBlock;
                    if (S5Timeout == 0)
                    {
                        S5Timeout = defaultS5Timeout;
                    }
                    tbPollingS5.Timeout = S5Timeout;
                    bool tbPollingResult = tbPollingS5.Exec(ref logger);
                    logger.LogAction("Polling S5");
                    if (!tbPollingResult)
                    {
                        logger.LogResult("System not in S5. Failed");
                        throw new Exception("Failed. System not in S5");
                    }
                }

                // The sleep mentioned in this log happens further down, after SetNextBoot, not at
                // this point.
                logger.LogResult("System successfully went into S5. Sleeping for {0} seconds before doing next power button press", Delay / 1000);
                // Unlike TBIDERCD, Networks is not null-checked here; only Default is.
                logger.LogAction("Opening IDER session to  {0}  ",
                    ConfigMeBlock.Networks.Default?.Address);
                var amt = AmtPool.GetInstance(ConfigMeBlock);
                try
                {
                    RedirectionTerminal.OpenListeners(amt);
                }
                catch (Exception ex)
                {
                    logger.LogResult("failed to open listener");
                    ex.ReportUserAndDebugLog(debug_log, logger, "Failed to enable SOL -IDER listeners");
                    throw;
                }
                logger.LogResult("Listener opened");
                var path = AppConfig.GetAbsolutePath(ImagePath);
                //  Performing IDERCD,Just define the image location
                amt.RedirectionIDER.StartIDERCD(path);

                BootSourceEnum bootSources;

                bootSources = BootToOS ? BootSourceEnum.ForceHardDriveBoot : BootSourceEnum.IDERCD;

                // EnforceSecureBoot is passed together with the boot source, which is what sets
                // this block apart. BootToOS still switches to ForceHardDriveBoot.
                amt.BootControl.SetNextBoot(new BootSource(bootSources),
                    Intel.Manageability.BootControl.BootOptionsFlags.EnforceSecureBoot);
                logger.LogActionAndResult("Setting next boot option to IDER (with enforcing secure boot)", "IDER boot option successfully set");

                //Waiting before turn on the system because we are not sure that the CD information are ready
                if (Delay.ToString() == 0.ToString())
                {
                    Delay = defaultDelay;
                }
                Wait(checked((int)Delay));

                //Press on power to start the boot
                tbPowerButton.Exec(ref logger);

                // This fixed 20000 ms wait before the question does not depend on Delay.
                Wait(defaultDelay);

                return DisplayQuestion(logger);
                }
            }

        /// <summary>
        /// Close the redirection session
        /// </summary>
        /// <param name="logger"></param>
        private bool CloseRedirectionSession(ref IResultLogger logger)
        {
            try
            {
                if (CloseRedirection)
                {
                    using (var testBlock = new TBEndRedirectionSession { ConfigMeBlock = ConfigMeBlock })
                    {
                        testBlock.Exec(ref logger);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                if (logger.WaitingAction)
                {
                    logger.LogResult("Error while returning Redirection Interface to original state.\n" + ex.Message);
                }
                else
                {
                    logger.LogActionAndResult("Error while returning Redirection Interface to original state", "Information: " + ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Validate parameters
        /// </summary>
        private void ValidateParameters()
        {
            if (string.IsNullOrEmpty(ImagePath))
            {
                throw new Exception("No Image path was supplied");
            }
        }

        /// <summary>
        /// Reset Amt instance after crash
        /// </summary>
        private void ResetAmt()
        {
            var amt = AmtPool.GetInstance(ConfigMeBlock);
            {
                // Powers up only when the OS power state is not On, as in TBIDERCD.
                if (amt.Power.CurrentOSPowerState.PowerState != Intel.Manageability.Power.PowerState.On)
                {
                    //Perform power button
                    amt.Power.Powerup();
                }
            }
        }

        /// <summary>
        /// Set default values
        /// </summary>
        private void InitialDefaultValues()
        {
            ShowMessage = true;
            CloseRedirection = true;
        }
    }

}
