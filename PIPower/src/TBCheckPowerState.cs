/*
 * Logs the SUT's current system state, and adds the deep-sleep signal when the provider can read
 * it. If the system is in G3, it also shows an OK-only dialog telling the user to boot to the BIOS
 * menu. It returns true on every path, so it reports and prompts but never fails.
 */
using PowerDataStructure;
using Intel.PeTS.TDK;
using Power;
using Utils;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "CheckPowerState", Description = "Check current power state of the SUT")]
    public class TBCheckPowerState : ITestBlock
    {

        private const string MESSAGE = "Power down the system to G3 (if needed), remove all drives from the system, and then manually boot the SUT to the BIOS menu before proceeding";
        #region ITestBlock Members

        public bool Exec(ref IResultLogger logger)
        {
            bool isSignalEnabled = false;
            logger.LogAction("Checking current power state of the SUT");

            // Despite its name, this flag is true when the system is in G3, and it alone decides
            // whether the dialog is shown.
            var deepSleepState = PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.G3);

            try
            {
                // This call only tests whether the provider can read the signal; a throw means the
                // log message leaves out the deep-sleep part.
                var ds = PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                isSignalEnabled = true;
            }
            catch
            {
                isSignalEnabled = false;
            }
            
            // When the probe succeeded, GetDeepSleepState is called a second time here to build
            // the text.
            var message = isSignalEnabled ? $"Power state is {PetsPowerProvider.CurrentProvider.GetSystemState()}, Deep Sleep Signal {PetsPowerProvider.CurrentProvider.GetDeepSleepState()}" : $"Power state is {PetsPowerProvider.CurrentProvider.GetSystemState()}";

            logger.LogResult(message);

            if (!deepSleepState)
            {
                return true;
            }

            IUserDialog dialog = UserDialogManager.Me;
            // The dialog is only reached in G3; outside G3 the method returned earlier without
            // prompting.
            dialog.NotifyOpenUserDialog(UserDialogTypes.MessageOkOnly, MESSAGE);

            return true;
        }

        #endregion
    }
}
