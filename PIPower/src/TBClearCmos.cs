/*
 * Clears CMOS through the current power provider or, when MEUnconfigOnRTCClearState is "1", only
 * shows a notification asking the operator to un-configure ME by hand and wait for the reboot to
 * the OS. Exec returns true on both paths. IsManual reports the step as manual when no system
 * entity is found or its provider is manual.
 */
using log4net;
using Intel.PeTS.TDK;
using Utils;
using Power;
using PowerDataStructure;
using Utils.ResultsLog;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;

namespace PIPower
{
    [TestBlock(Name = "ClearCmos", Description = "Perform Clear CMOS (PETS power provider)")]
    public class TBClearCmos : ITestBlock, IManualOrAutomatedTeststep

    {
        private string _message;
        public string MEUnconfigOnRTCClearState { get; set; }

        [DisplayTBPropertyInfo("Message to be displayed")]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        
        public bool Exec(ref IResultLogger logger)
        {
            // An exact string match; any other value, null included, takes the automatic Clear
            // CMOS path.
            if (MEUnconfigOnRTCClearState == "1")
            {
                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Notification, 
                    "Automatic ME un-configure can not be performed. Please perform the necessary steps to complete Intel® ME un-configure of the test system. Press ‘OK’ only after all necessary steps have been performed and the system has been booted back to OS.");
            }
            else 
            {
                logger.LogAction("Performing Clear CMOS (PETS power provider)");
                PetsPowerProvider.CurrentProvider.ClearCmos();
                // Success is logged whenever ClearCmos returns; exceptions it throws are not
                // caught and leave Exec without a result line.
                logger.LogResult("Success");
            }

            return true;
        }

        public bool IsManual
        {
            get
            {
                var sys = (SystemEntity)ConfigRepository.Instance?.GetSelectedOrFirstEntity(EntityRole.SYSTEM_MACHINE);
                // Null when no repository or no system entity exists; in that case the step is
                // reported as manual. A manual provider asks the operator to clear CMOS.
                return sys == null || sys.DeviceBlock.Aps.ProviderType.IsManualProvider();
            }
        }
    }
}
