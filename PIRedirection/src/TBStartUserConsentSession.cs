/*
 * Starts an AMT user consent (opt-in) session and completes it with a code typed by the operator.
 * Exec runs three steps in order on one pooled AMT instance. VerifyOptinState clears a pending
 * consent request, or fails if a session is already active. StartOptinSession writes the timeouts
 * and asks the device to display a code. SendCodeToAMT waits for that request, collects the code
 * in a form on the main thread and sends it. When the device reports a discrete graphics card, the
 * operator is told, the SUT is restarted through the power test blocks, and ME is then polled over
 * the network.
 */
using System;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.UserConsent;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;

namespace PIRedirection
{
    [TestBlock(Name = "StartUserConsentSession", Description = "Start Opt-in session")]
    internal class TBStartUserConsentSession : StoppableTB, ITestBlock
    {
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(TBStartUserConsentSession));

        #region Config Members

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        #endregion

        #region Private Members
        private double _codeDisplayTimeout;
        private uint _displayTimeout;
        private uint _sessionTimeout;
        /// <summary>
        /// Shown in an OK dialog before the restart that a discrete graphics card requires.
        /// </summary>
        private string MSG = "The SUT is about to be restarted shortly. Note: It may be necessary to press ESC on the SUT to continue the boot process";
        /// <summary>
        /// Timeout handed to TBPollingMeOnByNetwork after a restart; PerformRestart reads this
        /// field directly.
        /// </summary>
        private int pollingMeByNetworkTimeOut = 120000;
        /// <summary>
        /// Delay handed to TBRestart; PerformRestart reads this field directly.
        /// </summary>
        private int restartDelay = 8000;
        #endregion

        #region Properties
        public uint DisplayTimeout
        {
            get { return _displayTimeout; }
            set { _displayTimeout = value; }
        }

        public uint SessionTimeout
        {
            get { return _sessionTimeout; }
            set { _sessionTimeout = value; }
        }

        /// <summary>
        /// Time to wait for the Opt-in code to be displayed, in milliseconds.
        /// 0 - wait until the code is received
        /// </summary>
        public double CodeDisplayTimeout
        {
            get { return _codeDisplayTimeout; }
            set { _codeDisplayTimeout = value; }
        }
        public int PollingMeByNetworkTimeOut
        {
            get
            {
                return pollingMeByNetworkTimeOut = 120000;
            }
            set
            {
                pollingMeByNetworkTimeOut = value;
            }
        }
        public int RestartDelay
        {
            get
            {
                return restartDelay = 8000;
            }
            set
            {
                restartDelay = value;
            }
        }
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Taken from AmtPool by the entity's MeBlock and not disposed here.
                IAMTInstance amtInstance = AmtPool.GetInstance(ConfigMeEntity.MeBlock);
                
