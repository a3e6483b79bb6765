using Intel.PeTS.TDK;
using Utils.ResultsLog;
using UsbManager;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using PetsPowerDataStructure;

namespace PIConfiguration
{
    [TestBlock(Name = "InsertUsbKey", Description = "Insert a USB key to the requested machine")]
    public class TBInsertUsbKey : ITestBlock, IManualOrAutomatedTeststep
    {
        private string _message;

        public Machine InsertTo { get; set; }

        [DisplayTBPropertyInfo("Message to be displayed")]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Insert the USB key into the requested machine.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            // InsertTo is formatted into the log through its ToString.
            logger.LogAction("Insert the USB key to the {0}", InsertTo);
            // Insertion failures surface only as exceptions; the step reports success whenever the
            // call returns.
            UsbManagerProvider.Me.InsertUsbKey(InsertTo);
            logger.LogResult("Insertion done");
            return true;
        }

        /// <summary>
        /// The step is manual when no SUT is configured or its APS has no power provider.
        /// </summary>
        public bool IsManual
        {
            get
            {
                // The null-conditional yields null when no repository instance exists, which
                // counts as manual below.
                SystemEntity sut = (SystemEntity)ConfigRepository.Instance?.GetSelectedOrFirstEntity(EntityRole.SUT);
                // With a SUT present, DeviceBlock and Aps are dereferenced without null checks.
                return sut == null || sut.DeviceBlock.Aps.ProviderType == PowerProviderType.Manual;
            }
        }
    }
}
