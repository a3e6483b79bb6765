using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using UsbManager;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using PetsPowerDataStructure;

namespace PIConfiguration
{
    [TestBlock(Name = "SwitchUsbKey", Description = "Switch USB key from Management Console to SUT or vice-versa")]
    public class TBSwitchUsbKey : StoppableTB, ITestBlock, IManualOrAutomatedTeststep
    {
        private string _message;

        public double StabilityDelay { get; set; }

        public Machine SwitchTo { get; set; }

        [DisplayTBPropertyInfo("Message to be displayed")]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Switch the USB key to the requested machine and wait for it to settle.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Switch the USB key to the {0}", SwitchTo);
            // Switching failures surface only as exceptions.
            UsbManagerProvider.Me.SwitchUsbKey(SwitchTo);
            logger.LogResult("Switching done");

            // The checked cast throws OverflowException when StabilityDelay is above
            // Int32.MaxValue, instead of wrapping; fractions are truncated, for example 1500.9
            // becomes 1500.
            Wait(checked((int)StabilityDelay), false);
            return true;
        }

        /// <summary>
        /// The step is manual when no SUT is configured or its APS has no power provider.
        /// </summary>
        public bool IsManual
        {
            get
            {
                // A missing repository instance or a missing SUT both make the step manual.
                SystemEntity sut = (SystemEntity)ConfigRepository.Instance?.GetSelectedOrFirstEntity(EntityRole.SUT);
                return sut == null || sut.DeviceBlock.Aps.ProviderType == PowerProviderType.Manual;
            }
        }
    }
}
