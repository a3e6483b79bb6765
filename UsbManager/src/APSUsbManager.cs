/*
 * Works out which output of the power provider's two-port USB switch reaches the local management
 * console (MC) and which reaches the system under test (SUT), then moves a USB key between them.
 * Detection flips the switch while a WMI watcher on disk-drive instance events signals a shared
 * ManualResetEvent, then compares the drive counts seen before and after. The result is cached in
 * _MCOut, _SUTOut and _usbPortsDetermined, and the switching methods detect it on first use.
 * RetrieveUsbKey diffs the two drive snapshots to find the key's drive. Every probe resets and
 * waits on the same event, so overlapping probes would wake each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using APSCommon.General;
using ConfigMe.DataStructure.Entiteis;
using Power;
using Utils;
namespace UsbManager;

public class APSUsbManager : IUsbManager, IDisposable
{
    /// <summary>
    /// Treats two drives as equal when their root names match, so Except in RetrieveUsbKey drops
    /// drives seen on both ports. A null drive never equals anything, not even another null.
    /// </summary>
    internal class DriveComparer : IEqualityComparer<DriveInfo>
    {
        public bool Equals(DriveInfo x, DriveInfo y)
        {
            if (x == null || y == null)
            {
                return false;
            }
            return x.Name == y.Name;
        }

        public int GetHashCode(DriveInfo obj)
        {
            return obj.Name.GetHashCode();
        }
    }

    private UsbSwitchOut _MCOut;

    private UsbSwitchOut _SUTOut;

    private bool _usbPortsDetermined;

    private ManualResetEvent _resetEvent;

    /// <summary>
    /// Milliseconds (10 s) to wait for a disk-drive event after each switch. If no event comes,
    /// WaitOne returns false and the code goes on with whatever drives are visible.
    /// </summary>
    private const int MAX_WAIT_FOR_USB_EVENT = 10000;

    /// <summary>
    /// Number of one-second polls RetrieveUsbKey makes while waiting for a new drive to report
    /// itself as Removable.
    /// </summary>
    private const int MAX_LOOPS_FOR_DRIVE_TYPE_UPDATE = 7;

    private bool disposed;

    public APSUsbManager()
    {
        _resetEvent = new ManualResetEvent(initialState: false);
    }

    /// <summary>
    /// Fills the port cache only when the probe sees different drive counts. Otherwise the cache is
    /// left as it was.
    /// </summary>
    private bool identifyUsbAndDeterminePorts()
    {
        if (!compareDrivesList(out var initialOutDrives, out var secondOutDrives, out var initOut))
        {
            return false;
        }
        setOuts(initialOutDrives.Length, secondOutDrives.Length, initOut);
        return true;
    }

    private void setOuts(int initDrivesCount, int secDrivesCount, UsbSwitchOut initOut)
    {
        // The port opposite the one that was active when probing began.
        UsbSwitchOut usbSwitchOut = ((initOut == UsbSwitchOut.Out1) ? UsbSwitchOut.Out2 : UsbSwitchOut.Out1);
        // The side that shows more local drives is the management console, because the key adds a
        // drive there. Example: initOut Out1 shows 5 drives and Out2 shows 4, so MC is Out1 and SUT is Out2.
        _MCOut = ((initDrivesCount > secDrivesCount) ? initOut : usbSwitchOut);
        _SUTOut = ((_MCOut == UsbSwitchOut.Out1) ? UsbSwitchOut.Out2 : UsbSwitchOut.Out1);
        // Once this is set, SwitchUsbKey reuses the mapping and does not probe again.
        _usbPortsDetermined = true;
    }

    /// <summary>
    /// Switches to the other port and waits, takes a snapshot, switches back and waits, then takes
    /// a second snapshot. On success the switch ends on its starting port. Returns true only when
    /// the counts differ: for example, 5 drives on Out2 against 4 on Out1.
    /// </summary>
    private bool compareDrivesList(out DriveInfo[] initialOutDrives, out DriveInfo[] secondOutDrives, out UsbSwitchOut initialOut)
    {
        using (ManagementEventWatcher managementEventWatcher = new ManagementEventWatcher())
        {
            try
            {
                // WMI polls every 3 seconds for creation, deletion or change of Win32_DiskDrive
                // instances. Any such event sets the reset event.
                WqlEventQuery query = new WqlEventQuery
                {
                    EventClassName = "__InstanceOperationEvent",
                    WithinInterval = new TimeSpan(0, 0, 3),
                    Condition = "TargetInstance ISA 'Win32_DiskDrive'"
                };
                managementEventWatcher.Query = query;
                managementEventWatcher.EventArrived += UsbEventHandler;
                managementEventWatcher.Start();
                initialOut = PetsPowerProvider.CurrentProvider.GetActiveUsbSwitchOut();
                UsbSwitchOut usbSwitchOut = ((initialOut == UsbSwitchOut.Out1) ? UsbSwitchOut.Out2 : UsbSwitchOut.Out1);
                // Reset before each switch so the wait ends only on an event raised after this
                // switch, not on a leftover signal.
                _resetEvent.Reset();
                PetsPowerProvider.CurrentProvider.SetActiveUsbSwitchOut(usbSwitchOut);
                _resetEvent.WaitOne(MAX_WAIT_FOR_USB_EVENT, exitContext: false);
                secondOutDrives = DriveInfo.GetDrives();
                _resetEvent.Reset();
                PetsPowerProvider.CurrentProvider.SetActiveUsbSwitchOut(initialOut);
                _resetEvent.WaitOne(MAX_WAIT_FOR_USB_EVENT, exitContext: false);
                initialOutDrives = DriveInfo.GetDrives();
                // With Abs this holds only when the counts are equal, meaning no drive appeared or
                // disappeared between the ports.
                if (Math.Abs(initialOutDrives.Length - secondOutDrives.Length) <= 0)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                // On failure both lists are null and the starting port is reported as Out1.
                initialOutDrives = (secondOutDrives = null);
                initialOut = UsbSwitchOut.Out1;
                return false;
            }
            finally
            {
                managementEventWatcher.Stop();
            }
        }
    }

    /// <summary>
    /// Any disk-drive event wakes the waiter. It does not check which drive changed.
    /// </summary>
    private void UsbEventHandler(object sender, EventArrivedEventArgs e)
    {
        _resetEvent.Set();
    }

    private void DispalyEnterMessage()
    {
        string data = "Please connect a formatted USB key to the PETS power provider, and press OK to continue";
        UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Notification, data);
    }

    /// <summary>
    /// Flips the switch once and requires both the local drive count and the SUT's count from
    /// RemoteSutInformation.GetDrivesNum to change. This confirms a cable to each machine. On
    /// success it caches the mapping and routes the key to the MC. A failed check or any exception
    /// returns false.
    /// </summary>
    public bool IdentifyUSBAndAPSCables(MeEntity meEntity)
    {
        using (ManagementEventWatcher managementEventWatcher = new ManagementEventWatcher())
        {
            try
            {
                WqlEventQuery query = new WqlEventQuery
                {
                    EventClassName = "__InstanceOperationEvent",
                    WithinInterval = new TimeSpan(0, 0, 3),
                    Condition = "TargetInstance ISA 'Win32_DiskDrive'"
                };
                managementEventWatcher.Query = query;
                managementEventWatcher.EventArrived += UsbEventHandler;
                managementEventWatcher.Start();
                UsbSwitchOut activeUsbSwitchOut = PetsPowerProvider.CurrentProvider.GetActiveUsbSwitchOut();
                UsbSwitchOut usbSwitchOut = ((activeUsbSwitchOut == UsbSwitchOut.Out1) ? UsbSwitchOut.Out2 : UsbSwitchOut.Out1);
                // Both counts are read before switching, so each side's change can be measured.
                int initialDrivesCount = DriveInfo.GetDrives().Length;
                int initialSutDrivesCount = RemoteUtils.RemoteSutInformation.GetDrivesNum(meEntity);
                _resetEvent.Reset();
                PetsPowerProvider.CurrentProvider.SetActiveUsbSwitchOut(usbSwitchOut);
                _resetEvent.WaitOne(MAX_WAIT_FOR_USB_EVENT, exitContext: false);
                int secondDrivesCount = DriveInfo.GetDrives().Length;
                int secondSutDrivesCount = RemoteUtils.RemoteSutInformation.GetDrivesNum(meEntity);
                // If either side is unchanged, the method returns with the switch still on the
                // other port.
                if (initialDrivesCount == secondDrivesCount || initialSutDrivesCount == secondSutDrivesCount)
                {
                    return false;
                }
                setOuts(initialDrivesCount, secondDrivesCount, activeUsbSwitchOut);
                PetsPowerProvider.CurrentProvider.SetActiveUsbSwitchOut(_MCOut);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                managementEventWatcher.Stop();
            }
        }
    }

    public void InsertUsbKey(Machine insertTo)
    {
        // When the probe fails, the user is prompted. SwitchUsbKey then probes again because the
        // cache is still empty, and it throws if that probe also fails.
        if (!identifyUsbAndDeterminePorts())
        {
            DispalyEnterMessage();
        }
        SwitchUsbKey(insertTo);
    }

    public void SwitchUsbKey(Machine switchTo)
    {
        // Detects the ports only if the cache is empty. Once set, the mapping is used without
        // checking it again.
        if (!_usbPortsDetermined && !identifyUsbAndDeterminePorts())
        {
            throw new IOException("USB Ports in PETS power provider could not be determined. Make sure one port is connected to the SUT and the other to the Management Console");
        }
        UsbSwitchOut usbSwitchOut = ((switchTo == Machine.MC) ? _MCOut : _SUTOut);
        PetsPowerProvider.CurrentProvider.SetActiveUsbSwitchOut(usbSwitchOut);
    }

    public DriveInfo RetrieveUsbKey()
    {
        // The probe always runs here, even when the ports are known, because both drive snapshots
        // are needed. An existing mapping is kept.
        if (!compareDrivesList(out var initialOutDrives, out var secondOutDrives, out var initialOut))
        {
            throw new Exception("Failed to identify a USB device connected to the PETS power provider");
        }
        if (!_usbPortsDetermined)
        {
            setOuts(initialOutDrives.Length, secondOutDrives.Length, initialOut);
        }
        PetsPowerProvider.CurrentProvider.SetActiveUsbSwitchOut(_MCOut);
        // The larger snapshot minus the smaller one gives the key's drives. For example, {C:, D:,
        // E:} minus {C:, D:} gives E:.
        DriveInfo[] first = ((initialOutDrives.Length > secondOutDrives.Length) ? initialOutDrives : secondOutDrives);
        DriveInfo[] second = ((initialOutDrives.Length > secondOutDrives.Length) ? secondOutDrives : initialOutDrives);
        IEnumerable<DriveInfo> enumerable = first.Except(second, new DriveComparer());
        if (!enumerable.Any())
        {
            throw new Exception("failed to identify the USB key on the PETS power provider");
        }
        // The first new drive of type Removable is returned.
        DriveInfo driveInfo = enumerable.Where((DriveInfo drive) => drive.DriveType == DriveType.Removable).FirstOrDefault();
        if (driveInfo != null)
        {
            return driveInfo;
        }
        // NoRootDirectory or Unknown can mean the key's volume is not mounted yet, so the code
        // polls instead of failing. If the new drives are only of other types, such as Fixed, it
        // goes straight to the throw.
        if (enumerable.Any((DriveInfo drive) => drive.DriveType == DriveType.NoRootDirectory || drive.DriveType == DriveType.Unknown))
        {
            PetsPowerProvider.CurrentProvider.SetActiveUsbSwitchOut(_MCOut);
            for (int i = 0; i < MAX_LOOPS_FOR_DRIVE_TYPE_UPDATE; i++)
            {
                Thread.Sleep(1000);
                // Polls the live drive list because the key's type can change after mounting. The
                // earlier snapshot would keep the old type.
                enumerable = DriveInfo.GetDrives().Except(second, new DriveComparer());
                driveInfo = enumerable.Where((DriveInfo drive) => drive.DriveType == DriveType.Removable).FirstOrDefault();
                if (driveInfo != null)
                {
                    return driveInfo;
                }
            }
        }
        throw new Exception("The USB device connected to the PETS power provider is not a removable drive");
    }

    public bool ValidateUsbKey(DriveInfo usbDrive)
    {
        if (usbDrive == null)
        {
            throw new ArgumentNullException("usbDrive");
        }
        // IsReady is checked before TotalSize because reading the size of a drive that is not
        // ready throws.
        if (usbDrive.DriveType == DriveType.Removable)
        {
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
        // Sends the key to the opposite machine. Any value other than MC sends it to the MC.
        Machine switchTo = ((from != Machine.MC) ? Machine.MC : Machine.SUT);
        SwitchUsbKey(switchTo);
    }

    /// <summary>
    /// Only the explicit Dispose path releases the event. The finalizer path just marks the object
    /// disposed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                _resetEvent?.Dispose();
            }
            disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    ~APSUsbManager()
    {
        Dispose(disposing: false);
    }
}
