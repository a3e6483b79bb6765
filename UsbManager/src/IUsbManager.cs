/*
 * Declares the operations for inserting, moving, finding, checking and disconnecting a USB key
 * across the two machines named by Machine.
 */
using ConfigMe.DataStructure.Entiteis;
using System.IO;

namespace UsbManager
{
    public interface IUsbManager
    {
        bool IdentifyUSBAndAPSCables(MeEntity meEntity);
        void InsertUsbKey(Machine insertTo);
        void SwitchUsbKey(Machine switchTo);
        DriveInfo RetrieveUsbKey();
        bool ValidateUsbKey(DriveInfo usbDrive);
        void DisconnectUsbKey(Machine from);
    }

    public enum Machine
    {
        MC,
        SUT,
    }
}
