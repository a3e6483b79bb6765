/*
 * Ensures that the PETS power provider's ports and the USB key are identified before later steps
 * use them. Identification is tried once without user input. If it fails, the user is shown an
 * OK-only dialog and identification is retried once more, and a second failure throws an
 * IOException. After identification succeeds, Exec pauses and then retrieves the USB key. Every
 * exception is logged with its message and turns into a false result.
 */
using System;
using System.IO;
using Intel.PeTS.TDK;
using UsbManager;
using ConfigMe.DataStructure.Entiteis;
using Utils;
using Utils.ResultsLog;
using Utils.Exceptions;

namespace PIConfiguration
{
    [TestBlock(Name = "BringUsbToBaseState", Description = "Checks configuration and brings USB Device in PETS power provider to base state")]
    internal class TBBringUsbToBaseState : StoppableTB, ITestBlock
    {
        private const string WarningMsg = "Please connect a formatted USB key to PETS power provider, and connect one port of PETS power provider to the SUT and the other to the management console, then press OK when you are done";

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        public bool SkipPrompt { get; set; }

        public bool Exec(ref IResultLogger logger)
        {            
            try
            {
                // Identification goes through the UsbManagerProvider singleton with this ME
                // entity's configuration; only a false result here triggers the user prompt.
                if(!UsbManagerProvider.Me.IdentifyUSBAndAPSCables(ConfigMeEntity))
                {
                    DisplayMessage(WarningMsg, UserDialogTypes.OkOnly);
                    if(!UsbManagerProvider.Me.IdentifyUSBAndAPSCables(ConfigMeEntity))
                    {
                        throw new IOException("PETS power provider ports could not be determined. Please make sure one port is connected to the SUT and the other to the Management Console, and you connect USB key to PETS power provider");
                    }
                }
                logger.LogActionAndResult("Identifying PETS power provider ports", "Succeeded. PETS power provider ports have been identified");
                // Waits 3000 ms between identifying the ports and retrieving the USB key.
                Wait(3000);

                UsbManagerProvider.Me.RetrieveUsbKey();
                logger.LogActionAndResult("Retrieving USB Key", "The USB key has been retrieved.");
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", new object[] { ex.Message});
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens a user dialog of the given type through the UserDialogManager singleton.
        /// </summary>
        private void DisplayMessage(string message, UserDialogTypes type)
        {
            UserDialogManager.Me.NotifyOpenUserDialog(type, message);
        }
    }
}