                logger.LogActionAndResult("Creating AMT instance", "Succeeded");
                // Runs before the settings change, so a pending request is cancelled first; an
                // active session throws and ends Exec here.
                VerifyOptinState(ref logger, amtInstance);
                StartOptinSession(logger, amtInstance);
                SendCodeToAMT(logger, amtInstance);
            }
            catch (Exception exception)
            {
                // Each step signals failure by throwing; this handler is where that becomes a
                // false result.
                logger.LogActionAndResult("Failed", "error details: {0}", exception.Message);
                return false;
            }
            return true;
        }

        private static void VerifyOptinState(ref IResultLogger logger, IAMTInstance amtInstance)
        {
            var optinstate = amtInstance.UserConsent.GetState();
            
                // InSession throws instead of cancelling; states not named in these branches pass
                // through with no action.
                if (optinstate == ConsentProcessState.InSession)
                {
                    logger.LogActionAndResult("Getting Opt-in state", "In Session, Opt-in session is already started, Can not be stopped");
                    throw new Exception("Opt-in Session Can not be started");
                }
                else if (optinstate == ConsentProcessState.NotRequested)
                {
                    logger.LogActionAndResult("Getting  Opt-in state", "Not requested, No need to cancel Opt-in session");
                    return;
                }
                else if (optinstate == ConsentProcessState.Requested || optinstate == ConsentProcessState.CodeReceived || optinstate == ConsentProcessState.DisplayCodeRequested)
            {
                try
                {
                    amtInstance.UserConsent.CancelConsentProcess();
                    logger.LogActionAndResult("Getting Opt-in state", "Need to Stop  Opt-in session, Succeeded");
                }
                catch (Exception)
                {
                    throw;
                }

            }

        }

        private void StartOptinSession(IResultLogger logger, IAMTInstance amtInstance)
        {
            try
            {
                //Getting User Consent Settings
                UserConsentSettings userConsentSettings = amtInstance.UserConsent.GetSettings();

                //Updating Code Display and session timeout
                userConsentSettings.DisplayTimeout = this.DisplayTimeout / 1000;
                // Both timeouts are divided by 1000 with integer division; for example, 90500
                // becomes 90, and any value under 1000 becomes 0.
                userConsentSettings.SessionTimeout = this.SessionTimeout / 1000;

                //Updating New User Consent Settings
                amtInstance.UserConsent.SetSettings(userConsentSettings);
                //Display Consent Code
                amtInstance.UserConsent.DisplayConsentCode((DisplayCodeRequestStatus status) =>
                {
                    // Only the discrete graphics status triggers further work; other failures are
                    // logged without throwing.
                    switch (status)
                    {
                        case DisplayCodeRequestStatus.Succeeded:
                            logger.LogActionAndResult("Starting Opt-in session", "Opt-in session started successfully");
                            break;
                        case DisplayCodeRequestStatus.DiscreteGfxCardDetected:
                            logger.LogActionAndResult("Starting Opt-in session", "Discrete GFX card detected, restart SUT is required");
                            // A modal OK dialog, so the restart waits until the operator
                            // acknowledges the message.
                            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OK, this.MSG);
                            // Restart failures that throw are logged and rethrown from inside this
                            // callback.
                            PerformRestart(ref logger);
                            break;
                        default:
                            logger.LogActionAndResult("Starting Opt-in session", "Failed to start OptIn session");
                            break;

                    }
                });
            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Starting Opt-in session", "Failed to start OptIn session, failure:{0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Tries an OS restart through TBRestart and falls back to RCOPowerReset when that returns
        /// false. ME is polled over the network only after one of them succeeds; a false result is
        /// logged but does not throw.
        /// </summary>
        private void PerformRestart(ref IResultLogger logger)
        {
            try
            {
                
                    bool result = false;

                    using (var restartOs = new PIPower.TBRestart() { ConfigSystemEntity = this.ConfigSystemEntity, RestartDelay = restartDelay })
                        result = restartOs.Exec(ref logger);
                
                if (!result)
                {
                    _debugLog.DebugFormat("Issue occured while performing OS power reset");
                    using (var restartRCO = new PIPower.RCOPowerReset() { ConfigMeBlock = this.ConfigMeEntity.MeBlock })
                        result = restartRCO.Exec(ref logger);
                }
                if (!result)
                {
                    logger.LogActionAndResult("Restart ", "failed");
                }
                

                //PollingMe is needed to make sure DUT is interact with AMT interface.
                if(result)
                {
                    // Polling assumes the G3 power package and uses pollingMeByNetworkTimeOut; a
                    // failed poll is only logged.
                    using (var pollingMeOnByNetwork = new PIPower.TBPollingMeOnByNetwork() { ConfigMeEntity = this.ConfigMeEntity, ConfigSystemBlock = this.ConfigSystemEntity.SystemBlock, Timeout = this.pollingMeByNetworkTimeOut, CurrentPowerPackage = PowerPackage.G3 })
                        result = pollingMeOnByNetwork.Exec(ref logger);
                    if (!result)
                    {
                        logger.LogActionAndResult("PollingMeOnByNetwork", "failed");
                    }
                }
                

            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Restart operation Failed", "failure:{0}", e.Message);
                throw;
            }
        }
        /// <summary>
        /// Polls the consent state, lets the operator enter the code, then sends it; begin is taken
        /// on entry, so the final logged span covers the whole method.
        /// </summary>
        private void SendCodeToAMT(IResultLogger logger, IAMTInstance amtInstance)
        {
            //Get state
            ConsentProcessState state = amtInstance.UserConsent.GetState();
            int code = 0;
            DateTime begin = DateTime.Now;
            TimeSpan span = new TimeSpan();

            // Polls with no delay until the code is displayed or a stop is requested. A
            // CodeDisplayTimeout of zero means no timeout.
            while ((state != ConsentProcessState.DisplayCodeRequested) && (!AbortPending))
            {
                state = amtInstance.UserConsent.GetState();
                span = DateTime.Now - begin;

                // A CodeDisplayTimeout whose text form is 0 disables the timeout; with 30000, the
                // loop throws once 30 seconds have passed since begin.
                if ((CodeDisplayTimeout.ToString() != 0.ToString()) && (span.TotalMilliseconds >= CodeDisplayTimeout))
                {
                    logger.LogActionAndResult("Waiting for Opt-in code to be displayed", "Timeout");
                    throw new Exception("Timeout");
                }
            }

            // The loop also ends on a stop request, so this check separates a stop from a
            // displayed code.
            if (AbortPending)
            {
                logger.LogActionAndResult("Waiting for Opt-in code to be displayed", "Stopped");
                throw new Exception("Stopped");
            }

            logger.LogActionAndResult("Waiting for Opt-in code to be displayed", "Succeeded");

            // The form is shown from the main thread, and code is captured by the lambda and set
            // there.
            ThreadContextManager.RunFromMainThread((System.EventArgs args) =>
            {

                using (PIRedirection.UserConsentCode.UserConsentCodeForm customForm = new PIRedirection.UserConsentCode.UserConsentCodeForm())
                {
                    string userRecivedCode = "";


                    customForm.ShowDialog();
                    userRecivedCode = customForm.code;
                    try
                    {
                        // An entry that does not parse as an integer is logged and leaves code at
                        // 0, which is still sent below.
                        code = Int32.Parse(userRecivedCode);
                       logger.LogActionAndResult("Receiving Opt-in code from the user", "succeeded, Opt-in code: {0}", userRecivedCode);
                    }
                    catch (Exception)
                    {
                        logger.LogActionAndResult("Receiving Opt-in code from the user", "User has entered invalid code");
                    }
                }
            }, new EventArgs<IResultLogger>() { arg = logger });
            
            // Integer division for the logged minutes; for example, 300 gives 5 and 90 gives 1.
            uint sesTimeout = SessionTimeout / 60;
            logger.LogActionAndResult("Sending Opt-in code to AMT", "Opt-in session will be available for {0} minutes", sesTimeout);
            amtInstance.UserConsent.SendCode(code.ToString());
            span = DateTime.Now - begin;
            // The span runs from entry to this method, so it includes polling, the operator's
            // input and SendCode.
            logger.LogActionAndResult("Code accepted", "Done in: {0}", span);
        }


    }
}
