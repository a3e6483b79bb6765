/*
 * Controls a power-test device by running an external command-line program with text arguments,
 * starting each run on its own background thread. Runs are serialized by a shared lock around the
 * process call, and the program's returned text is kept in a static field that the parsing methods
 * read afterwards. State queries return static fields that UpdateSystemSignals fills by running
 * the "S" command, waiting for it, and parsing labelled lines from its text. InitializeComponent()
 * must run first: it fetches the device name, initializes the device with that name, and then
 * takes the first state reading. Many interface members return fixed values, do nothing or throw
 * NotImplementedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using APSCommon.Drivers;
using APSCommon.General;
using APSCommonUtils.Interfaces;
using PowerDataStructure;
using Utils;
using Utils.Configuration;

namespace Power.ApsPowerProvider
{
    /// <summary>
    /// All fields are static, so every instance shares one device name, one set of cached states
    /// and one last-output string.
    /// </summary>
    public class ApsPowerProvider : APS3Driver, IAPSDriver, IDeviceComponent
    {
        /// <summary>
        /// Held only for the duration of the process call, so two commands never run the program at
        /// the same time.
        /// </summary>
        private static readonly object locker = new object();
        private static string DeviceName = "";
        private static MeState MeState = MeState.DISABLED;
        private static SystemState SystemState = SystemState.S0;
        private static PowerSource PowerSource = PowerSource.ACDC;
        private static DeepSleepState DeepSleepState = DeepSleepState.NoActiveDeepSleep;
        /// <summary>
        /// Text returned by the most recent run; it is overwritten by every command, including ones
        /// whose thread is not joined.
        /// </summary>
        private static string output = "";

        /// <summary>
        /// The enum name is upper-cased to form the argument, e.g. PowerSource.ACDC gives "ACDC".
        /// The method returns before the program finishes, and a failed run is only traced.
        /// </summary>
        public void SetPowerSource(PowerSource source)
        {
            Thread powerSourceThead = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            powerSourceThead.Start(source.ToString().ToUpper());
        }


        public void ACDC()
        {
            Thread acdcThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            acdcThread.Start("ACDC");
        }

        public void ACOnly()
        {
            Thread acOnlyThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            acOnlyThread.Start("AC");
        }

        /// <summary>
        /// Sends no command and returns at once.
        /// </summary>
        public void BatteryOnly()
        {
        }

        public void NoPower()
        {
        }

        public void PowerButton()
        {
            Thread powerBtnThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            powerBtnThread.Start("PWR");
        }

        /// <summary>
        /// The hold time goes after the command and a space, the same "PWR n" form that
        /// PowerButton(int) builds.
        /// </summary>
        public void UnconditionalPowerDown()
        {
            Thread powerDownThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            powerDownThread.Start(string.Format("PWR {0}", 5000));
        }

        public void ClearCmos()
        {
            Thread cmosThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            cmosThread.Start("Cmos");
        }

        public void ResetButton()
        {

            Thread rstBtnThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            rstBtnThread.Start("RST");
        }

        /// <summary>
        /// Sends the same "Cmos" command as the parameterless overload and starts without waiting.
        /// </summary>
        public void ClearCmos(int delayAfterG3BeforeClosingJumper, int delayAfterConnectingPwr, int delayAfterDisconnectingPwr, int delayAfterOPeningJumper)
        {
            Thread cmosThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            cmosThread.Start("Cmos");
        }

        public void ShortPowerButton()
        {
            Thread pwrBtnThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            pwrBtnThread.Start("PWR");
        }

        public void ShortResetButton()
        {
            Thread rstBtnThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            rstBtnThread.Start("RST");
        }

        public SignalState GetExtendedSignalState(BitArray platformSignals, ExtendedSignals extendedSignal)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Worked example: seconds = 3 becomes 3000, and the argument is "PWR 3000".
        /// </summary>
        public void PowerButton(int seconds)
        {
            seconds = seconds * 1000;
            Thread pwrBtnThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            pwrBtnThread.Start(string.Format("PWR {0}", seconds));
        }

        /// <summary>
        /// Same conversion as PowerButton(int): 2 seconds gives "RST 2000".
        /// </summary>
        public void ResetButton(int seconds)
        {
            seconds = seconds * 1000;
            Thread rstBtnThrad = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            rstBtnThrad.Start(string.Format("RST {0}", seconds));
        }

        /// <summary>
        /// Joins the "S" run so that the parsing below reads that run's text, then pulls four
        /// values, each found by its label, out of the same output.
        /// </summary>
        public static void UpdateSystemSignals()
        {
            Thread apsThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            apsThread.Start("S");
            apsThread.Join();

            ParseString parser = new ParseString();

            // parseInfoOutput looks up the text after the label; RemoveCharsFromString cleans it
            // before the enum parse.
            string meStateText = parser.parseInfoOutput(output, "ME State:");
            meStateText = parser.RemoveCharsFromString(meStateText);
            // A failed TryParse still assigns, setting the state to the enum's default value (0),
            // not keeping the last value. The same holds for the power source and deep-sleep parses below.
            Enum.TryParse(meStateText, out MeState);

            string ss = parser.parseInfoOutput(output, "System State:");
            ss = parser.RemoveCharsFromString(ss);
            // Parsed into a local: a reading that does not parse keeps the last good state, which
            // other threads poll.
            if (Enum.TryParse(ss, out SystemState systemState))
                SystemState = systemState;

            string pState = parser.parseInfoOutput(output, "Power Source:");
            pState = parser.RemoveCharsFromString(pState);
            Enum.TryParse(pState, out PowerSource);

            string ds = parser.parseInfoOutput(output, "DeepSx State:");
            ds = parser.RemoveCharsFromString(ds);
            Enum.TryParse(ds, out DeepSleepState);
        }

        /// <summary>
        /// Returns the cached value; it is only current as of the last UpdateSystemSignals.
        /// </summary>
        public MeState GetMeState()
        {
            return MeState;
        }

        public MeState GetMeState(BitArray platformSignals)
        {
            throw new NotImplementedException();
        }

        BitArray IAPSDriver.GetPlatformSignals()
        {
            throw new NotImplementedException();
        }

        public bool IsSystemInDeepSleep(BitArray platformSignals)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Compares against the cached state without refreshing it.
        /// </summary>
        public bool IsSystemInState(SystemState state)
        {
            return SystemState == state;
        }

        public DeepSleepState GetDeepSleepState()
        {
            return DeepSleepState;
        }

        public DeepSleepState GetDeepSleepState(BitArray platformSignals)
        {
            throw new NotImplementedException();
        }

        public DeepSleepState GetDeepSleepState(short platformSignals)
        {
            return GetDeepSleepState();
        }
        /// <summary>
        /// Frame 1 is the direct caller. A refresh runs, and is waited for, only when that caller's
        /// method is named "UpdateStatusBar"; every other caller gets the cached state.
        /// </summary>
        public SystemState GetSystemState()
        {
            if ((new System.Diagnostics.StackTrace()).GetFrame(1).GetMethod().Name == "UpdateStatusBar")
            {
                var apsThread = new Thread(UpdateSystemSignals) { IsBackground = true };
                apsThread.Start();
                apsThread.Join();
            }
            return SystemState;
        }

        public SystemState GetSystemState(BitArray platformSignals)
        {
            throw new NotImplementedException();
        }

        public PowerSource GetPowerSource()
        {
            return PowerSource;
        }

        public string GetDriverName()
        {
            return "ApsPowerProvider";
        }

        /// <summary>
        /// The getter is fixed at 500, and the setter discards the assigned value.
        /// </summary>
        public int DefaultShortPowerResetHoldTime
        {
            get
            {
                return 500;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// The getter is fixed at 7000, and the setter discards the assigned value, as above.
        /// </summary>
        public int DefaultUnconditionalPowerDownHoldTime
        {
            get
            {
                return 7000;
            }
            set
            {
                return;
            }
        }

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


        public string[] GetConnectedDevices()
        {
            return null;
        }

        public void ConfigureAPS(APSConfiguration configuration)
        {
        }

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

        public List<APSConfiguration.Parameter> GetConfigurationParameters()
        {
            return null;
        }

        public void CloseComponent()
        {

        }

        /// <summary>
        /// Order matters: the device name must be read first because the init argument embeds it,
        /// as in "init APS3  " followed by the name. Success is judged only by finding "Initialized
        /// APS3 successfully" in the output, and only then is the first state refresh run and
        /// waited for. Returns false if that text is absent, including when the run failed and its
        /// error was swallowed.
        /// </summary>
        public bool InitializeComponent()
        {
            bool ret;
            Thread devnameThread = new Thread(UpdateDeviceName) { IsBackground = true };
            devnameThread.Start();
            devnameThread.Join();

            Thread aspThread = new Thread(RunApsExecutableOnThread);
            Thread apsThread = new Thread(UpdateSystemSignals);
            aspThread.IsBackground = true;
            aspThread.Start(string.Format("init APS3  {0}", DeviceName));
            aspThread.Join();
            if (output.Contains("Initialized APS3 successfully"))
            {
                ret = true;
                apsThread.Name = "UpdateSystemSignals";
                apsThread.IsBackground = true;
                apsThread.Start();
                apsThread.Join();
            }
            else { ret = false; }
            return ret;
        }

        public int ReadPort80()
        {
            return 0;
        }

        public bool IsConnectorSet(APSConnector apsConnector)
        {
            return false;
        }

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

        public int ReadMddd()
        {
            return 0;
        }

        public SignalState GetExtendedSignalState(ExtendedSignals extendedSignal)
        {
            return SignalState.LOW;
        }

        public SignalState GetExtendedSignalState(short platformSignals, ExtendedSignals extendedSignal)
        {
            return GetExtendedSignalState(extendedSignal);
        }

        /// <summary>
        /// Runs a fresh "S" query and waits for it. Unlike UpdateSystemSignals, it skips the
        /// character-removal step, and on a failed parse it returns default(UsbSwitchOut).
        /// </summary>
        public UsbSwitchOut GetActiveUsbSwitchOut()
        {
            var apsThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            apsThread.Start("S");
            apsThread.Join();

            UsbSwitchOut usbSwitchOut;
            Enum.TryParse(new ParseString().parseInfoOutput(output, "USB Switch:"), out usbSwitchOut);
            return usbSwitchOut;
        }

        /// <summary>
        /// Joined, unlike the buttons, so the key has moved when this returns.
        /// </summary>
        public void SetActiveUsbSwitchOut(UsbSwitchOut usbSwitchOut)
        {
            var apsThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            // The argument is "USB " followed by the enum name.
            apsThread.Start("USB " + usbSwitchOut);
            apsThread.Join();
        }

        public short GetPlatformSignals()
        {
            return 0;
        }

        public EnablementStatus GetExtendedInputEnablementStatus(ExtendedSignals extendedSignals)
        {
            return EnablementStatus.Disabled;
        }

        public void SetExtendedInputEnablementStatus(ExtendedSignals extendedSignals, EnablementStatus enablementStatus)
        {
        }

        public T GetState<T>(BitArray signalArray) where T : struct
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// platformSignals is ignored; the answer comes from asking the user in a yes/no dialog,
        /// which blocks until they respond.
        /// </summary>
        public bool IsSystemInDeepSleep(short platformSignals)
        {
            return UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, "Is System in Deep Sleep State?") == DialogResponse.Yes;
        }

        /// <summary>
        /// The signal argument is ignored and the cached ME state is returned.
        /// </summary>
        public APSCommon.General.MeState GetMeState(short platformSignals)
        {
            return GetMeState();
        }

        public PowerSource GetPowerSource(uint relaysBytes)
        {
            return GetPowerSource();
        }

        /// <summary>
        /// Goes through GetSystemState(), so the caller-name check there applies; this overload
        /// becomes frame 1 and no refresh happens.
        /// </summary>
        public SystemState GetSystemState(short platformSignals)
        {
            return GetSystemState();
        }

        public string GetDeviceName()
        {
            return DeviceName;
        }

        /// <summary>
        /// Waits for "GetDev", takes the text after "Connected Devices:", strips separators and
        /// stores the result as the shared device name.
        /// </summary>
        public void UpdateDeviceName()
        {
            var deviceThread = new Thread(RunApsExecutableOnThread) { IsBackground = true };
            deviceThread.Start("GetDev");
            deviceThread.Join();

            ParseString parser = new ParseString();
            string dev = parser.AfterString(output, "Connected Devices:");
            dev = parser.RemoveSeperators(dev);
            DeviceName = dev;
        }

        /// <summary>
        /// Overrides the name that InitializeComponent() passes to the init command, if called
        /// before it.
        /// </summary>
        public void SetDeviceName(string nameOfDevice)
        {
            DeviceName = nameOfDevice;
        }

        IKbeDriver IAPSDriver.GetKbeDriver()
        {
            throw new NotImplementedException();
        }

        public ISpiDriver GetSpiDriver()
        {
            throw new NotImplementedException();
        }

        public bool IsConnected()
        {
            throw new NotImplementedException();
        }

        public State<T> RegisterStateChangeEvent<T>(StateChangeEventHandler<T> stateChangeHandler) where T : struct
        {
            throw new NotImplementedException();
        }

        public void UnregisterStateChangeEvent<T>(StateChangeEventHandler<T> stateChangeHandler) where T : struct
        {
            throw new NotImplementedException();
        }

        public T GetState<T>() where T : struct
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Thread entry point. Catching here keeps an exception on a worker thread from ending the
        /// process. Only the message is traced, so joining callers cannot tell that a run failed
        /// and go on to read whatever output remains.
        /// </summary>
        private static void RunApsExecutableOnThread(object obj)
        {
            try
            {
                RunApsExecutable(obj);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.Message);
            }
        }

        /// <summary>
        /// obj must be a string. Any other type fails the cast and leaves the arguments empty; null
        /// casts without error.
        /// </summary>
        public static void RunApsExecutable(object obj)
        {
            // Passed as the timeout to RunCommandLine.
            int timeOut = 100000;

            // The program's folder comes from configuration, and the program name is fixed.
            string APSPath = AppConfig.APSSoftwareInstallationPath;
            string app = "APS_Software.exe";
            CMD cmd = new CMD();
            string args = "";
            try
            {
                args = (string)obj;
            }
            catch (InvalidCastException)
            {
                args = "";
            }
            string error = "";
            bool isRun = false;
            lock (locker)
            {
                // output is written inside the lock, so concurrent runs never interleave their
                // text in it.
                isRun = cmd.RunCommandLine(APSPath, app, args, timeOut, out output, out error);
            }
            // A negative exit code or a false return both count as failure, and the exception
            // carries the output and error text.
            if (cmd.ExitCode < 0 || !isRun)
            {
                throw new Exception(string.Format("APS fialed to run {0} output={1} . ", args, output + error));
            }
        }
    }
}
