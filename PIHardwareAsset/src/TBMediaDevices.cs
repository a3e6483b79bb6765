/*
 * Reads media devices from the AMT hardware assets over the configured ME connection and renders
 * each non-null device as its maximum size plus a capability line. Exec builds the report, stores
 * it in MediaDevices, records the array length in NumberOfMediaDevices and logs the text. An
 * absent or empty list yields a one-line message, leaves the count untouched and still returns
 * true. Errors are not caught.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System.Text;
using Amt;
using Intel.Manageability;
using log4net.Config;
using log4net;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability.HardwareAssets;

namespace PIHardwareAsset
{
    [TestBlock(Name = "MediaDevices", Description = "Getting Media Devices Info")]
    public class TBMediaDevices : ITestBlock
    {
        /// <summary>
        /// Must be assigned before Exec, because its connection settings open the AMT instance.
        /// </summary>
        [ConfigMember]
        public MeBlock ConfigMeBlock
        {
            get;
            set;
        }

        public string MediaDevices { get; set; }
        /// <summary>
        /// The count stays "0" unless devices are returned. A reused instance keeps the previous
        /// run's count when the list comes back empty.
        /// </summary>
        private string _numberOfMediaDevices = "0";
        /// <summary>
        /// Exposed as text rather than a number, and Exec sets it from the array length.
        /// </summary>
        public string NumberOfMediaDevices
        {
            get { return _numberOfMediaDevices; }
            set { _numberOfMediaDevices = value; }
        }

        #region ========= ITestBlock Members =========

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Getting Media Devices Info\n");

            // The instance is disposed when the block ends, after the report has been logged.
            using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                MediaDevice[] mediaDevices = amtInstance.HardwareAsset.MediaDevices;
                StringBuilder sb = new StringBuilder("--- Media Devices---\n");

                // For a null or empty array only this message follows the header, and the count is
                // not written.
                if (mediaDevices == null || (mediaDevices.Length == 0))
                    sb.AppendFormat(" No Media Devices Exist \n");

                else
                {
                    // This counts array slots, including null entries that are not printed below.
                    _numberOfMediaDevices = mediaDevices.Length.ToString();
                    for (int i = 0; i < mediaDevices.Length; i++)
                    {
                        if (mediaDevices[i] != null)
                        {
                            // Starts each device on a new line. After the header's own newline
                            // this leaves a blank line before device #1. After a capability line
                            // that ended in a newline it leaves a blank line between devices, and
                            // otherwise devices follow with no gap.
                            sb.AppendLine();
                            sb.AppendFormat("--- Media Device #{0} ---", (i + 1));
                            // The size is printed as received, with a bytes label and no scaling.
                            sb.AppendFormat("\nMaxMediaSize = {0} bytes", mediaDevices[i].MaxMediaSize);

                            //MediaCapabilities
                            sb.AppendFormat("\nCapabilities:");
                            // Unknown or Other take precedence, and when either is set the
                            // specific capability flags are not printed at all.
                            if (mediaDevices[i].Capabilities.Unknown)
                                sb.AppendFormat("\t\tUnknown\n");
                            else if (mediaDevices[i].Capabilities.Other)
                                sb.AppendFormat("\t\tOther\n");
                            else
                            {
                                // Set flags are appended tab-separated on one line. Only
                                // Predismount_Eject_Not_Required adds a newline, so without it the
                                // next device text continues that line.
                                if (mediaDevices[i].Capabilities.Sequential_Access)
                                    sb.AppendFormat("\t\tSequential_Access");
                                // For example, a device with only Random_Access and Writable set
                                // gives "Capabilities:\t\tRandom_Access\t\tWritable" with no line
                                // end. If none of the eleven flags is set, the line reads just
                                // "Capabilities:".
                                if (mediaDevices[i].Capabilities.Random_Access)
                                    sb.AppendFormat("\t\tRandom_Access");
                                if (mediaDevices[i].Capabilities.Writable)
                                    sb.AppendFormat("\t\tWritable");
                                if (mediaDevices[i].Capabilities.Encryption)
                                    sb.AppendFormat("\t\tEncryption");
                                if (mediaDevices[i].Capabilities.Compression)
                                    sb.AppendFormat("\t\tCompression");
                                if (mediaDevices[i].Capabilities.Removable_Media)
                                    sb.AppendFormat("\t\tRemovable_Media");
                                if (mediaDevices[i].Capabilities.Manual_Cleaning)
                                    sb.AppendFormat("\t\tManual_Cleaning");
                                if (mediaDevices[i].Capabilities.Automatic_Cleaning)
                                    sb.AppendFormat("\t\tAutomatic_Cleaning");
                                if (mediaDevices[i].Capabilities.SMART_Notification)
                                    sb.AppendFormat("\t\tSMART_Notification");
                                if (mediaDevices[i].Capabilities.Dual_Sided_Media)
                                    sb.AppendFormat("\t\tDual_Sided_Media");
                                if (mediaDevices[i].Capabilities.Predismount_Eject_Not_Required)
                                    sb.AppendFormat("\t\tPredismount_Eject_Not_Required\n");
                            }
                        }
                    }
                }
                // Holds the same text that is logged, and is assigned only when the connection and
                // query succeed.
                MediaDevices = sb.ToString();
                logger.LogResult(sb.ToString());
            }
            // Every path that reaches here reports success, whatever the device list held.
            return true;
        }

        #endregion ========= ITestBlock Members =========
    }
}
