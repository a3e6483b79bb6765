/*
 * Test block that brings one BIOS setting to a requested value through a keyboard emulator. It
 * picks a key-mapping file from the platform type and asks the emulator whether the menu exists.
 * It then calls the lookup check whose name equals MenuType to learn whether a change is needed.
 * Only when a change is needed and the emulator is enabled does it power-cycle the system and
 * enter the BIOS. It then replays the menu keys and, with AutoExit, saves and waits for S0. Every
 * return other than a failed restart or a failed S0 poll is true.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using KeyboardEmulatorUtils;
using Power;
using PowerDataStructure;
using PIPower;
using System.Reflection;
using Utils;
using Utils.Configuration;
using static Utils.Pinger;
using Utils.ResultsLog;

namespace PIEmulator
{
    [TestBlock(Name = "BiosConfiguration", Description = " Configure BIOS ")]
    public class BiosConfiguration : ITestBlock
    {
        private const double POLLINGS0_TIMEOUT = 300000;       // 5 min

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember]
        public GenericEntity ConfigEntity { get; set; }

        public string MenuType { get; set; }

        public string MenuValue { get; set; }

        public bool SkipPollingS0 { get; set; }

        /// <summary>
        /// Run in auto exit configuration is used when TDK stops at the following test. 
        /// By default bios takes 10 minutes to automatically exit without configuration, that way save time and prevent time outs in the next step
        /// </summary>
        public bool AutoExit { get; set; } = true;

        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Configures the requested BIOS menu when the current setting differs
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // A missing or unparseable setting leaves the emulator flag false.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("KeyboardEmulator", "UseKeyboardEmmulator"), out bool isKeyboardEmuEnabled);
            bool CheckConfiguration = true;
            string mapFile = AppConfig.KeyboardEmmulatorBiosDesktopMappingFile;

             // Mobile platforms other than Mobile-H use the mobile map and Mobile-H uses its own;
             // every other platform keeps the desktop map.
             if (ConfigMeEntity.SystemBlock.PlatformData.PlatformType == PlatformType.Mobile && ConfigMeEntity.SystemBlock.PlatformData.PlatformTypeName != "Mobile-H")
            {
                mapFile = AppConfig.KeyboardEmmulatorBiosMobileMappingFile;                
            }
            else if (ConfigMeEntity.SystemBlock.PlatformData.PlatformType == PlatformType.Mobile && ConfigMeEntity.SystemBlock.PlatformData.PlatformTypeName == "Mobile-H")
            {
                mapFile = AppConfig.KeyboardEmmulatorBiosMobileHMappingFile;
            }

            using (KeyboardEmmulatorWrapper keyboardEmu = new KeyboardEmmulatorWrapper(mapFile, ConfigMeEntity))
            {
                //  SUT Configuration is handled by user 
                if (isKeyboardEmuEnabled && string.IsNullOrWhiteSpace(MenuType))
                {
                    return true;
                }

                bool isMenuEnabled = keyboardEmu.IsMenuEnabled(MenuType);

                logger.LogAction("Checking if \"{0}\" feature is supported in BIOS", MenuType);

                if (isMenuEnabled)
                {
                    logger.LogResult("Passed, this feature is supported");

                    // With no MenuValue the check gets only the logger, so MenuType must name a
                    // one-parameter check such as ProvisioningRequired; with a value it gets the
                    // logger and the value.
                    if (!string.IsNullOrWhiteSpace(MenuType) && (string.IsNullOrWhiteSpace(MenuValue)))
                    {
                        BIOSMEBxConfigurationLookup lookups = new BIOSMEBxConfigurationLookup(ConfigEntity);
                        // GetMethod finds only a public method of this exact name. If none exists,
                        // CheckConfiguration stays true and the change is applied unchecked.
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
                            CheckConfiguration = (bool)(theMethod.Invoke(lookups, parameters));
                    }

                    // no configuration is needed 
                    if (!CheckConfiguration)
                    {
                        logger.LogActionAndResult("Check if Configuration is needed", "Passed, no further action taken");
                        return true;
                    }

                    // ----- Runner Interface With Keyboard Emulator ----- //
                    if (isKeyboardEmuEnabled)
                    {
                        // Restart presses the power button to leave S0 and again to come back, so
                        // the BIOS entering keys are sent during a fresh boot.
                        if (!EmulatorUtils.Restart(logger))
                        {
                            return false;
                        }

                        logger.LogActionAndResult("Entering the BIOS", "Start");
                        keyboardEmu.RunEnteringAction();
                        logger.LogActionAndResult("Entering the BIOS", "Succeeded");

                        keyboardEmu.RunActions(MenuType, MenuValue);

                        logger.LogActionAndResult("trying to {0} ", "Success", Description);

                        // Without AutoExit the block returns right after the menu keys, leaving
                        // the BIOS to exit on its own and skipping the S0 poll.
                        if (AutoExit)
                        {
                            keyboardEmu.RunSaveAction();
                            logger.LogActionAndResult("Saving Changes", "Success");

                        }
                        else if(!AutoExit)
                        {
                            return true;
                        }

                        // ----- Poll for S0 ------//
                        if (!SkipPollingS0)
                        {
                            // Waits up to POLLINGS0_TIMEOUT for the system to reach S0 after
                            // saving; a failed poll is the only false result once keys have been
                            // sent.
                            using (PollingS0 pollingS0 = new PollingS0() { Timeout = POLLINGS0_TIMEOUT, SkipLocalAgent = false, SkipMeChecks = true, ConfigSystemEntity = ConfigMeEntity})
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
                    }
                    // Also reached when the emulator is disabled: a needed change is then left to
                    // the user and the block still passes.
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
