/*
 * Runs one of two manual boot tests chosen by TestStep, each ending with the user confirming the
 * result in a yes/no dialog. Step 1 reads the platform's boot capabilities, lets the user pick a
 * boot source, option flags and firmware verbosity in a dialog shown through the main thread, sets
 * those for the next boot and resets the platform. Step 2 resets the platform without setting
 * anything. Each AMT connection is opened for one piece of work and disposed right after, and
 * failures are rethrown with an added message rather than returned as false.
 */
using System;
using System.Windows.Forms;
using Amt;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;
using log4net;
using ConfigMe.DataStructure.Blocks;

namespace PIBootOptions
{
    /// <summary>
    /// This test block is designed to return the boot capability Flags from the platform being tested using regular AMTInstance
    /// </summary>
    [TestBlock(Name = "TBReadAndClearBiosBootOptions", Description = "Read and clear BIOS boot options test.", Manual = true)]
    public class TBReadAndClearBiosBootOptions: ITestBlock
    {
        /// <summary>
        /// Used as the title of the boot options dialog.
        /// </summary>
        private string testBlockTitle = "Read and Clear BIOS Boot Options Test";
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBReadAndClearBiosBootOptions));

        /// <summary>
        /// Must be set to 1 or 2 before Exec; the constructor leaves it at 0, which Exec rejects
        /// with an exception.
        /// </summary>
        public int TestStep { get; set; }



        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// test block constructor
        /// </summary>
        public TBReadAndClearBiosBootOptions()
        {
            TestStep = 0;
        }
        
        public bool Exec(ref IResultLogger logger)
        {
            bool res = false;
            switch (this.TestStep)
            {
                case 1:
                    res = ExecutePowerResetUsingBootOptions(ref logger);
                    break;
                case 2:
                    res = ExecutePowerResetWithNoBootOptions(ref logger);
                    break;
                default:
                    // Any other step value, including 0, stops the test with an exception rather
                    // than returning false.
                    throw new Exception(String.Format("Unable to perform Read and Clear BIOS Boot Option test step; TestStep parameter value, {0}, not a valid step.", TestStep));
            }

            return res;
        }
        
        private bool ExecutePowerResetUsingBootOptions(ref IResultLogger logger)
        {
            try
            {
                // get BIOS boot capability flags from instance
                BootCapabilities bootCapabilities;
                logger.LogAction("Get Boot Control current settings");
                 
                var connInfoEx = ConfigMeBlock.GetConnectionEx();
                using (var amt = AMTInstanceFactory.CreateEX(connInfoEx))
                {
                    // This first connection is disposed before the dialog opens, so no AMT session
                    // stays open while waiting for the user.
                    bootCapabilities = amt.BootControl.BootCapabilities;
                    logger.LogResult("Success");
                }
            

                // Placeholders that the dialog callback overwrites; they are only used when
                // dialog_res becomes true.
                BootSourceEnum bootSource = BootSourceEnum.NoDevice;
                BootOptionsFlags bootOptionsFlag = BootOptionsFlags.None;
                FirmwareVerbosityEnum fwVerbosity = FirmwareVerbosityEnum.not_defined;
                var dialog_res = false;
                // The callback can hand results back only through these captured locals, which the
                // code reads after RunFromMainThread returns.
                ThreadContextManager.RunFromMainThread(() =>
                {
                    // build options dialog
                    using (BootOptionsUI optionsUI = new BootOptionsUI(testBlockTitle, bootCapabilities, false))
                        {
                            // wait for user input
                            optionsUI.ShowDialog();
                            {
                                // When DialogRes is false, dialog_res stays false and the step
                                // fails below without changing boot settings.
                                if (optionsUI.DialogRes)
                                {
                                    // get next boot options parameters from user input
                                    bootSource = optionsUI.GetDesiredootSource();
                                    bootOptionsFlag = optionsUI.GetDesiredBootOptionFlags();
                                    fwVerbosity = optionsUI.GetDesiredFWVerbosity();
                                    dialog_res = true;
                                }
                            }
                        }
                    }
                );

                if (!dialog_res)
                {
                    logger.LogActionAndResult("Displaying Boot Option to the user", "Failure - user closed the window");
                    return false;
                }

                logger.LogAction(String.Format("Settings Next Boot Parameters.\nBootSource: {0}, BootOptionsFlag: {1}, FirmwareVerbosity: {2}", bootSource, bootOptionsFlag, fwVerbosity));
                                   
                // A second connection from the same connection info sets the next boot and then
                // resets, so the reset starts with the new settings already in place.
                using (var amt = AMTInstanceFactory.CreateEX(connInfoEx))
                {
                    amt.BootControl.SetNextBoot(new BootSource(bootSource), bootOptionsFlag, fwVerbosity);

                    logger.LogResult("Done");

                    // reset the platform and await BIOS boot with new settings
                    // user response is required to determine success of test step

                    logger.LogAction("Performing boot with selected boot options.");
                    amt.Power.Reset();

                    logger.LogResult("Done");
                }

                logger.LogAction("Question was displayed to the user to confirm boot was performed with the selected boot options");

                // Any response other than Yes fails the step.
                if (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, "Was boot performed with the selected boot options?") != DialogResponse.Yes)
                {
                    logger.LogResult("Failed, user clicked no");
                    return false;
                }

                logger.LogResult("Success, user clicked yes");
                return true;
            }
            catch (Exception ex)
            {
                _debugLog.Error(ex);
                // The original exception is logged, then the one AddMessage returns is thrown with
                // this prefix followed by the original message.
                throw ex.AddMessage("Failure to obtain and display BIOS boot options of system under test is due to the following:\n" + ex.Message);
            }
        }
     
        /// <summary>
        /// Step 2 only resets; it sets no boot parameters before the reset.
        /// </summary>
        private bool ExecutePowerResetWithNoBootOptions(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Boot the SUT with no boot options");

                var connInfoEx = ConfigMeBlock.GetConnectionEx();

                using (var amt = AMTInstanceFactory.CreateEX(connInfoEx))
                {
                    amt.Power.Reset();
                    logger.LogResult("Done");
                }

                logger.LogAction("Test step is performing remote control reset operation on SUT with no boot option set. User should wait for operation to complete and confirm");
                // As in step 1, anything but Yes counts as failure.
                if (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, "Performing another boot with no boot options...\nWas boot performed with no boot options?") != DialogResponse.Yes)
                {
                    logger.LogResult("No; test failed");
                    return false;
                }

                logger.LogResult("Yes");
                return true;
            }
            catch (Exception ex)
            {
                // Unlike step 1, the exception is not written to the debug log before it is
                // rethrown.
                throw ex.AddMessage("Failure to obtain and display BIOS boot options of system under test is due to the following:\n" + ex.Message);
            }
        }
    }
}
