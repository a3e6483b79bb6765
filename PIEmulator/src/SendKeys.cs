/*
 * Test block that sends a named key sequence through the keyboard emulator once the target shows a
 * confirmation message. With the emulator off, it instead shows Message for a person to act on.
 * With the emulator on, it runs a negative ping against the AMT agent and treats its success as
 * the sign that the message is displayed. Only then are the MenuType keys sent.
 */
using Intel.PeTS.TDK;
using KeyboardEmulatorUtils;
using PIGeneral;
using Utils;
using static Utils.Pinger;
using Utils.ResultsLog;

namespace PIEmulator
{
    [TestBlock(Name = "SendKeys", Description = " Send Keys ", Manual = false)]
    public class SendKeys : ITestBlock
    {
        private ConfigMe.DataStructure.Entiteis.MeEntity _configMeEntity;
        private string _description = string.Empty;

        private const double NEGATIVE_PING_TIMEOUT = 30000;                 // 30 seconds

        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity
        {
            get { return _configMeEntity; }
            set { _configMeEntity = value; }
        }

        public string MenuType
        {
            get;
            set;
        }

        /// <summary>
        /// When set, a failed negative ping still passes the block, for BIOSes that show no
        /// confirmation.
        /// </summary>
        public bool SkipNegativePing
        {
            get;
            set;
        }

        /// <summary>
        /// string message to be displayed in case of no emulator is used.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        string message;
        [DisplayTBPropertyInfo("Message to be displayed")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        /// <summary>
        /// exec function
        /// 1- perform negative ping
        /// 2- if enabled, uses keyboard  emulator to send message
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // A missing or unparseable setting falls back to the manual message path.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("KeyboardEmulator", "UseKeyboardEmmulator"), out bool isKeyboardEmuEnabled);
            if (isKeyboardEmuEnabled)
            {
                using (KeyboardEmmulatorWrapper keyboardEmuWrapper = new KeyboardEmmulatorWrapper(Utils.Configuration.AppConfig.KeyboardEmmulatorKeysMappingFile, ConfigMeEntity))
                {
                    // Wait for confirmation message                    
                    using (NegativePing runner = new NegativePing() { PingDestination = PingDestination.AMTAgent, Timeout = NEGATIVE_PING_TIMEOUT })
                    {
                        // The runner needs the system and ME blocks of the same entity, and waits
                        // up to NEGATIVE_PING_TIMEOUT.
                        runner.ConfigSystemBlock = ConfigMeEntity.SystemBlock;
                        runner.ConfigMeBlock = ConfigMeEntity.MeBlock;

                        if (!(runner.Exec(ref logger)))
                        {
                            if (SkipNegativePing)
                            {
                                logger.LogActionAndResult("No Confirmation Message displayed (BIOS dependent)", "Passed, no further actions needed");
                                return true;
                            }
                            else
                            {
                                logger.LogActionAndResult("No Confirmation Message displayed ", "Failed");
                                return false;
                            }
                        }
                        else
                        {
                            logger.LogActionAndResult("Confirmation Message displayed ", "Passed");

                            logger.LogAction("Use Keyboard Emulator to {0}", Description);
                            // Only MenuType is passed, so the key mapping file alone decides which
                            // keys are sent.
                            keyboardEmuWrapper.RunActions(MenuType);
                            logger.LogResult("Passed");
                        }
                    }
                }
                return true;
            }
            // Without the emulator, the block's result is whatever the message block returns.
            TBMessage tb = new TBMessage();
            tb.Message = Message;
            return tb.Exec(ref logger);
        }
    }
}
