/*
 * Implements the driver and device-component interfaces for a setup with no power-control
 * hardware. Each power action becomes a message dialog asking the engineer to do it by hand. Each
 * state query becomes a yes/no question or a modal selection form, and the engineer's answer is
 * returned. Most state queries look at their direct caller on the call stack and return a fixed
 * placeholder without any dialog when that caller is a status-bar or local-agent routine, so
 * polling does not pop up prompts. The remaining interface members are inert stubs returning fixed
 * values, and only the device name holds state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using APSCommon;
using APSCommon.Drivers;
using APSCommon.General;
using APSCommonUtils.Interfaces;
using GUIPowerProvider.GuiPowerProvider;
using Utils;
using Utils.Exceptions;

using PowerDataStructure;

namespace Power.GuiPowerProvider
{
    // Stub for the GUI power provider

    public partial class GuiPowerProvider : IAPSDriver, IDeviceComponent
    {
        /// <summary>
        /// The requested source appears in the prompt as its enum name via ToString; nothing is
        /// switched by this method.
        /// </summary>
        public void SetPowerSource(PowerSource source)
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please set the power source to: " + source.ToString());
        }

        /// <summary>
        /// This and the other parameterless static prompts below need no provider instance; each
        /// only shows one fixed message.
        /// </summary>
        public static void ACDC()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please plug the battery and the power cable.");
        }

        public static void ACOnly()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please plug the power cable and remove the battery.");
        }

        public static void BatteryOnly()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please unplug the power cable and connect the battery.");
        }

        public static void NoPower()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "please remove the power cable and the battery.");
        }

        public static void PowerButton()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please push the power button.");
        }

        /// <summary>
        /// The duration is fixed in the message text; nothing here reads the hold-time properties
        /// below.
        /// </summary>
        public void UnconditionalPowerDown()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please push the power button for 10 seconds.");
        }

        public static void ResetButton()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please push the reset button.");
        }

        public void ClearCmos()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please perform clear CMOS.");
        }

        /// <summary>
        /// The four delay arguments are not used; the prompt is identical to the parameterless
        /// overload.
        /// </summary>
        public void ClearCmos(int delayAfterG3BeforeClosingJumper, int delayAfterConnectingPwr, int delayAfterDisconnectingPwr, int delayAfterOPeningJumper)
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please perform clear CMOS.");
        }

        public void ShortPowerButton()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please push the POWER button");
        }

        public void ShortResetButton()
        {
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please push the RESET button");
        }

        /// <summary>
        /// The argument is treated as milliseconds: integer division by 1000 truncates, so 10000
        /// shows as 10 and 1500 as 1, and any value below 1000 shows as 0 seconds.
        /// </summary>
        public void PowerButton(int seconds)
        {
            seconds /= 1000;
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please push the power button for " + seconds.ToString() + " Seconds");
        }

        /// <summary>
        /// Same millisecond-to-second truncation as PowerButton(int), e.g. 2500 is shown as 2.
        /// </summary>
        public void ResetButton(int seconds)
        {
            seconds /= 1000;
            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Message, "Please push the reset button for " + seconds.ToString() + " Seconds");
        }

        /// <summary>
        /// The getter always returns 500 and the empty setter discards assignments, so the value
        /// cannot be changed at run time.
        /// </summary>
        public static int DefaultShortPowerResetHoldTime
        {
            get { return 500; }
            set { }
        }

        /// <summary>
        /// Fixed at 7000 in the same way; writes are ignored.
        /// </summary>
        public static int DefaultUnconditionalPowerDownHoldTime
        {
            get { return 7000; }
            set { }
        }

        /// <summary>
        /// Frame 0 is this method, so frame 1 is its direct caller; only that one frame is checked,
        /// so a status-bar routine that reaches here through an intermediate method still gets the
        /// dialog.
        /// </summary>
        public MeState GetMeState()
        {
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();// get call stack
            System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();  // get method calls (frames)

            // in case the update status bar thread is calling this function
            // no need to ask from the engineer the ME_STATE value
            // just return some value.
            if (stackFrames[1].GetMethod().Name == "UpdateStatusBar")
                return MeState.Unknown;

            // Any response other than Yes maps to Recovery; Unknown is produced only by the
            // status-bar shortcut above.
            var result = UserDialogManager.Me.NotifyOpenUserDialog(
                UserDialogTypes.YesNo,
                "Is Intel® ME signal is ON?");
            return (result == DialogResponse.Yes) ? MeState.Operational : MeState.Recovery;
        }

        public string GetDriverName()
        {
            return "GuiPowerProvider";
        }

        /// <summary>
        /// Builds the question from the enum name of the state, and only a Yes answer yields true.
        /// This query has no caller check, so it prompts even when called while polling.
        /// </summary>
        public bool IsSystemInState(SystemState state)
        {
            return (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo,
                "Is the system on " + state.ToString() + " state?") == DialogResponse.Yes);
        }

        public DeepSleepState GetDeepSleepState()
        {
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();// get call stack
            System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();  // get method calls (frames)

            // Unknown is what a skipped caller receives.
            var currentDeepSleepState = DeepSleepState.Unknown;

            // in case the update status bar thread is calling this function
            // no need to ask from the engineer the DEEP_SLEEP_STATE value
            // just return some value.
            if (stackFrames[1].GetMethod().Name != "UpdateStatusBar")
            {
                // The form is created and shown through ThreadContextManager.RunFromMainThread;
                // the closure writes the chosen state into the captured local, which is what the
                // method returns.
                ThreadContextManager.RunFromMainThread(() =>
                {
                    // The form receives the current value by reference, and its DeepSleepState
                    // property is read after ShowDialog closes; the using block then disposes the
                    // form.
                    using (var deepSleepStateGUI = new GUIDeepSleepState(ref currentDeepSleepState))
                    {
                        deepSleepStateGUI.ShowDialog();
                        currentDeepSleepState = deepSleepStateGUI.DeepSleepState;
                    }
                });
            }
            return currentDeepSleepState;
        }

        public SystemState GetSystemState()
        {
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(); // get call stack
            System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();  // get method calls (frames)

            var currentState = SystemState.NONE;

            // in case the update status bar thread is calling this function
            // no need to ask from the engineer the SYS_STATE value
            // just return some value.
            string stackMethod = stackFrames[1].GetMethod().Name;
            // Three caller names skip the form and receive SystemState.NONE: the status-bar update
            // and two local-agent status routines.
            if (stackMethod != "UpdateStatusBar" &&
                stackMethod != "localAgentStatusbackgroundWorker_DoWork" &&
                stackMethod != "CheckPrerequisitesForLocalAgentAvailability")
            {
                ThreadContextManager.RunFromMainThread(() =>
                {
                    using (var systemStateGUI = new GUISystemState(ref currentState))
                    {
                        systemStateGUI.ShowDialog();
                        currentState = systemStateGUI.State;
                    }
                });
            }
            return currentState;
        }

        /// <summary>
        /// Follows the same pattern as GetDeepSleepState, with PowerSource.None returned when the
        /// caller is UpdateStatusBar.
        /// </summary>
        public PowerSource GetPowerSource()
        {
            var currentState = PowerSource.None;

            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();// get call stack
            System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();  // get method calls (frames)

            // in case the update status bar thread is calling this function
            // no need to ask from the engineer the POWER_SOURCE value
            // just return some value.
            if (stackFrames[1].GetMethod().Name != "UpdateStatusBar") 
            {
                ThreadContextManager.RunFromMainThread(() =>
                {
                    using (var powerSourceGUI = new GUIPowerSource(ref currentState))
                    {
                        powerSourceGUI.ShowDialog();
                        currentState = powerSourceGUI.State;
                    }
                });
            }
            return currentState;
        }

        #region IAPSDriver Members

        /// <summary>
        /// Both InitializeComponent overloads report success without doing anything, so configuring
        /// and then initializing this provider always marks it initialized.
        /// </summary>
        public bool InitializeComponent(string deviceID)
        {
            return true;
        }

        public void SetLeds(uint LEDData)
        {
        }

        public void UpdateLeds(BitArray platformSignals)
        {
        }

        /// <summary>
        /// Several stubs here return null rather than empty collections, so callers that enumerate
        /// the result must check for null.
        /// </summary>
        public string[] GetConnectedDevices()
        {
            return null;
        }

        #endregion

        #region IAPSDriver Members


        public void ConfigureAPS(APSConfiguration configuration)
        {
        }

        #endregion

        #region IAPSDriver Members


        public string[] GetRequiredSignalMappingFilesFullNames(APSConfiguration apsConfiguration)
        {
            return null;
        }

        public void ConnectConnector(APSConnector connector)
        {
        }

        public void DisconnectConnector(APSConnector connector)
        {
        }

        #endregion

        #region IAPSDriver Members

        public List<APSConfiguration.Parameter> GetConfigurationParameters()
        {
            return null;
        }

        #endregion

        #region IDeviceComponent Members

        public void CloseComponent()
        {
        }

        public bool InitializeComponent()
        {
            return true;
        }

        #endregion

        #region IAPSDriver Members

        public int ReadPort80()
        {
            return 0;
        }

        public bool IsConnectorSet(APSConnector apsConnector)
        {
            return false;
        }

        /// <summary>
        /// relaysOut is ignored; the result is that of the one-argument overload, which is always
        /// false.
        /// </summary>
        public bool IsConnectorSet(APSConnector apsConnector, uint relaysOut)
        {
            return IsConnectorSet(apsConnector);
        }

        public bool IsConnectorEnabled(APSConnector apsConnector)
        {
            return false;
        }

        public uint GetCurrentAPSRelayBits()
        {
            return 0;
        }

        public void SetConfigurationParameters(List<APSConfiguration.Parameter> parameters)
        {
        }

        public string GetCodeVersion()
        {
            return null;
        }



        #endregion

        #region IAPSDriver Members

        public int ReadMddd()
        {
            return 0;
        }

        #endregion


        #region IAPSDriver Members

        /// <summary>
        /// Every signal reports Off regardless of the argument.
        /// </summary>
        public SignalState GetExtendedSignalState(ExtendedSignals extendedSignal)
        {
            return (SignalState.Off);
        }

        #endregion

        #region IAPSDriver Members

        /// <summary>
        /// Always reports Out1, and SetActiveUsbSwitchOut below stores nothing, so a value that is
        /// set is never read back.
        /// </summary>
        public UsbSwitchOut GetActiveUsbSwitchOut()
        {
            return UsbSwitchOut.Out1;
        }

        public void SetActiveUsbSwitchOut(UsbSwitchOut usbSwitchOut)
        {
        }

        #endregion

        #region IAPSDriver Members

        public static short GetPlatformSignals()
        {
            return 0;
        }

        #endregion

        #region IAPSDriver Members

        /// <summary>
        /// Returns one fixed enablement status for every signal; the matching setter below does
        /// nothing.
        /// </summary>
        public EnablementStatus GetExtendedInputEnablementStatus(ExtendedSignals extendedSignals)
        {
            return EnablementStatus.EnabledInCrystalForest;
        }

        public void SetExtendedInputEnablementStatus(ExtendedSignals extendedSignals, EnablementStatus enablementStatus)
        {
        }

        #endregion

        /// <summary>
        /// Static yes/no prompt with no caller check; it returns true only on Yes.
        /// </summary>
        public static bool IsSystemInDeepSleep()
        {
            return (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, "Is System in Deep Sleep State?") == DialogResponse.Yes);
        }

        /// <summary>
        /// The relay bits are ignored. GetPowerSource() checks its own direct caller, which here is
        /// this overload, so the UpdateStatusBar shortcut never applies on this path and the form
        /// is always requested.
        /// </summary>
        public PowerSource GetPowerSource(uint relaysBytes)
        {
            PowerSource source = GetPowerSource();
            return source;
        }

        /// <summary>
        /// Starts as a fixed display name and is replaced verbatim by SetDeviceName, including null
        /// or empty values.
        /// </summary>
        private string deviceName = "GUI Power Provider";

        public string GetDeviceName()
        {
            return deviceName;
        }

        public void SetDeviceName(string nameOfDevice)
        {
            deviceName = nameOfDevice;
        }
    }
}
