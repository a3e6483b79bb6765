using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace TestScreenOff
{
    /// <summary>
    /// It allows checking the state of the monitor, and awaiting changes.
    /// </summary>
    class ScreenState : Form
    {
        /// <summary>
        /// Gets a value that indicates whether the monitor is on.  
        /// </summary>
        public bool IsMonitorOn {
            // These locks are here to ensure that someone doesn't read the status of isMonitorOn
            // when it is in the process of being updated.
            get {
                // On the form's own thread, keep pumping messages so WndProc can deliver the
                // first notification instead of blocking the thread that must receive it.
                if (!InvokeRequired) {
                    while (!isMonitorOn.HasValue) {
                        Application.DoEvents();
                    }
                }
                lock (monitoronlock) {
                    if (!isMonitorOn.HasValue) { 
                        // Initialize for the first time.
                        // Wait for the first monitor state notification.
                        var handler = new EventHandler((sender, args) => { });
                        IsMonitorStateChanged += handler;
                        // Blocks while holding the lock until WndProc sees the first notification;
                        // if that never arrives, this waits forever.
                        monitorOnReset.WaitOne();
                    }
                    
                    return isMonitorOn.Value;
                }
            }
            internal set {
                isMonitorOn = value;
            }
        }

        private const int WM_POWERBROADCAST = 0x0218;
        /// <summary>
        /// Zero tells the registration call that the recipient is a window handle, so notifications
        /// arrive as WM_POWERBROADCAST messages.
        /// </summary>
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private const int PBT_POWERSETTINGCHANGE = 0x8013;

        [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "RegisterPowerSettingNotification", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, Int32 Flags);

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public uint DataLength;
        }

        private event EventHandler IsMonitorStateChanged;

        /// <summary>
        /// Null until the first notification arrives; the getter treats null as "not yet known".
        /// </summary>
        private Nullable<bool> isMonitorOn;
        private static readonly object monitoronlock = new object();
        private Guid MonitorPowerStatus = new Guid("{02731015-4510-4526-99e6-e5a17ebd1aea}");
        private AutoResetEvent monitorOnReset = new AutoResetEvent(false);

        public ScreenState()
        {
            registerMonitorNotification();

        }

        private void registerMonitorNotification()
        {
            // Get the handle of the .Net Window
            // (Remember this is an invisible window)
            var hwnd = this.Handle;

            // Register for Monitor Notifications
            IntPtr NotificationHandle = RegisterPowerSettingNotification(hwnd, ref MonitorPowerStatus, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_POWERBROADCAST && (int)m.WParam == PBT_POWERSETTINGCHANGE)
            {
                var ps = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(m.LParam, typeof(POWERBROADCAST_SETTING));
                // Payload starts right after the header: a 16-byte Guid plus a 4-byte length is 20
                // bytes, so the value is read at LParam + 20.
                IntPtr pData = new IntPtr(m.LParam.ToInt64() + Marshal.SizeOf(ps));

                // Only a Monitor Power setting whose payload is exactly one Int32 is read; other
                // notifications are swallowed without changing state.
                if (ps.PowerSetting == MonitorPowerStatus &&
                    ps.DataLength == Marshal.SizeOf(typeof(Int32)))
                {
                    var op = (int)Marshal.PtrToStructure(pData, typeof(Int32));
                    // ONLY Monitor State should get here.
                    IsMonitorOn = op != 0;
                    // Releases the first reader waiting in the getter; AutoResetEvent lets one
                    // waiter through, then resets.
                    monitorOnReset.Set();
                }

                // Power-setting broadcasts are handled here and not passed to the base window
                // procedure.
                return;
            }
            base.WndProc(ref m);
        }

    }
}
