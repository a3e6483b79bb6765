/*
 * Checks whether the test machine's network adapter is set to let network traffic wake it, and
 * turns those wake settings off while turning ARP and NS offload on. Exec picks LAN or WLAN from
 * config, then takes one of two paths. With the PROsetcl tool present on LAN, it reads settings
 * through scripts and writes them with PROsetcl. Otherwise it reads the adapter's registry keys,
 * writes them and restarts the adapter through netsh. A check step fills shared flag fields and
 * needDisable; the disable step, run on a separate thread, reads those flags to choose which
 * settings to change.
 */
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;
using Intel.PeTS.TDK;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Utils;
using Utils.RegistryHandler;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Exec is the entry point; every other method is private and is reached through it.
    /// </summary>
    [TestBlock(
        Name = "DisableHostWake",
        Description = "Disable SUT WOL or WoWlan, and enable ARP and NS Offload")]
    public class TbDisableHostWake : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Both fields get their logger from the same type, so _logger and _debugLog write to one
        /// log category.
        /// </summary>
        private static ILog _logger = LogManager.GetLogger(typeof(TbDisableHostWake));
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TbDisableHostWake));

        #region Private Constants...
        /// <summary>
        /// Each caption is searched for as a substring of every ipconfig line, to find where an
        /// adapter's block of output starts.
        /// </summary>
        private const string WLanDriversConfigCaption = "Wireless LAN adapter Wi-Fi";
        /// <summary>
        /// For LAN, when no line contains this caption, the search falls back to lines containing
        /// "Connection".
        /// </summary>
        private const string LanDriversConfigCaptionPowerCfg = "Ethernet";

        /// <summary>
        /// Followed by a quoted interface name and "disable" or "enable", then written into a batch
        /// file and run.
        /// </summary>
        private const string DisableEnableDeviceCommand = "netsh interface set interface ";
        /// <summary>
        /// The disable and enable batch files are created in the working directory on each adapter
        /// restart and deleted at the end of DisableWakeWithPowerCfg.
        /// </summary>
        private const string DisableDeviceCommandPath = @"disableDevice.bat";
        private const string EnableDeviceCommandPath = @"enableDevice.bat";
        /// <summary>
        /// Each script runs in the working directory, and its results are read back from the output
        /// file named below it, not from the console.
        /// </summary>
        private const string PowerCfgGetDevicesCommand = @"PowerCfgEnableDevice.bat";
        private const string GetWakeOnSettingsCommand = @"WOL_Output.bat";
        private const string GetPowerUsageOptionsCommand = @"WOL_PowerUsageOption.bat";
        private const string IpConfigCommand = @"ipconfigAll.bat";
        /// <summary>
        /// Output files are deleted after they are read, so a later run cannot read stale results.
        /// </summary>
        private const string PowerCfgGetDevicesOutput = @"all_devices.txt";
        private const string IpConfigOutput = @"ipconfig_output.txt";
        private const string WOLOutput = @"WolOutput.txt";
        private const string WOLPowerUsageOptionOutput = @"WOLPowerUsageOptionOutput.txt";
        /// <summary>
        /// Parsed values are compared to these exactly and case-sensitively, after leading and
        /// trailing dashes and spaces are trimmed.
        /// </summary>
        private const string Enabled = @"Enabled";
        private const string Disabled = @"Disabled";
        #endregion

        #region Private attributes...
        /// <summary>
        /// Set by the check methods; when it stays false, Exec starts no disable thread.
        /// </summary>
        private bool needDisable;
        /// <summary>
        /// Starts true and is only ever set to false. Exec returns it, and DisableWakeWithPowerCfg
        /// also sets and returns it.
        /// </summary>
        private bool overallResult = true;
        /// <summary>
        /// The three wake flags mean "change required" when true. The disable step turns off each
        /// wake setting whose flag is set.
        /// </summary>
        private bool wakeOnMagicPacketEnabled;
        private bool wakeOnMagicPacketPowerOffEnabled;
        private bool wakeOnPatternMatchEnabled;
        /// <summary>
        /// The two offload flags mean "change required" when false. The disable step turns on each
        /// offload whose flag is false.
        /// </summary>
        private bool arbOffloadEnabled;
        private bool nsOffloadEnabled;
        #endregion

        #region Properties...
        /// <summary>
        /// System block, configured from the test plan xml
        /// </summary>
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// When this is NONE at the start of Exec, SetNetworkInterface fills it from
        /// ConfigSystemBlock.
        /// </summary>
        public NetworkInterface HostNetwork { get; set; }
        #endregion

        #region Public methods...
        /// <summary>
        /// Runs a check method and then, if needDisable is set, starts the matching disable method
        /// on a new thread. Exec returns without joining that thread.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // This needs ConfigSystemBlock whenever HostNetwork is NONE. Any exception thrown
                // here or later in this try block ends in the catch below and returns false.
                SetNetworkInterface();
                if (HostNetwork == NetworkInterface.LAN)
                {
                    // The PROsetcl path is taken only for LAN. WLAN always uses the registry and
                    // netsh path.
                    if (IsProsetDriverInstalled())
                    {
                        CheckProsetSettings(logger);

                        // Wait comes from the StoppableTB base class and is given 5 here.
                        Wait(5);
                        if (needDisable)
                        {
                            // The logger goes to the thread as an object and is cast back in the
                            // wrapper. The success line below is logged as soon as the thread
                            // starts, not when the disable step finishes.
                            Thread _thread = new Thread(DisableHostWakeWithProSetWrapper);
                            _thread.Start(logger);
                            logger.LogActionAndResult("Trying to disable wake on LAN settings with PROsetcl", "Success.");
                        }
                    }
                    else
                    {
                        CheckNonProsetSettingsNetworkType(logger);

                        Wait(5);
                        if (needDisable)
                        {
                            Thread _thread = new Thread(DisableWakeWithPowerCfgWrapper);
                            _thread.Start(logger);
                            logger.LogActionAndResult("Trying to disable wake on LAN settings", "Success.");
                        }
                    }
                }
                else
                {
                    CheckNonProsetSettingsNetworkType(logger);

                    Wait(5);
                    if (needDisable)
                    {
                        Thread _thread = new Thread(DisableWakeWithPowerCfgWrapper);
                        _thread.Start(logger);
                        logger.LogActionAndResult("Trying to disable wake on WLAN settings", "Success.");
                    }
                }
                // This is the value at return time. It holds false from the check step, or from
                // any disable code that has already run.
                return overallResult;
            }
            catch
            {
                // Reached for any exception thrown on the calling thread; exceptions on the
                // disable threads are caught and logged in their wrappers.
                logger.LogActionAndResult("Trying to disable wake on WLAN settings", "Failed");
                return false;
            }
        }
        #endregion

        #region Private Methods...
        /// <summary>
        /// Thread entry for the PROsetcl path. It waits 2000 ms, then calls
        /// DisableHostWakeWithProSet, and logs rather than rethrows any exception so that the
        /// thread does not fail unhandled.
        /// </summary>
        private void DisableHostWakeWithProSetWrapper(Object logger)
        {
            Thread.Sleep(2000);
            try
            {
                DisableHostWakeWithProSet((IResultLogger)logger);
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }
        }

        /// <summary>
        /// Picks the ipconfig caption that matches HostNetwork and runs CheckNonProsetSettings. Any
        /// exception is logged and turns overallResult false instead of reaching Exec.
        /// </summary>
        private void CheckNonProsetSettingsNetworkType(IResultLogger logger)
        {
            try
            {
                if (HostNetwork == NetworkInterface.LAN)
                {
                    CheckNonProsetSettings(logger, LanDriversConfigCaptionPowerCfg);
                }
                else
                {
                    CheckNonProsetSettings(logger, WLanDriversConfigCaption);
                }
            }
            catch (Exception e)
            {
                _logger.Error("CheckNonProsetSettingsNetworkType fail: " + e.Message);
                overallResult = false;
            }
        }

        /// <summary>
        /// Thread entry for the registry path. It picks the caption the same way as
        /// CheckNonProsetSettingsNetworkType, so the check and disable steps scan the same
        /// adapters. Exceptions are only logged and do not change overallResult.
        /// </summary>
        private void DisableWakeWithPowerCfgWrapper(Object logger)
        {
            try
            {
                if (HostNetwork == NetworkInterface.LAN)
                {
                    DisableWakeWithPowerCfg((IResultLogger)logger, LanDriversConfigCaptionPowerCfg);
                }
                else
                {
                    DisableWakeWithPowerCfg((IResultLogger)logger, WLanDriversConfigCaption);
                }

            }
            catch (Exception e)
            {
                _logger.Error("DisableWakeWithPowerCfgWrapper fail" + e.Message);
            }
        }

        /// <summary>
        /// The tool is found by a fixed install path only; Exec and DisableHostWakeWithProSet both
        /// depend on this test.
        /// </summary>
        private bool IsProsetDriverInstalled()
        {
            return File.Exists(@"C:\Program Files\Intel\DMIX\CL\PROsetcl.exe");
        }

        /// <summary>
        /// Runs two scripts whose output files list wake settings and power usage options, then
        /// sets the five flags from them and from those flags sets needDisable. A flag keeps its
        /// previous value when its script fails, its file is missing or its line is absent.
        /// </summary>
        private void CheckProsetSettings(IResultLogger logger)
        {
            ParseString parse = new ParseString();

            // The scripts and their output files share this directory under the application base.
            string workingDirectory = AppDomain.CurrentDomain.BaseDirectory + @"extensions\misc\";

            string output;
            string error;
            bool succeeded;
            using (CMD cmd = new CMD())
            {
                // The out values for output and error are not read; success and the output file's
                // existence decide whether parsing happens.
                succeeded = cmd.RunCommandLine(workingDirectory, GetWakeOnSettingsCommand, null, out output, out error);
            }
            // if command success then, check wol output, otherwise we continue with the hardcoded settings
            if (succeeded && File.Exists(Path.Combine(workingDirectory, WOLOutput)))
            {
                // Lines are matched by substring, and the first matching line wins for each
                // setting.
                string[] powerCfgOutput = File.ReadAllLines(Path.Combine(workingDirectory, WOLOutput));
               
                // The power-off line also contains this text, so magicPacket takes whichever of
                // the two lines appears first in the file.
                string magicPacket = powerCfgOutput.FirstOrDefault(x => x.Contains(@"Wake on Magic Packet"));
                string magicPacketFromPowerOff = powerCfgOutput.FirstOrDefault(x => x.Contains(@"Wake on Magic Packet from power off state"));
                string patternMatch = powerCfgOutput.FirstOrDefault(x => x.Contains(@"Wake on Pattern Match"));

                // When the line is missing, the flag keeps its earlier value, which is false for a
                // new instance.
                if (string.IsNullOrEmpty(magicPacket) == false)
                {
                    // Remove the first dash from the setting
                    if (parse.parseInfoOutput(magicPacket, @"Wake on Magic Packet").Trim(new char[] { '-', ' ' }) == Disabled)
                    {
                        // Any value other than exactly "Disabled" after trimming, including an
                        // empty value, falls to the else branch and marks the setting as needing
                        // change.
                        wakeOnMagicPacketEnabled = false;
                        logger.LogActionAndResult(@"Wake on Magic Packet", @"Disabled, no change required");
                    }
                    else
                    {
                        wakeOnMagicPacketEnabled = true;
                        logger.LogActionAndResult(@"Wake on Magic Packet", @"Enabled, change is required");
                    }
                }

                if (string.IsNullOrEmpty(magicPacketFromPowerOff) == false)
                {
                    // Remove the first dash from the setting
                    if (parse.parseInfoOutput(magicPacketFromPowerOff, @"Wake on Magic Packet from power off state").Trim(new char[] { '-', ' ' }) == Disabled)
                    {
                        wakeOnMagicPacketPowerOffEnabled = false;
                        logger.LogActionAndResult(@"Wake on Magic Packet from power off state", @"Disabled, no change required");
                    }
                    else
                    {
                        wakeOnMagicPacketPowerOffEnabled = true;
                        logger.LogActionAndResult(@"Wake on Magic Packet from power off state", @"Enabled, change is required");
                    }
                }

                if (string.IsNullOrEmpty(patternMatch) == false)
                {
                    // Remove the first dash from the setting
                    if (parse.parseInfoOutput(patternMatch, @"Wake on Pattern Match").Trim(new char[] { '-', ' ' }) == Disabled)
                    {
                        wakeOnPatternMatchEnabled = false;
                        logger.LogActionAndResult(@"Wake on Pattern Match", @"Disabled, no change required");
                    }
                    else
                    {
                        wakeOnPatternMatchEnabled = true;
                        logger.LogActionAndResult(@"Wake on Pattern Match", @"Enabled, change is required");
                    }
                }

                // The file is deleted only inside this branch, after it has been read.
                File.Delete(Path.Combine(workingDirectory, WOLOutput));
            }

            using (CMD cmd = new CMD())
            {
                succeeded = cmd.RunCommandLine(workingDirectory, GetPowerUsageOptionsCommand, null, out output, out error);
            }
            // if command success then, check Power usage options output, otherwise we continue with the hardcoded settings
            if (succeeded && File.Exists(Path.Combine(workingDirectory, WOLPowerUsageOptionOutput)))
            {
                // Read in the same way as the wake-on file above, but for the two offload
                // settings.
                string[] powerCfgOutput = File.ReadAllLines(Path.Combine(workingDirectory, WOLPowerUsageOptionOutput));

                string ArbOffload = powerCfgOutput.FirstOrDefault(x => x.Contains(@"Protocol ARP Offload"));
                string NSOffload = powerCfgOutput.FirstOrDefault(x => x.Contains(@"Protocol NS Offload"));

                // Remove the first dash from the setting
                if (string.IsNullOrEmpty(ArbOffload) == false)
                {
                    // The test is reversed from the wake settings: only an exact "Enabled" counts
                    // as already correct.
                    if (parse.parseInfoOutput(ArbOffload, @"Protocol ARP Offload").Trim(new char[] { '-', ' ' }) == Enabled)
                    {
                        arbOffloadEnabled = true;
                        logger.LogActionAndResult(@"Protocol ARP Offload", @"Enabled, no change is required");
                    }
                    else
                    {
                        // Any other value, including "Disabled" or an empty string, means the
                        // disable step will enable this offload.
                        arbOffloadEnabled = false;
                        logger.LogActionAndResult(@"Protocol ARP Offload", @"Disabled, change is required");
                    }
                }
                // Remove the first dash from the setting
                if (string.IsNullOrEmpty(NSOffload) == false)
                {
                    if (parse.parseInfoOutput(NSOffload, @"Protocol NS Offload").Trim(new char[] { '-', ' ' }) == Enabled)
                    {
                        nsOffloadEnabled = true;
                        logger.LogActionAndResult(@"Protocol NS Offload", @"Enabled, no change is required");
                    }
                    else
                    {
                        nsOffloadEnabled = false;
                        logger.LogActionAndResult(@"Protocol NS Offload", @"Disabled, change is required");
                    }
                }

                // As above, this output file is deleted only after a successful read.
                File.Delete(Path.Combine(workingDirectory, WOLPowerUsageOptionOutput));
            }

            // needDisable is false only when all three wake flags are false and both offloads are
            // enabled. With the defaults (all false) and no readable output, arbOffloadEnabled is
            // false, so needDisable becomes true and the disable step runs.
            needDisable = !(!wakeOnMagicPacketEnabled && !wakeOnMagicPacketPowerOffEnabled && !wakeOnPatternMatchEnabled && arbOffloadEnabled && nsOffloadEnabled);
        }

        /// <summary>
        /// Non-PROsetcl check. It pairs wake-capable device names from the powercfg script with
        /// adapter blocks in the ipconfig output, and finds each adapter's registry key by its
        /// DriverDesc. It then reads the wake and offload values and merges them into the flags and
        /// needDisable.
        /// </summary>
        private void CheckNonProsetSettings(IResultLogger logger, string ipConfigCaption)
        {
            // Subkeys of this class key are searched for a DriverDesc value equal to the adapter's
            // driver name.
            string registryPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002BE10318}";
            // pattern to search device name.
            string networkDescription = @"Description . . . . . . . . . . . :";
            ParseString parse = new ParseString();
            string output;
            string error;
            string regValue = string.Empty;
            IResultLogger _resultLogger = new RecordsLogger();
            List<string> registrykeys = new List<string>();
            string workingDirectory = AppDomain.CurrentDomain.BaseDirectory + @"extensions\misc\";

            // Getting all the device that can wake the device.
            _debugLog.Info("Trying to get all the devices that can wake the sut");
            bool devicesFound;
            using (CMD cmd = new CMD())
            {
                // If this script fails, the else branch at the end logs a failure and clears
                // overallResult. If it succeeds but writes no file, nothing is logged.
                devicesFound = cmd.RunCommandLine(workingDirectory, PowerCfgGetDevicesCommand, null, out output,
                    out error);
            }
            _debugLog.Info($"succeedd : {devicesFound}");
            if (devicesFound)
            {
                // Each line of this file is one device name, and it is used below as a substring
                // of the ipconfig Description line.
                if (File.Exists(Path.Combine(workingDirectory, PowerCfgGetDevicesOutput)))
                {
                    string[] devices =
                        File.ReadAllLines(Path.Combine(workingDirectory, PowerCfgGetDevicesOutput));

                    using (CMD cmd = new CMD())
                    {
                        // Getting all hostwake device details.
                        devicesFound = cmd.RunCommandLine(workingDirectory, IpConfigCommand, null, out output, out error);
                    }
                    // If the ipconfig script fails or writes no file, no flags change and no
                    // failure is recorded.
                    if (devicesFound && File.Exists(Path.Combine(workingDirectory, IpConfigOutput)))
                    {
                        string[] file_content =
                            File.ReadAllLines(
                                Path.Combine(workingDirectory, IpConfigOutput));
                        // Each match is the header line of one adapter's ipconfig block.
                        string[] deviceIndexs = Array.FindAll(file_content, prm => prm.Contains(ipConfigCaption));
                        // Trying with "Connection" if there are more artifacts created in ipconfig_output.txt. To support Ethernet language variation, we need to check for connection in the last place.
                        if (HostNetwork == NetworkInterface.LAN && deviceIndexs.Length == 0)
                        {
                            // Tried only for LAN and only when the caption matched nothing.
                            deviceIndexs = Array.FindAll(file_content, prm => prm.Contains("Connection"));
                        }

                        if (deviceIndexs.Length != 0)
                        {
                            foreach (string deviceindex in deviceIndexs)
                            {
                                // Takes the header line and up to 39 following lines as that
                                // adapter's block. Array.IndexOf gives the first line equal to the
                                // header.
                                string[] ipconfigDetailsForDevice =
                                    file_content.Skip(Array.IndexOf(file_content, deviceindex))
                                        .Take(40)
                                        .ToArray();
                                // The first line in the block containing "Description" names the
                                // adapter.
                                string device_name = Array.Find(ipconfigDetailsForDevice,
                                    prm => prm.Contains("Description"));
                                // Separating Driver name from whole ipconfig output.
                                foreach (string device in devices.Where(device =>
                                    device_name.Contains(device) && !string.IsNullOrEmpty(device)))
                                {
                                    // Separating Driver name.
                                    string networkDescriptionStr =
                                        parse.parseInfoOutput(device_name, networkDescription).Trim();
                                    // The inner loop runs once per powercfg line contained in the
                                    // Description line. Empty lines are excluded, because every
                                    // string contains the empty string.
                                    string networkCardDriverName = networkDescriptionStr;
                                    if (networkDescriptionStr.Contains("#"))
                                    {
                                        // Cutting at the last "#" drops an instance suffix:
                                        // "Adapter #2" becomes "Adapter", and the DriverDesc
                                        // search uses that name.
                                        int lastIndex = networkDescriptionStr.LastIndexOf("#");
                                        networkCardDriverName = networkDescriptionStr.Substring(0, lastIndex).Trim();
                                    }
                                    string selectedIndex = string.Empty;
                                    // Getting Ethernet Registry Key.
                                    string[] registryPaths = RegistryUtils.FindRegistryKeyByRecognizedValueMultiple(
                                        registryPath, @"DriverDesc", networkCardDriverName);
                                    // When several keys have the same DriverDesc, the last one
                                    // returned is used.
                                    if (registryPaths.Length != 0)
                                    {
                                        selectedIndex = registryPaths.LastOrDefault();
                                    }

                                    // Some registry keys are duplicated, so each key is handled only once.
                                    if (!string.IsNullOrEmpty(selectedIndex) &&
                                        !networkDescriptionStr.ToLower().Contains("virtual") &&
                                        !registrykeys.Contains(selectedIndex))
                                    {
                                        // Get value of each setting from registry.
                                        IRegistry reg =
                                            new RegistryHandler();
                                        // Each read returns the value as a string, and only its
                                        // exact text is compared below. The regValue out parameter
                                        // is overwritten on every call and not read.
                                        string wakeOnMagicPacket =
                                            reg.GetValueFromRegistry(selectedIndex, @"*WakeOnMagicPacket",
                                                out regValue);
                                        string patternMatch =
                                            reg.GetValueFromRegistry(selectedIndex, @"*WakeOnPattern", out regValue);
                                        string arbOffload =
                                            reg.GetValueFromRegistry(selectedIndex, @"*PMARPOffload", out regValue);
                                        string nsOffload =
                                            reg.GetValueFromRegistry(selectedIndex, @"*PMNSOffload", out regValue);
                                        string allowThisDevice =
                                            reg.GetValueFromRegistry(selectedIndex, @"PnPCapabilities",
                                                out regValue);                                       

                                        // For the first adapter needDisable is false, so the flag
                                        // becomes false. Once an earlier adapter has set
                                        // needDisable, the flag keeps any true from before, so one
                                        // adapter needing change is enough.
                                        if (wakeOnMagicPacket == "0")
                                        {
                                            wakeOnMagicPacketEnabled = needDisable && wakeOnMagicPacketEnabled;
                                            logger.LogActionAndResult(@"Wake on Magic Packet",
                                                @"Disabled, no change required");
                                        }
                                        else
                                        {
                                            // Any value other than "0", including a missing value,
                                            // counts as enabled.
                                            wakeOnMagicPacketEnabled = true;
                                            logger.LogActionAndResult(@"Wake on Magic Packet",
                                                @"Enabled, change is required");
                                        }

                                        if (patternMatch == "0")
                                        {
                                            wakeOnPatternMatchEnabled = needDisable && wakeOnPatternMatchEnabled;
                                            logger.LogActionAndResult(@"Wake on Pattern Match",
                                                @"Disabled, no change required");
                                        }
                                        else
                                        {
                                            wakeOnPatternMatchEnabled = true;
                                            logger.LogActionAndResult(@"Wake on Pattern Match",
                                                @"Enabled, change is required");
                                        }

                                        // The code treats exactly "272" as the unchecked state
                                        // named in the log below. Any other value sets
                                        // wakeOnMagicPacketPowerOffEnabled, and the disable step
                                        // then writes 272.
                                        if (allowThisDevice == "272")
                                        {
                                            wakeOnMagicPacketPowerOffEnabled = needDisable && wakeOnMagicPacketPowerOffEnabled;
                                            logger.LogActionAndResult(@"Allow this device to wake the computer",
                                                @"UnChecked, no change is required");
                                        }
                                        else
                                        {
                                            wakeOnMagicPacketPowerOffEnabled = true;
                                            logger.LogActionAndResult(@"Allow this device to wake the computer",
                                                @"Checked, change is required");
                                        }

                                        // Only an exact "1" counts as enabled; anything else
                                        // clears the flag so that the disable step writes "1".
                                        if (arbOffload != "1")
                                        {
                                            arbOffloadEnabled = false;
                                            logger.LogActionAndResult(@"Protocol ARP Offload",
                                                @"Disabled, change is required");
                                        }
                                        else
                                        {
                                            // With needDisable false this is true. With
                                            // needDisable already true, it stays false if an
                                            // earlier adapter cleared it.
                                            arbOffloadEnabled = !needDisable || arbOffloadEnabled;
                                            logger.LogActionAndResult(@"Protocol ARP Offload",
                                                @"Enabled, no change is required");
                                        }

                                        if (nsOffload != "1")
                                        {
                                            nsOffloadEnabled = false;
                                            logger.LogActionAndResult(@"Protocol NS Offload",
                                                @"Disabled, change is required");
                                        }
                                        else
                                        {
                                            nsOffloadEnabled = !needDisable || nsOffloadEnabled;
                                            logger.LogActionAndResult(@"Protocol NS Offload",
                                                @"Enabled, no change is required");
                                        }

                                        // The flags and needDisable keep a change found on an earlier
                                        // adapter, so they cover every adapter whose registry key was read.
                                        needDisable = needDisable || !(!wakeOnMagicPacketEnabled && !wakeOnMagicPacketPowerOffEnabled &&
                                                        !wakeOnPatternMatchEnabled && arbOffloadEnabled &&
                                                        nsOffloadEnabled);
                                    }
                                    // Recorded even when the branch above was skipped, so a key is
                                    // inspected at most once per call.
                                    registrykeys.Add(selectedIndex);
                                }
                            }
                        }
                        // The ipconfig output is deleted only when it was produced, and the device
                        // list only when it existed.
                        File.Delete(Path.Combine(workingDirectory, IpConfigOutput));
                    }
                    File.Delete(Path.Combine(workingDirectory, PowerCfgGetDevicesOutput));

                }
            }
            else
            {
                // Reached only when the device-listing script itself fails.
                logger.LogActionAndResult(@"Enable Host Wake on magic packet only",
                    $"Unable to enable any {HostNetwork} device to enable wake on {HostNetwork}");
                overallResult = false;
            }
        }

        /// <summary>
        /// Runs one PROsetcl command per flag needing change, against adapter 1. Each command's
        /// result is only written to the debug log, so the method returns true whenever the tool is
        /// present.
        /// </summary>
        private bool DisableHostWakeWithProSet(IResultLogger logger)
        {
            // Checked again because this runs on its own thread, after a 2000 ms delay.
            if (!IsProsetDriverInstalled())
            {
                return false;
            }

            using (CMD cmd = new CMD())
            {
                string output;
                string error;
                // Magic packet
                var setting = false;
                // The flags were set earlier by CheckProsetSettings; this method only reads them.
                if (wakeOnMagicPacketEnabled)
                {
                    // The setting names in the arguments match the text that CheckProsetSettings
                    // searched for in the script output.
                    setting = cmd.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", "PROsetcl.exe", "Adapter_setwakeonsetting 1 \"Wake on Magic Packet\" Disabled", 0, out output, out error);
                    _debugLog.InfoFormat("wakeOnMagicPacketEnabled command result {0}", setting);
                }

                // Magic packet power off
                if (wakeOnMagicPacketPowerOffEnabled)
                {
                    setting = cmd.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL", "PROsetcl.exe", "Adapter_setwakeonsetting 1 \"Wake on Magic Packet from power off state\" Disabled", 0, out output, out error);
                    _debugLog.InfoFormat("wakeOnMagicPacketPowerOffEnabled command result {0}", setting);
                }

                // ARB Offload
                if (!arbOffloadEnabled)
                {
                    // Offload commands run when the flag is false, which is the opposite of the
                    // wake settings.
                    setting = cmd.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", "PROsetcl.exe", "Adapter_SetPowerUsageOption 1 \"Protocol ARP Offload\" Enabled", 0, out output, out error);
                    _debugLog.InfoFormat("!arbOffloadEnabled command result {0}", setting);
                }

                // Pattern match
                if (wakeOnPatternMatchEnabled)
                {
                    setting = cmd.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", "PROsetcl.exe", "Adapter_setwakeonsetting 1 \"Wake on Pattern Match\" Disabled", 0, out output, out error);
                    _debugLog.InfoFormat("wakeOnPatternMatchEnabled command result {0}", setting);
                }

                // NS Offload
                if (!nsOffloadEnabled)
                {
                    setting = cmd.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", "PROsetcl.exe", "Adapter_SetPowerUsageOption 1 \"Protocol NS Offload\" Enabled", 0, out output, out error);
                    _debugLog.InfoFormat("!nsOffloadEnabled command result {0}", setting);
                }
            }
            // Returning true does not mean that any command succeeded.
            return true;
        }

        /// <summary>
        /// Fills HostNetwork from configuration only when it is NONE, so a value set beforehand is
        /// kept.
        /// </summary>
        private void SetNetworkInterface()
        {
            // ConfigSystemBlock and its NetworkSkuData must be set when this branch runs.
            if (HostNetwork == NetworkInterface.NONE)
            {
                HostNetwork = ConfigSystemBlock.NetworkSkuData.DefaultNetworkInterface;
            }
        }

        /// <summary>
        /// Registry changes take effect only after the adapter is restarted, so each changed
        /// adapter is disabled and then re-enabled through netsh. Disable and enable
        /// runs are counted apart. A run counts when neither output nor error
        /// mentions "permission".
        /// </summary>
        private bool DisableWakeWithPowerCfg(IResultLogger logger, string ipConfigCaption)
        {
            // disableRunCount and enableRunCount are counted separately, so both a disable and an
            // enable must have counted for the run to pass.
            int disableRunCount = 0;
            int enableRunCount = 0;
            // Counts each pairing of an adapter with a powercfg line and is not read afterwards.
            int adapters = 0;
            string registryPath =
                @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002BE10318}";

            // pattern to search device name.
            string networkDescription = @"Description . . . . . . . . . . . :";
            ParseString parse = new ParseString();
            string output;
            string error;
            string regValue = string.Empty;
            IResultLogger _resultLogger = new RecordsLogger();
            string workingDirectory = AppDomain.CurrentDomain.BaseDirectory + @"extensions\misc\";

            // Getting all the device that can wake the device.
            _debugLog.Info("Trying to get all the devices that can wake the sut");
            bool devicesFound;
            using (CMD cmd = new CMD())
            {
                // Finds adapters the same way CheckNonProsetSettings does, so that the same
                // registry keys are written that were read there.
                devicesFound = cmd.RunCommandLine(workingDirectory, PowerCfgGetDevicesCommand, null, out output,
                    out error);
            }
            _debugLog.Info($"succeedd : {devicesFound}");
            if (devicesFound)
            {
                if (File.Exists(Path.Combine(workingDirectory, PowerCfgGetDevicesOutput)))
                {
                    string[] devices =
                        File.ReadAllLines(Path.Combine(workingDirectory, PowerCfgGetDevicesOutput));

                    using (CMD cmd = new CMD())
                    {
                        // Getting all hostwake device details.
                        devicesFound = cmd.RunCommandLine(workingDirectory, IpConfigCommand, null, out output, out error);
                    }

                    if (devicesFound && File.Exists(Path.Combine(workingDirectory, IpConfigOutput)))
                    {
                        string[] file_content =
                            File.ReadAllLines(
                                Path.Combine(workingDirectory, IpConfigOutput));
                        // Same caption search and "Connection" fallback as the check step.
                        string[] deviceIndexs = Array.FindAll(file_content, prm => prm.Contains(ipConfigCaption));
                        // Trying with "Connection" if there are more artifacts created in ipconfig_output.txt. To support Ethernet language variation, we need to check for connection in the last place.
                        if (HostNetwork == NetworkInterface.LAN && deviceIndexs.Length == 0)
                        {
                            deviceIndexs = Array.FindAll(file_content, prm => prm.Contains(@"Connection"));
                        }

                        if (deviceIndexs.Length != 0)
                        {
                            foreach (string deviceindex in deviceIndexs)
                            {
                                // The 40-line block starts at the first line equal to this header,
                                // as in the check step.
                                string[] ipconfigDetailsForDevice =
                                    file_content.Skip(Array.IndexOf(file_content, deviceindex))
                                        .Take(40)
                                        .ToArray();
                                string device_name = Array.Find(ipconfigDetailsForDevice,
                                    prm => prm.Contains("Description"));

                                // Separating Driver name from whole ipconfig output.
                                foreach (string device in devices.Where(device =>
                                    device_name.Contains(device) && device != string.Empty))
                                {
                                    // The body runs once per matching powercfg line, so an adapter
                                    // matched by two lines is written and restarted twice.
                                    adapters++;
                                    // This is the value the check step treats as unchecked for
                                    // PnPCapabilities, here written as an integer rather than a
                                    // string.
                                    int new_value = Convert.ToInt32(@"272");
                                    string disable = @"0";
                                    string enable = @"1";

                                    // Separating Driver name.
                                    string networkDescriptionStr =
                                        parse.parseInfoOutput(device_name, networkDescription).Trim();
                                    string networkCardDriverName = networkDescriptionStr;
                                    if (networkDescriptionStr.Contains("#"))
                                    {
                                        int lastIndex = networkDescriptionStr.LastIndexOf("#");
                                        networkCardDriverName = networkDescriptionStr.Substring(0, lastIndex).Trim();
                                    }


                                    // Unlike the check step, there is no "virtual" filter and no
                                    // de-duplication of keys here.
                                    string registryName = string.Empty;
                                    // Getting Ethernet Registry Key.
                                    string[] registryPaths = RegistryUtils.FindRegistryKeyByRecognizedValueMultiple(
                                        registryPath, "DriverDesc", networkCardDriverName);
                                    if (registryPaths.Length != 0)
                                    {
                                        registryName = registryPaths.LastOrDefault();
                                    }

                                    // With no matching key, nothing is written and the adapter is
                                    // not restarted, so it adds nothing to the run counts.
                                    if (!string.IsNullOrEmpty(registryName))
                                    {
                                        IRegistry reg =
                                            new RegistryHandler();

                                        // Set Magic Packet values.
                                        if (wakeOnMagicPacketEnabled)
                                        {
                                            // Only settings flagged as needing change are written.
                                            // Values already correct are left alone.
                                            reg.SetValueAtRegistry(registryName, "*WakeOnMagicPacket",
                                                disable, out regValue);
                                        }

                                        // ARP offload.
                                        if (!arbOffloadEnabled)
                                        {
                                            reg.SetValueAtRegistry(registryName, @"*PMARPOffload", enable,
                                                out regValue);
                                        }

                                        // NS Offload.
                                        if (!nsOffloadEnabled)
                                        {
                                            reg.SetValueAtRegistry(registryName, @"*PMNSOffload", enable,
                                                out regValue);
                                        }

                                        if (wakeOnPatternMatchEnabled)
                                        {
                                            reg.SetValueAtRegistry(registryName, "*WakeOnPattern", disable,
                                                out regValue);
                                        }

                                        if (wakeOnMagicPacketPowerOffEnabled)
                                        {
                                            // Writing this value unchecks the device's permission
                                            // to wake the computer, as the check step reads it.
                                            reg.SetValueAtRegistry(registryName, "PnPCapabilities", new_value,
                                                out regValue);
                                        }

                                        // The adapter is matched by its full Description,
                                        // including any "#" suffix, since netsh needs the
                                        // interface's connection name.
                                        var netInterface =
                                            System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Where(x =>
                                                x.Description == networkDescriptionStr).FirstOrDefault();
                                        // Names containing a double quote are skipped, because the
                                        // name is wrapped in double quotes inside the command.
                                        if(netInterface != null && !netInterface.Name.Contains("\""))
                                        {
                                            // A batch file expands "%" as a variable marker, so
                                            // each is doubled: "LAN 50%" is written as "LAN 50%%".
                                            string interfaceName = netInterface.Name.Replace("%", "%%");

                                            // disabling Ethernet \ Ethernet instance0.
                                            string disableCommand = DisableEnableDeviceCommand + "\"" + interfaceName + "\" disable";
                                            // The batch file is recreated on each adapter and
                                            // overwrites the previous one.
                                            StreamWriter disableCommandFile = new StreamWriter(File.Create(workingDirectory + DisableDeviceCommandPath));
                                            disableCommandFile.WriteLine(disableCommand);
                                            disableCommandFile.Close();
                                            using (CMD cmd = new CMD())
                                            {
                                                // The run's return value is ignored; only the text
                                                // checked below decides whether it counts.
                                                cmd.RunCommandLine(workingDirectory, DisableDeviceCommandPath, null,
                                                    out output, out error);
                                            }
                                            // A run counts when neither stream mentions
                                            // "permission", even if it failed for another reason.
                                            if (!output.Contains(@"permission") && !error.Contains(@"permission"))
                                            {
                                                disableRunCount++;
                                            }

                                            // Enabling Ethernet \ Ethernet instance0.
                                            string enableCommand =  DisableEnableDeviceCommand + "\"" + interfaceName + "\" enable";
                                            StreamWriter enableCommandFile = new StreamWriter(File.Create(workingDirectory + EnableDeviceCommandPath));
                                            enableCommandFile.WriteLine(enableCommand);
                                            enableCommandFile.Close();
                                            using (CMD cmd = new CMD())
                                            {
                                                cmd.RunCommandLine(workingDirectory, EnableDeviceCommandPath, null,
                                                    out output, out error);
                                            }

                                            if (!output.Contains("permission") && !error.Contains("permission"))
                                            {
                                                enableRunCount++;
                                            }
                                        }
                                    }
                                }
                            }
                            // Checked only when at least one adapter header was found. If none was
                            // found, overallResult is not changed here.
                            if (disableRunCount == 0 || enableRunCount == 0)
                            {
                                logger.LogActionAndResult(@"Disable Host Wake on magic packet only",
                                    $"Unable to disable any {HostNetwork} device to enable wake on {HostNetwork}");
                                overallResult = false;
                            }
                        }
                        // The batch files are deleted here whenever the ipconfig output was read.
                        File.Delete(Path.Combine(workingDirectory, DisableDeviceCommandPath));
                        File.Delete(Path.Combine(workingDirectory, EnableDeviceCommandPath));
                        File.Delete(Path.Combine(workingDirectory, IpConfigOutput));
                    }
                    File.Delete(Path.Combine(workingDirectory, PowerCfgGetDevicesOutput));
                }
            }
            else
            {
                logger.LogActionAndResult(@"Disable Host Wake on magic packet only",
                    $"Unable to disable any {HostNetwork} device to enable wake on {HostNetwork}");
                overallResult = false;
            }

            // Wait from the base class, given 5000 here, runs on every path before overallResult
            // is returned to the wrapper.
            Wait(5000);
            return overallResult;
        }
        #endregion
    }
}
