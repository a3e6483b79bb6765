/*
 * Asks the shared UsbManagerProvider for the USB key drive and returns false if ValidateUsbKey
 * rejects it. Otherwise it publishes the full path of the drive's root directory in UsbKeyPath for
 * later steps.
 */
using System.IO;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using UsbManager;

namespace PIConfiguration
{
    [TestBlock(Name = "IdentifyUsbKeyPath", Description = "Identify USB Key path")]
    class TBIdentifyUsbKeyPath : ITestBlock
    {
        public Machine RetrieveUsbFrom { get; set; }

        public string UsbKeyPath { get; set; }

        /// <summary>
        /// Find the USB key on this machine, validate it and publish its root path.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Identify the USB key on the current machine and validate it");

            DriveInfo usbKey = UsbManagerProvider.Me.RetrieveUsbKey();
            if (!UsbManagerProvider.Me.ValidateUsbKey(usbKey))
            {
                logger.LogResult("Failed. USB key is not valid.");
                return false;
            }

            logger.LogResult("A valid USB key was identified successfully");

            string rootPath = usbKey.RootDirectory.FullName;
            logger.LogActionAndResult("Retrieve the USB key path", "The path is " + rootPath);
            // UsbKeyPath is assigned only on success, so a failed run leaves any earlier value
            // unchanged. A drive root path has the form E:\.
            UsbKeyPath = rootPath;
            return true;
        }
    }
}
