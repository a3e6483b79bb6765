/*
 * Implements IUsbManager by asking the user, through message dialogs, to insert, move or
 * disconnect the key, and by scanning the local drives to find it. RetrieveUsbKey and
 * ValidateUsbKey accept a drive on the same three conditions: removable, ready and with a size
 * above zero. Cable identification cannot be done this way and throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Utils;
using Utils.Configuration;

namespace UsbManager
{
    internal class ManualUsbManager : IUsbManager
    {
        public void InsertUsbKey(Machine insertTo)
        {
            StringBuilder message = new StringBuilder();
            message.AppendFormat("Please connect a formatted USB key to the {0} machine, and press OK to continue", insertTo);
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, message.ToString());
        }

        public void SwitchUsbKey(Machine switchTo)
        {
            // The source is the other of the two machines, so switchTo SUT gives switchFrom MC,
            // and switchTo MC gives SUT.
            Machine switchFrom = switchTo == Machine.MC ? Machine.SUT : Machine.MC;
            StringBuilder message = new StringBuilder();
            message.AppendFormat("Please unplug the USB key from the {0} machine, plug it into the {1}, and press OK to continue.",
                switchFrom, switchTo);
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, message.ToString());
        }


        public DriveInfo RetrieveUsbKey()
        {
            var allDrives = DriveInfo.GetDrives();
            List<DriveInfo> vaildDrives = new List<DriveInfo>();
            foreach (var drive in allDrives)
            {
                // The && short-circuits, so TotalSize is read only after IsReady is true;
                // DriveInfo.TotalSize throws on a drive that is not ready.
                if ((drive.DriveType == DriveType.Removable) && (drive.IsReady == true) && (drive.TotalSize > 0))
                {
                    vaildDrives.Add(drive);
                }
            }

            if (vaildDrives.Count < 1)
            {
                throw new Exception("Couldn't find a valid USB key on the machine.");
            }

            // With several matching drives, the first in the order GetDrives returned them is
            // used.
            return vaildDrives.First();
        }

        public bool ValidateUsbKey(DriveInfo usbDrive)
        {
            if (usbDrive.DriveType ==DriveType.Removable)
            {
                // Readiness is checked before TotalSize, which would throw on a drive that is not
                // ready.
                if (!usbDrive.IsReady)
                {
                    return false;
                }
                if (usbDrive.TotalSize <= 0)  
                {
                    return false;
                }

                return true;
            }

            return false;
        }

      
        public void DisconnectUsbKey(Machine from)
        {
            StringBuilder message = new StringBuilder();
            message.AppendFormat("Please disconnect the USB key from the {0} machine, and press OK to continue", from);
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, message.ToString());
        }

        public bool IdentifyUSBAndAPSCables(ConfigMe.DataStructure.Entiteis.MeEntity meEntity)
        {
            // Callers must not ask this manager to identify cables, since this always throws.
            throw new NotSupportedException("Cable identification is not supported when the USB key is switched manually.");
        }
    }
}
