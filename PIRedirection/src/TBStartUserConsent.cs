/*
 * Manual test block that runs the AMT user-consent flow end to end. Exec opens its own AMT
 * instance, fails unless consent is required for all redirection, fails if a session is already in
 * progress, and cancels any other pending consent process. It then sets display and session
 * timeouts, asks AMT to show the consent code, and polls until the code is being displayed. Next
 * it collects the code from the user in a dialog and sends it to AMT. The instance is disposed in
 * the finally block on every path, including a rethrown consent exception.
 */
using Amt;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.Manageability.UserConsent;
using Intel.PeTS.TDK;
using log4net;
using PIRedirection.UserConsentCode;
using Power;
using System;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;

namespace PIRedirection
{
    [TestBlock(Name = "StartUserConsent", Description = "Start user consent flow", Manual = true)]
    public class TBStartUserConsent : StoppableTB, ITestBlock
    {

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBStartUserConsent));

        #region constant

        /// <summary>
        /// Polling interval assigned when PollingInterval is 0.
        /// </summary>
        private const double DEFAULT_POLLING_INTERVAL = 250;
        /// <summary>
        /// Timeout in milliseconds assigned when Timeout is 0: 180000 ms, three minutes.
        /// </summary>
        private const double DEFAULT_TIMEOUT_INTERVAL = 180000;

        #endregion

        #region properity
        public double Timeout { get; set; }

        public double PollingInterval { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        #endregion

        #region Methods
        public TBStartUserConsent()
        {

        }

        // Entry point for the testblock.    
        public bool Exec(ref IResultLogger logger)
        {
            TimeSpan waitingTime = default(TimeSpan);
            // Set default time interval
            if (PollingInterval.ToString() == 0.ToString()) PollingInterval = DEFAULT_POLLING_INTERVAL;
            if (Timeout.ToString() == 0.ToString()) Timeout = DEFAULT_TIMEOUT_INTERVAL;


            // Connection details are built outside the try, so a failure here propagates without
            // reaching the finally block.
            ConnectionInfoEX connectionEx = MEBlockExtension.GetConnectionEx(ConfigMeBlock);
            IAMTInstance amt = null;

            try
            {
                // A new instance, not one from AmtPool, so disposing it in the finally block
                // leaves pooled instances untouched.
                amt = AMTInstanceFactory.CreateEX(connectionEx);
                logger.LogAction("Checking OptIn Required field");
                // Only the AllRedirection setting passes; any other value fails the block before
                // any consent state is changed.
                if (amt.UserConsent.GetSettings().FeaturesRequiringConsent == FeaturesRequiringConsent.AllRedirection)
                {
                    logger.LogResult("Success - User Consent is required for all Redirection services.");
                }
                else
                {
                    logger.LogResult("Failed - User Consent is not required for all Redirection services.");
                    return false;
                }

                var consentState = amt.UserConsent.GetState();
                logger.LogAction("Getting OptInState");

                if (consentState == ConsentProcessState.InSession)
                {
                    logger.LogResult("There is a KVM/Redirection session already started. Can't cancel the user consent.");
                    return false;
                }
                else if (consentState == ConsentProcessState.NotRequested)
                {
                    logger.LogResult("No need to cancel consent process.");

                }
                else
                {
                    // Any state other than InSession or NotRequested is treated as a pending
                    // process and cancelled; a failure is logged and the flow continues.
                    logger.LogResult("Consent process already exists, cancelling now.");
                    try
                    {
                        amt.UserConsent.CancelConsentProcess();
                    }
                    catch (Exception e)
                    {
                        logger.LogActionAndResult("Stopping Consent Process failed", (e.InnerException ?? e).ToString());
                    }
                }


                logger.LogAction("starting OptInService");

                // Lambdas cannot capture a ref parameter, so the logger is copied to a local for
                // the status callback.
                var tempLogger = logger;
                try
                {
                    UserConsentSettings consentSettings = amt.UserConsent.GetSettings();
                    // Both timeouts are written back through SetSettings before the code is
                    // requested.
                    consentSettings.DisplayTimeout = 900;
                    consentSettings.SessionTimeout = 900;
                    amt.UserConsent.SetSettings(consentSettings);
                    amt.UserConsent.DisplayConsentCode(status => 
                {
                    switch (status)
                    {
                        case DisplayCodeRequestStatus.DiscreteGfxCardDetected:
                            tempLogger.LogResult("Discrete GFX card detected.");
                            tempLogger.LogAction("Rebooting system");
                            // A discrete graphics card leads to a short press of the reset button
                            // through the power provider.
                            PetsPowerProvider.CurrentProvider.ShortResetButton();
                            break;
                        case DisplayCodeRequestStatus.Succeeded:
                            tempLogger.LogResult("Optin service started successfully");
                            break;
                        default:
                            tempLogger.LogResult("Failed to start OptIn service");
                            break;

                    }
                });
                }
                catch (UserConsentManageabilityException e)
                {
                    if (e.Failure == UserConsentFailure.OptInServiceBlocked)
                        logger.LogResult("OptIn service is blocked, try running this test again after a cool down of about 60 minutes");
                    else
                        logger.LogResult("Failed to start OptIn service");
                    // Rethrown, so Exec does not return false here.
                    throw;
                }

                logger.LogAction("Waiting for OptIn state");
                DateTime startTime = DateTime.Now;
                consentState = amt.UserConsent.GetState();
                // This is a busy poll: PollingInterval is never applied, and AbortPending ends the
                // wait and fails the block.
                while (!(consentState == ConsentProcessState.DisplayCodeRequested) && !AbortPending)
                {
                    consentState = amt.UserConsent.GetState();
                    waitingTime = DateTime.Now - startTime;
                    // e.g. with Timeout 180000, the loop returns false once 180 seconds pass since
                    // startTime without reaching DisplayCodeRequested.
                    if (!(Timeout.ToString() == 0.ToString()) && waitingTime.TotalMilliseconds >= Timeout)
                    {
                        logger.LogResult("Waiting Timeout!");
                        return false;
                    }
                }
                // The loop may end on abort rather than on the awaited state, so AbortPending is
                // checked again.
                if (AbortPending)
                {
                    logger.LogResult("Stopped");
                    return false;
                }
                logger.LogResult($"User Consent code is being displayed to the user, Waiting time {waitingTime.ToString()}");

                // Stays 0 if the dialog text is not a valid uint, and 0 is then what gets sent.
                uint code = 0;
                logger.LogAction("Getting User Consent Code from the user");
                // Another local copy of the ref logger, used by the dialog lambda for error
                // reporting.
                var resultLogger = logger;
                ThreadContextManager.RunFromMainThread(args =>
                {
                    // The logger arrives as the callback argument; any other argument type makes
                    // the lambda return without showing the dialog.
                    if (!(args is EventArgs<IResultLogger>))
                        return;
                    var argLogger = (args as EventArgs<IResultLogger>).arg;
                    using (var userConsentCodeForm = new UserConsentCodeForm())
                    {
                        var codestring = "";
                        userConsentCodeForm.ShowDialog();
                        codestring = userConsentCodeForm.code;
                        try
                        {
                            code = uint.Parse(codestring);
                            argLogger.LogResult("Code: {0}", codestring);
                        }
                        catch (Exception e)
                        {
                            e.ReportUserAndDebugLog(_debugLog, resultLogger, "User has entered an invalid code");
                        }

                    }
                }, new EventArgs<IResultLogger> { arg = logger });

                logger.LogAction("Sending User Consent code to AMT");
                // The code is sent as its decimal string.
                amt.UserConsent.SendCode(code.ToString());
                logger.LogResult("Code accepted, Redirection service is available for 15 minutes.");
            }
            finally
            {
                amt?.Dispose();
            }
            return true;
        }

        #endregion

        public MeEntity MEEntity { get; set; }
    }
}
