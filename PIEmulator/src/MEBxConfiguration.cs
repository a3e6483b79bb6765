/*
 * Test block that changes one MEBx setting through a keyboard emulator. It returns at once when
 * the emulator is off or MenuType is blank, then checks that the menu exists. Unless
 * RestartNotRequired is set, it calls the lookup check named by MenuType and power-cycles the
 * system only when a change is needed. It then enters MEBx, replays the menu keys and saves.
 * Unless SkipPollingS0 is set, it then waits for S0.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using KeyboardEmulatorUtils;
using PIPower;
using System.Reflection;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;

namespace PIEmulator
{
    [TestBlock(Name = "MEBxConfiguration", Description = " Configure MEBx ")]
    class MEBxConfiguration : ITestBlock
    {
        private const double POLLINGS0_TIMEOUT = 300000;       // 5 min

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember]
        public GenericEntity ConfigEntity { get; set; }

        /// <summary>
        /// When true, skips both the need-for-change check and the power cycle, so keys go to
        /// whatever state the system is already in.
        /// </summary>
        public bool RestartNotRequired { get; set; }

        public bool SkipPollingS0 { get; set; }

        public string MenuType
        {
            get;
            set;
        }

        public string MenuValue
        {
            get;
            set;
        }

        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Exec MEBX Configuration;
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // A missing or unparseable setting counts as no emulator, and the block then passes
            // without touching MEBx.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("KeyboardEmulator", "UseKeyboardEmmulator"), out bool isKeyboardEmuEnabled);

            using (KeyboardEmmulatorWrapper keyboardEmu = new KeyboardEmmulatorWrapper(AppConfig.KeyboardEmmulatorMeBxMappingFile, ConfigMeEntity))
            {
                //  SUT Configuration is handled by user 
                if (!isKeyboardEmuEnabled || string.IsNullOrWhiteSpace(MenuType))
                {
                    return true;
                }

                bool isMenuEnabled = keyboardEmu.IsMenuEnabled(MenuType);

                logger.LogAction("Checking if \"{0}\" feature is supported in BIOS", MenuType);

                if (isMenuEnabled)
                {
                    logger.LogResult("Passed, this feature is supported");

                    if (!RestartNotRequired)
                    {
                        bool CheckConfiguration = true;

                        // With no MenuValue the check gets only the logger; with one it gets the
                        // logger and the value. A MenuType with no public method of that name
                        // leaves CheckConfiguration true, so the change is applied.
                        if (!string.IsNullOrWhiteSpace(MenuType) && string.IsNullOrWhiteSpace(MenuValue))
                        {
                            BIOSMEBxConfigurationLookup lookups = new BIOSMEBxConfigurationLookup(ConfigEntity);
                            MethodInfo theMethod = lookups.GetType().GetMethod(MenuType);
                            if (theMethod != null)
                                CheckConfiguration = (bool)(theMethod.Invoke(lookups, new object[] { logger }));
                        }
                        else if (!string.IsNullOrWhiteSpace(MenuType) && !string.IsNullOrWhiteSpace(MenuValue))
                        {

                            BIOSMEBxConfigurationLookup lookups = new BIOSMEBxConfigurationLookup(ConfigEntity);
                            MethodInfo theMethod = lookups.GetType().GetMethod(MenuType);

                            object[] parameters = new object[] { logger, MenuValue };

                            if (theMethod != null)
                                CheckConfiguration = (bool)theMethod.Invoke(lookups, parameters);
                        }

                        // no configuration is needed 
                        if (!CheckConfiguration)
                        {
                            logger.LogActionAndResult("Check if Configuration is needed", "Passed, no further action taken");
                            return true;
                        }

                        // ----- Runner Interface With Keyboard Emulator ----- //

                        if (!EmulatorUtils.Restart(logger))
                        {
                            return false;
                        }
                    }
                    // Unlike the BIOS block, saving is unconditional here because there is no
                    // AutoExit option.
                    keyboardEmu.RunEnteringAction();
                    logger.LogActionAndResult("Entering the MEBx", "Succeeded");
                    keyboardEmu.RunActions(MenuType, MenuValue);

                    logger.LogActionAndResult("trying to {0} ", "Succeeded", Description);

                    keyboardEmu.RunSaveAction();
                    logger.LogActionAndResult("Saving Changes", "Succeeded");

                    // ----- Poll for S0 ------//
                    if (!SkipPollingS0)
                    {
                        // Apart from a failed restart, a failed S0 poll is the only false result.
                        using (PollingS0 pollingS0 = new PollingS0() { Timeout = POLLINGS0_TIMEOUT, SkipLocalAgent = false, SkipMeChecks = true, ConfigSystemEntity = ConfigMeEntity })
                        {
                            if (!pollingS0.Exec(ref logger))
                            {
                                logger.LogActionAndResult("Polling S0", "Failed, SUT is not in S0");
                                return false;
                            }
                            else
                            {
                                logger.LogActionAndResult("Polling S0", "Succeeded");
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    logger.LogResult("This feature is not supported");
                    return true;
                }
            }
        }
    }
}
