/*
 * Plays Windows system sounds to signal test outcomes while audible notifications are enabled.
 * HandleNotificaiton maps a finished logic test block or test case, together with a failure
 * behaviour, to a tone name. PlayNotificaiton turns that name into a sound-scheme registry key,
 * and PlayRegistrySound resolves the key to a sound file and plays it. DoDelay then blocks the
 * caller for 750 ms. The enabled flag is static, starts from the application settings and can be
 * changed at run time.
 */
using System;
using System.Media;
using System.Threading.Tasks;
using System.Timers;
using Intel.PeTS.TDK;
using log4net;
using PackagesManagerLib;
using Utils;

namespace SPC
{
    public static class NotificationManager
    {
        private static bool isEnabled = Utils.Properties.Settings.Default.AudibleNotificationsDuringTesting;
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(NotificationManager));

        public static bool IsEnabled
        {
            get { return NotificationManager.isEnabled; }
            set { NotificationManager.isEnabled = value; }
        }

        /// <summary>
        /// For a logic test block, the parent's failure behaviour and mainFailureBehaviour decide
        /// the tone. A fail where neither is ContinueOnFail or Ignore plays SystemNotification. A
        /// warning pass, or a fail, where either is ContinueOnFail plays Exclamation, and other
        /// cases stay silent. Example: a fail with the parent on Ignore and main on ContinueOnFail
        /// skips the first rule and plays Exclamation through the third.
        /// </summary>
        public static void HandleNotificaiton(ITestItem item, TestItemFailureBehavior mainFailureBehaviour)
        {
            if (NotificationManager.IsEnabled)
            {
                //IF This item is a LogicTestBlock check the LTB's TI FB
                if (item is ILogicTestBlock)
                {
                    ILogicTestBlock testInstance = item as ILogicTestBlock;
                    if (testInstance != null)
                    {
                        TestItemFailureBehavior itemFailureBehavior = testInstance.Parent.FailureBehavior;

                        //Report FAIL when FB is neither ContinueOnFail nor Ignore
                        if (!testInstance.IsPass && itemFailureBehavior != TestItemFailureBehavior.ContinueOnFail &&
                            itemFailureBehavior != TestItemFailureBehavior.Ignore
                            && mainFailureBehaviour != TestItemFailureBehavior.ContinueOnFail &&
                            mainFailureBehaviour != TestItemFailureBehavior.Ignore)
                        {
                            NotificationManager.PlayNotificaiton("SystemNotification");
                            return;
                        }

                        //Report FB == ContinueOnFail and PASS with Warning
                        if (testInstance.IsPass && testInstance.isWarning)
                        {
                            if (itemFailureBehavior == TestItemFailureBehavior.ContinueOnFail || mainFailureBehaviour == TestItemFailureBehavior.ContinueOnFail)
                            {
                                NotificationManager.PlayNotificaiton("Exclamation");
                                return;
                            }
                        }

                        //Report FB == ContinueOnFail and FAIL
                        if (!testInstance.IsPass &&
                            (itemFailureBehavior == TestItemFailureBehavior.ContinueOnFail || mainFailureBehaviour == TestItemFailureBehavior.ContinueOnFail))
                        {
                            NotificationManager.PlayNotificaiton("Exclamation");
                            return;
                        }
                    }
                }
                else if (item is ITestCase)
                {
                    // Test cases ignore failure behaviour: a warning pass plays Exclamation, a
                    // plain pass plays Asterisk and a fail plays CriticalStop. Items of any other
                    // type play nothing.
                    ITestCase testCaseInstance = item as ITestCase;
                    if (testCaseInstance != null)
                    {
                        //Report TC PASS with Warning
                        if (testCaseInstance.IsPass && testCaseInstance.isWarning)
                        {
                            NotificationManager.PlayNotificaiton("Exclamation");
                            return;
                        }

                        //Report TC PASS
                        if (testCaseInstance.IsPass && !testCaseInstance.isWarning)
                        {
                            NotificationManager.PlayNotificaiton("Asterisk");
                            return;
                        }
                        //Report TC FAIL
                        if (!testCaseInstance.IsPass)
                        {
                            NotificationManager.PlayNotificaiton("CriticalStop");
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the new-mail tone, when enabled, for events that carry no test result.
        /// </summary>
        public static void HandleNotificaiton()
        {
            if (NotificationManager.IsEnabled)
            {
                NotificationManager.PlayNotificaiton("NewMailNotification");
            }
        }

        /// <summary>
        /// An unknown tone name plays nothing but still incurs the 750 ms delay, which runs after
        /// the lock block on every call.
        /// </summary>
        private static void PlayNotificaiton(string toneName)
        {
            var lockObj = new object();

            lock (lockObj)
            {
                switch (toneName)
                {
                    case "Asterisk":
                        PlayRegistrySound(@"SystemAsterisk\.Current");
                        break;
                    case "SystemNotification":
                        PlayRegistrySound(@"SystemNotification\.Current");
                        break;
                    case "Exclamation":
                        PlayRegistrySound(@"SystemExclamation\.Current");
                        break;
                    case "CriticalStop":
                        PlayRegistrySound(@"SystemHand\.Current");
                        break;
                    case "NewMailNotification":
                        PlayRegistrySound(@"Notification.Mail\.Current");
                        break;
                }
            }

            DoDelay(750);
        }

        /// <summary>
        /// Looks up the sound file path for the given event key under the AppEvents scheme path. It
        /// falls back to the MailBeep event when that path is empty, and plays nothing when both
        /// are empty. Failures inside the try are only written to the debug log; the first lookup
        /// sits outside the try.
        /// </summary>
        private static void PlayRegistrySound(string key)
        {
            string pathToSoundFile = string.Empty;

            pathToSoundFile = RegistryUtils.GetSubRegistryKeyValue(@"AppEvents\Schemes\Apps\.Default\" + key);

            try
            {
                if (string.IsNullOrEmpty(pathToSoundFile))
                {
                    pathToSoundFile = Utils.RegistryUtils.GetSubRegistryKeyValue(@"AppEvents\Schemes\Apps\.Default\MailBeep\.Current");

                    if (string.IsNullOrEmpty(pathToSoundFile))
                    {
                        return;
                    }
                }

                using (SoundPlayer player = new SoundPlayer(pathToSoundFile))
                {
                    // SoundPlayer.Play starts playback and returns without waiting for it to
                    // finish.
                    player.Play();
                }
            }
            catch (Exception exception)
            {
                if (NotificationManager._debugLog.IsDebugEnabled)
                {
                    NotificationManager._debugLog.DebugFormat("Error occured playing the given system sound: {0}", exception.ToString());
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread until a one-shot timer fires after the given interval. The
        /// interval must be positive, since Timer rejects zero or less.
        /// </summary>
        private static void DoDelay(double milliseconds)
        {
            var tcs = new TaskCompletionSource<bool>();

            using (System.Timers.Timer timer = new System.Timers.Timer())
            {
                timer.Elapsed += (object obj, ElapsedEventArgs args) =>
                {
                    // TrySetResult completes the task once, and the Wait below returns when it
                    // does.
                    tcs.TrySetResult(true);
                };

                timer.Interval = milliseconds;
                timer.AutoReset = false;
                timer.Start();
                tcs.Task.Wait();
            }
        }
    }
}
