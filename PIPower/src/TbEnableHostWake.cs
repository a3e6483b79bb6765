/*
 * Reads a host's network wake and power-offload settings and, when any differ from the wanted
 * state, switches them on (or pattern wake off) before a test relies on waking the machine. Exec
 * first settles which interface to use. It then reads the current state either from a command-line
 * client's text output (wired adapter with the client installed) or from adapter registry values.
 * Each result goes into shared boolean fields that fold into needEnablement. When a change is
 * needed, a background thread writes only the flagged settings, either through the client or as
 * registry values followed by a disable and enable of the adapter. Both paths exchange data with
 * helper batch files through text files in the extensions\misc folder under the application base
 * directory, and delete those files after reading them.
 */
namespace PIPower
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Intel.PeTS.TDK;
    using ConfigCore.DataStructure.Blocks;
    using Utils;
    using Utils.RegistryHandler;
    using Utils.ResultsLog;
    using System.Threading;
    using log4net;
    using System.Linq;
    using System.Net.NetworkInformation;
    using NetworkInterface = ConfigCore.DataStructure.Info.NetworkInterface;
    /// <summary>
    /// This TB replaces setting wake on magic packet and wake on pattern match, individually,
    /// and enables ARB and NS offloads
    /// </summary>
    [TestBlock(Name = "EnableHostWake", Description = "Enable SUT WOL or WoWlan, and enable ARP and NS Offload")]
    public class TbEnableHostWake : StoppableTB , ITestBlock
    {
        #region Members
        /// <summary>
        /// _logger receives exceptions caught on the background writer threads and in the registry
        /// check; _debugLog receives step-by-step traces of command results.
        /// </summary>
        private static ILog _logger = LogManager.GetLogger(typeof(TbEnableHostWake));
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TbEnableHostWake));

        /// <summary>
        /// Caption substrings searched for in the ipconfig output to find the adapter's block: the
        /// Wi-Fi caption for WLAN, "Ethernet" for LAN.
        /// </summary>
        private const string WLanDriversConfigCaption = "Wireless LAN adapter Wi-Fi";
        private const string LanDriversConfigCaptionPowerCfg = "Ethernet";
        /// <summary>
        /// Prefix of the netsh command; the quoted adapter name and " disable" or " enable" are
        /// appended and written into the batch files named below.
        /// </summary>
        private const string DisableEnableDeviceCommand = "netsh interface set interface ";
        private const string DisableDeviceCommandPath = "disableDevice.bat";
        private const string EnableDeviceCommandPath = "enableDevice.bat";
        /// <summary>
        /// Helper batch files run from the misc folder; after each one runs, its result is read
        /// back from the matching output file listed below.
        /// </summary>
        private const string PowerCfgGetDevicesCommand = "PowerCfgEnableDevice.bat";
        private const string GetWakeOnSettingsCommand = "WOL_Output.bat";
        private const string GetPowerUsageOptionsCommand = "WOL_PowerUsageOption.bat";
        private const string IpConfigCommand = "ipconfigAll.bat";
        private const string PowerCfgGetDevicesOutput = "all_devices.txt";
        private const string IpConfigOutput = "ipconfig_output.txt";
        private const string WOLOutput = "WolOutput.txt";
        private const string WOLPowerUsageOptionOutput = "WOLPowerUsageOptionOutput.txt";
        /// <summary>
        /// Compared exactly, after trimming, with the state text parsed from the client output; any
        /// other text counts as not matching.
        /// </summary>
        private const string Enabled = "Enabled";
        private const string Disabled = "Disabled";
        /// <summary>
        /// Set by the check methods: true means at least one setting must be changed. The registry
        /// check also reads its current value to carry results across several adapters, so it must
        /// start false.
        /// </summary>
        private bool needEnablement = false;
        /// <summary>
        /// These four flags mean "already in the wanted state". They default to false, so a setting
        /// that is never read counts as needing a change.
        /// </summary>
        private bool wakeOnMagicPacketEnabled;
        private bool wakeOnMagicPacketPowerOffEnabled;
        /// <summary>
        /// Unlike the other flags, true here means pattern wake needs changing: disabling in the
        /// client path and the default registry mode, enabling in the WLAN mode with
        /// EnableWakeOnPatternMatch.
        /// </summary>
        private bool wakeOnPatternMatchEnabled;
        private bool arbOffloadEnabled;
        private bool nsOffloadEnabled;
        /// <summary>
        /// Starts true and is only ever cleared, by a failed command, an exception in the check, or
        /// no adapter being restarted; Exec returns whatever value it holds when Exec returns.
        /// </summary>
        private bool overallResult = true;
        #endregion

        #region Properties
        /// <summary>
        /// Supplies the default network interface, through NetworkSkuData, when HostNetwork is left
        /// as NONE.
        /// </summary>
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// LAN selects the client path when the client is installed and otherwise the registry path
        /// with the Ethernet caption; any other value uses the registry path with the Wi-Fi
        /// caption.
        /// </summary>
        public NetworkInterface HostNetwork { get; set; }

        /// <summary>
        /// This property is for platforms that are allowed to disable magic packet for Ac and DC
        /// but we must enable magic packet for wake
        /// We must enable wake on pattern match if we are disabling magic packet for Ac and DC
        /// </summary>
        public bool EnableWakeOnPatternMatch { get; set; }

        /// <summary>
        /// Read only when HostNetwork is WLAN: then PnPCapabilities is expected to hold noPhyMode
        /// ("0") instead of phyMode ("256").
        /// </summary>
        public bool DisableAllowMagicPacketWakeComputer { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Checks the host wake settings and enables them on a background thread when needed
        /// </summary>
        /// <param name="logger">ResultsLog</param>
        /// <returns>completion status</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // An exception thrown outside the guarded helpers, for example from
            // SetNetworkInterface when ConfigSystemBlock is null, ends in the catch below and
            // returns false.
            try
            {
                // Must run before the branch below, because the choice of path reads HostNetwork.
                SetNetworkInterface();
                if (HostNetwork == NetworkInterface.LAN)
                {
                    // The client's presence at its fixed path decides between the client path and
                    // the registry path for a wired adapter.
                    if (IsProsetDriverInstalled())
                    {
                        this.CheckProsetSettings(logger);
                        // Short pause between reading the settings and deciding whether to start
                        // the writer.
                        Wait(5);
                        if (true == this.needEnablement)
                        {
                            // The writer gets the logger as an object through
                            // ParameterizedThreadStart. Exec does not wait for the thread, so the
                            // "Success." logged next records only that the thread was started.
                            ParameterizedThreadStart enableProSetSettings = new ParameterizedThreadStart(this.EnableHostWakeWithProSetWrapper);
                            Thread EnableProsetSetingsThread = new Thread(enableProSetSettings);
                            EnableProsetSetingsThread.Start(logger);
                            logger.LogActionAndResult("Trying to enable wake on magic packet settings -LAN with PROsetcl", "Success.");
                        }
                    }
                    else
                    {
                        // Without the client, a wired adapter is read from the registry and
                        // matched through the "Ethernet" caption.
                        this.CheckNonProsetSettingsNetworkType(logger);
                        Wait(5);
                        if (true == this.needEnablement)
                        {
                            ParameterizedThreadStart enableDeviceSettings = new ParameterizedThreadStart(this.EnableWakeWithPowerCfgWrapper);
                            Thread EnableDeviceSettingsThread = new Thread(enableDeviceSettings);
                            EnableDeviceSettingsThread.Start(logger);
                            logger.LogActionAndResult("Trying to enable wake on magic packet settings on LAN ", "Success.");
                        }
                    }
                }
                else
                {
                    // Any interface other than LAN is read from the registry and matched through
                    // the Wi-Fi caption.
                    this.CheckNonProsetSettingsNetworkType(logger);
                    Wait(5);
                    if (true == this.needEnablement)
                    {
                        ParameterizedThreadStart enableDeviceSettings = new ParameterizedThreadStart(this.EnableWakeWithPowerCfgWrapper);
                        Thread EnableDeviceSettingsThread = new Thread(enableDeviceSettings);
                        EnableDeviceSettingsThread.Start(logger);
                        logger.LogActionAndResult("Trying to enable wake on magic packet settings on WLAN ", "Success.");
                    }
                }

                // Returns the result of the checks; a writer thread still running can clear
                // overallResult after this point.
                return overallResult;
            }
            catch
            {
                // Logs one failure line and returns false whatever overallResult holds.
                logger.LogActionAndResult("Trying to enable wake on magic packet settings", "Failed");
                return false;
            }
        }


        /// <summary>
        /// Signature matches ParameterizedThreadStart. The method waits before writing and then
        /// casts the object back to IResultLogger. Exceptions are logged instead of thrown, because
        /// an unhandled exception on a worker thread would end the process.
        /// </summary>
        private void EnableHostWakeWithProSetWrapper(Object logger)
        {
            Wait(2000);
            try
            {
                EnableHostWakeWithProSet((IResultLogger)logger);
            }
            catch(Exception e)
            {
                _logger.Error(e.ToString());
            }
        }

        /// <summary>
        /// Picks the same caption as CheckNonProsetSettingsNetworkType, so the writer finds the
        /// same adapter blocks the check found.
        /// </summary>
        private void EnableWakeWithPowerCfgWrapper(Object logger)
        {
            try
            {
                if (HostNetwork == NetworkInterface.LAN)
                {
                    EnableWakeWithPowerCfg((IResultLogger)logger, LanDriversConfigCaptionPowerCfg);
                }
                else
                {
                    EnableWakeWithPowerCfg((IResultLogger)logger, WLanDriversConfigCaption);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }
        }

        /// <summary>
        /// Exceptions from the registry check are logged and clear overallResult, so Exec still
        /// continues but returns false.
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
                _logger.Error(e.ToString());
                overallResult = false;
            }
        }

        /// <summary>
        /// Presence of the client executable at a fixed path; no version or other location is
        /// checked.
        /// </summary>
        private bool IsProsetDriverInstalled()
        {
            return File.Exists("C:\\Program Files\\Intel\\DMIX\\CL\\PROsetcl.exe");
        }

        /// <summary>
        /// Calling PROSET client to enable wake settings at the LAN adapter
        /// </summary>
        /// <param name="logger">the test logger</param>
        /// <returns>success or failure</returns>
        private bool EnableHostWakeWithProSet(IResultLogger logger)
        {
            
            // Checked again because this runs later on the background thread.
            if (!IsProsetDriverInstalled())
            {
                _debugLog.Info("IsProsetDriverInstalled() =flase ");
                return false;
            }
            string outputMsg, error;
            // Each client command runs only for a setting flagged as needing change, always
            // against adapter index 1. Pattern wake is set to Disabled while the others are set to
            // Enabled. Each command result only reaches the debug log, and the method returns true
            // whenever the client exists.
            using (CMD runCommand = new CMD())
            {
                bool result = false;
                if (wakeOnMagicPacketEnabled == false)
                {
                    result = runCommand.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", @"PROsetcl.exe", "Adapter_setwakeonsetting 1 " + @"""Wake on Magic Packet""" + " Enabled", 0, out outputMsg, out error);
                    _debugLog.InfoFormat("result of cmd !wakeOnMagicPacketEnabled= {0} ", result);
                }
                if (wakeOnMagicPacketPowerOffEnabled == false)
                {
                    result = runCommand.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL", @"PROsetcl.exe", "Adapter_setwakeonsetting 1 " + @"""Wake on Magic Packet from power off state""" + " Enabled", 0, out outputMsg, out error);
                    _debugLog.InfoFormat("result of cmd !wakeOnMagicPacketPowerOffEnabled= {0} ", result);
                }
                if (wakeOnPatternMatchEnabled == true)
                {
                    result = runCommand.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", @"PROsetcl.exe", "Adapter_setwakeonsetting 1 " + @"""Wake on Pattern Match""" + " Disabled", 0, out outputMsg, out error);
                    _debugLog.InfoFormat("result of cmd wakeOnPatternMatchEnabled= {0} ", result);
                }
                if (arbOffloadEnabled == false)
                {
                    result = runCommand.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", @"PROsetcl.exe", "Adapter_SetPowerUsageOption 1 " + @"""Protocol ARP Offload""" + " Enabled", 0, out outputMsg, out error);
                    _debugLog.InfoFormat("result of cmd !arbOffloadEnabled= {0} ", result);
                }
                if (nsOffloadEnabled == false)
                {
                    result = runCommand.RunCommandLine(@"C:\Program Files\Intel\DMIX\CL\", @"PROsetcl.exe", "Adapter_SetPowerUsageOption 1 " + @"""Protocol NS Offload""" + " Enabled", 0, out outputMsg, out error);
                    _debugLog.InfoFormat("result of cmd !nsOffloadEnabled= {0} ", result);
                }
            }
            return true;
        }

        /// <summary>
        /// Calling PROSET client to check the settings of the LAN adapter
        /// </summary>
        private void CheckProsetSettings(IResultLogger logger)
        {
            string outputMsg, error;
            // Folder that holds the helper batch files and the text files they write; it is built
            // from the application base directory.
            string misc = AppDomain.CurrentDomain.BaseDirectory + @"extensions\misc\";
            ParseString parseString = new ParseString();
            bool result, result2;
            //this code is using prosetc to get all the wake settings:
            using (CMD runCommand = new CMD())
            {
                // The output file is read only when the batch file reports success; otherwise the
                // flags keep their earlier values.
                result = runCommand.RunCommandLine(misc, GetWakeOnSettingsCommand, null, null, out outputMsg, out error);
            }
           
            if (result)
            {
                if (File.Exists(Path.Combine(misc, WOLOutput)))
                {
                    string[] lines = File.ReadAllLines(Path.Combine(misc, WOLOutput));
                    // The first line containing each caption is taken. The longer power-off
                    // caption also contains "Wake on Magic Packet", so wmp is whichever of those
                    // lines comes first.
                    string wmp = lines.FirstOrDefault(x => x.Contains("Wake on Magic Packet"));
                    string wmpos = lines.FirstOrDefault(x => x.Contains("Wake on Magic Packet from power off state"));
                    string wompoe = lines.FirstOrDefault(x => x.Contains("Wake on Pattern Match"));
                    // A missing line leaves the flag unchanged: false for the wake flags, which
                    // later forces needEnablement, and false for pattern wake, which needs no
                    // change.
                    if (!string.IsNullOrEmpty(wmp))
                    {
                        // The text after the caption has dashes and spaces trimmed from both ends,
                        // then is compared with "Enabled". Any other text, including an empty one,
                        // marks a change.
                        var currentWmpState = parseString.parseInfoOutput(wmp, "Wake on Magic Packet").Trim('-',' ');
                        if (currentWmpState == Enabled)
                        {
                            wakeOnMagicPacketEnabled = true;
                            logger.LogActionAndResult("Wake on Magic Packet", "Enabled, no change required");
                        }
                        else
                        {
                            wakeOnMagicPacketEnabled = false;
                            logger.LogActionAndResult("Wake on Magic Packet","Disabled, change is required");
                        }
                    }
                    if (!string.IsNullOrEmpty(wmpos))
                    {
                        var currentWmpoeState = parseString.parseInfoOutput(wmpos, "Wake on Magic Packet from power off state").Trim('-', ' '); 
                        if (currentWmpoeState == Enabled)
                        {
                            wakeOnMagicPacketPowerOffEnabled = true;
                            logger.LogActionAndResult("Wake on Magic Packet from power off state", "Enabled, no change required");
                        }
                        else
                        {
                            wakeOnMagicPacketPowerOffEnabled = false;
                            logger.LogActionAndResult("Wake on Magic Packet from power off state","Disabled, change is required");
                        }
                    }
                    if (!string.IsNullOrEmpty(wompoe))
                    {
                        var currentPmState= parseString.parseInfoOutput(wompoe, "Wake on Pattern Match").Trim('-', ' ');
                        // Reversed test: only an exact "Disabled" means no change, so unexpected
                        // text asks for pattern wake to be disabled.
                        if (currentPmState == Disabled)
                        {
                            wakeOnPatternMatchEnabled = false;
                            logger.LogActionAndResult("Wake on Pattern Match", "Disabled, no change required");
                        }
                        else
                        {
                            wakeOnPatternMatchEnabled = true;
                            logger.LogActionAndResult("Wake on Pattern Match", "Enabled, change is required");
                        }
                    }
                    // The output is deleted so that a later run whose batch file fails cannot read
                    // it again.
                    File.Delete(Path.Combine(misc, WOLOutput));
                }
            }

            //this code gets the properties of PMNSOffload and ARPOffload
            using (CMD runCommand2 = new CMD())
            {
                // A second batch file reports the power usage options, which hold the ARP and NS
                // offload states.
                result2 = runCommand2.RunCommandLine(misc, GetPowerUsageOptionsCommand, null, null, out outputMsg, out error);
            }
            if (result2)
            {
                if (File.Exists(Path.Combine(misc, WOLPowerUsageOptionOutput)))
                {
                    string[] lines = File.ReadAllLines(Path.Combine(misc, WOLPowerUsageOptionOutput));
                    string powerUsageOptionArp = lines.FirstOrDefault(x => x.Contains("Protocol ARP Offload"));
                    string powerUsageOptionNsOffload = lines.FirstOrDefault(x => x.Contains("Protocol NS Offload"));
                    // Same parsing as above; a missing line leaves the offload flag false, so the
                    // setting counts as needing a change.
                    if (!string.IsNullOrEmpty(powerUsageOptionArp))
                    {
                        var currentArpState = parseString.parseInfoOutput(powerUsageOptionArp, "Protocol ARP Offload").Trim('-', ' ');
                        if (currentArpState == Enabled)
                        {
                            arbOffloadEnabled = true;
                            logger.LogActionAndResult("Protocol ARP Offload", "Enabled, no change required");
                        }
                        else
                        {
                            arbOffloadEnabled = false;
                            logger.LogActionAndResult("Protocol ARP Offload", "Disabled, change is required");
                        }
                    }
                    if (!string.IsNullOrEmpty(powerUsageOptionNsOffload))
                    {
                        var currentNsState = parseString.parseInfoOutput(powerUsageOptionNsOffload, "Protocol NS Offload").Trim('-', ' ');
                        if (currentNsState == Enabled)
                        {
                            nsOffloadEnabled = true;
                            logger.LogActionAndResult("Protocol NS Offload", "Enabled, no change required");
                        }
                        else
                        {
                            nsOffloadEnabled = false;
                            logger.LogActionAndResult("Protocol NS Offload", "Disabled, change is required");
                        }
                    }

                    // Deleted for the same reason as the wake output above.
                    File.Delete(Path.Combine(misc, WOLPowerUsageOptionOutput));
                }
            }

            //this code checks if we need to run the remove and enable to wake the sut
            if (wakeOnMagicPacketEnabled && wakeOnMagicPacketPowerOffEnabled
                && !wakeOnPatternMatchEnabled && arbOffloadEnabled && nsOffloadEnabled)
            {
                // All five settings are in the wanted state: both magic-packet wakes on, pattern
                // wake off, both offloads on. Any other mix sets needEnablement.
                needEnablement = false;
                return;
            }
            needEnablement = true;
        }

        /// <summary>
        /// Reading the wake settings of the LAN/WLAN adapter from the registry
        /// </summary>
        private void CheckNonProsetSettings(IResultLogger logger, string ipConfigCaption)
        {
            // Registry key whose subkeys are searched for a DriverDesc value matching the adapter
            // description.
            string guid = "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}";
            // Label that precedes the adapter description in an ipconfig block; the text after it
            // is parsed out as the description.
            string adaptorDescriptionWin10 = "Description . . . . . . . . . . . :";
            ParseString parseString = new ParseString();
            string result, strOut;
            string firstKeyWin10 = string.Empty;
            // Registry keys already evaluated, so one adapter matched by several device lines is
            // counted only once.
            List<string> uniqueNetworkIds = new List<string>(); ;
            IResultLogger resultFramework = new RecordsLogger();
            string misc = AppDomain.CurrentDomain.BaseDirectory + @"extensions\misc\";
            _debugLog.Info("Trying to get all the devices that can wake the sut");
            bool commandResult;
            using (CMD runCommand4 = new CMD())
            {
                // The device list is read only when the batch file succeeds; otherwise the failure
                // branch at the end clears overallResult.
                commandResult = runCommand4.RunCommandLine(misc, PowerCfgGetDevicesCommand, null, null, out result, out strOut);
                _debugLog.Info(string.Format("PowerCfgGetDevicesCommand command succeedd? : {0}",commandResult));
            }
            if (commandResult)
            {
                if (File.Exists(Path.Combine(misc, PowerCfgGetDevicesOutput)))
                {
                    // Each non-empty line of the device list is treated as a device name, to be
                    // found as a substring of an adapter's description line.
                    string[] lines = File.ReadAllLines(Path.Combine(misc, PowerCfgGetDevicesOutput));
                    // 1)Get configuration based on DeviceID
                    using (CMD runCommand = new CMD())
                    {
                        commandResult = runCommand.RunCommandLine(misc, IpConfigCommand, null, null, out result, out strOut);
                    }
                    if (commandResult && File.Exists(Path.Combine(misc, IpConfigOutput)))
                    {
                        string[] lines2 = File.ReadAllLines(Path.Combine(misc, IpConfigOutput));
                        // Every line containing the caption starts an adapter block. For LAN with
                        // no "Ethernet" line, lines containing "Connection" are used instead.
                        string[] result2 = Array.FindAll(lines2, prm => prm.Contains(ipConfigCaption));
                        if (HostNetwork == ConfigCore.DataStructure.Info.NetworkInterface.LAN && result2.Length == 0)
                        {
                            result2 = Array.FindAll(lines2, prm => prm.Contains("Connection"));
                        }
                        if (result2.Length != 0)
                        {
                            foreach (string searchResult in result2)
                            {
                                // Array.IndexOf finds the first line with the same text, so two
                                // identical caption lines give the same block.
                                string[] networkAdapterInfo = lines2.Skip(Array.IndexOf(lines2, searchResult)).Take(40).ToArray();
                                string descriptionLine = Array.Find(networkAdapterInfo, prm => prm.Contains("Description"));
                                // Keeps device names that appear inside the description line;
                                // every match runs the body below once.
                                string[] foundDevices = lines.Where(device => descriptionLine.Contains(device) == true && device.Length > 0).ToArray();
                                foreach (string device_name in foundDevices)
                                {
                                    string phyMode = "256";
                                    string noPhyMode = "0";
                                    string enable = "1";
                                    string disable = "0";
                                    // Description text after the ipconfig label, trimmed; it is
                                    // used for the registry lookup and the virtual filter.
                                    string networkDescription = parseString.parseInfoOutput(descriptionLine, adaptorDescriptionWin10).Trim();
                                    string newNetworkDescription = networkDescription;
                                    // now I need to remove the last occurrence of # from the network description
                                    if (networkDescription.Contains("#"))
                                    {
                                        var indexOfLastPound = networkDescription.LastIndexOf("#");
                                        newNetworkDescription = networkDescription.Substring(0, indexOfLastPound).Trim();
                                    }
                                    // I am getting the index from the network table
                                    // this is how I am getting first key on Win10 and above
                                    firstKeyWin10 = string.Empty;
                                    // All subkeys whose DriverDesc equals the trimmed description;
                                    // when several match, the last one is used.
                                    string[] temp = RegistryUtils.FindRegistryKeyByRecognizedValueMultiple(guid, "DriverDesc", newNetworkDescription);
                                    if (temp.Length != 0)
                                    {
                                        firstKeyWin10 = temp.LastOrDefault();
                                    }
                                    // then second time I look for virtual or technology access
                                    if (!string.IsNullOrEmpty(firstKeyWin10) && !networkDescription.ToLower().Contains("virtual") && !networkDescription.ToLower().Contains("technology access") && !uniqueNetworkIds.Contains(firstKeyWin10))
                                    {

                                        IRegistry registryExec = new RegistryHandler();

                                        // while enumerating find the correct devices by their friendly name
                                        var currentWolState = registryExec.GetValueFromRegistry(firstKeyWin10, "*WakeOnMagicPacket", out strOut);
                                        var currentWowlanState = registryExec.GetValueFromRegistry(firstKeyWin10, "*WakeOnPattern", out strOut);
                                        var currentArpOffloadState = registryExec.GetValueFromRegistry(firstKeyWin10, "*PMARPOffload", out strOut);
                                        var currentNsOffloadState = registryExec.GetValueFromRegistry(firstKeyWin10, "*PMNSOffload", out strOut);
                                        var currentMagicPacketPowerOff = registryExec.GetValueFromRegistry(firstKeyWin10, "PnPCapabilities", out strOut);

                                        if (currentWolState != enable)
                                        {
                                            wakeOnMagicPacketEnabled = false;
                                            logger.LogActionAndResult("Wake on Magic Packet", "Disabled, change is required");
                                        }
                                        else
                                        {
                                            // Keeps an earlier adapter's result. Example: adapter
                                            // A has ARP off, so the flag is false and
                                            // needEnablement is true. Adapter B has ARP on, so the
                                            // flag becomes !true || false = false, and the change
                                            // stays flagged.
                                            wakeOnMagicPacketEnabled = !needEnablement || wakeOnMagicPacketEnabled;
                                            logger.LogActionAndResult("Wake on Magic Packet", "Enabled, no change required");
                                        }

                                        // In WLAN mode with EnableWakeOnPatternMatch, pattern wake
                                        // is wanted on, so "0" flags a change. In every other case
                                        // it is wanted off, so any value except "0" flags one.
                                        if (HostNetwork == ConfigCore.DataStructure.Info.NetworkInterface.WLAN
                                            && EnableWakeOnPatternMatch)
                                        {
                                            if (currentWowlanState == disable)
                                            {
                                                wakeOnPatternMatchEnabled = true;
                                                logger.LogActionAndResult("Wake on Pattern Match", "Disabled, change is required");
                                            }
                                            else
                                            {
                                                // needEnablement && flag keeps a change that an
                                                // earlier adapter flagged, and clears the flag when
                                                // nothing was flagged before.
                                                wakeOnPatternMatchEnabled = needEnablement && wakeOnPatternMatchEnabled;
                                                logger.LogActionAndResult("Wake on Pattern Match", "Enabled, no change required");
                                            }
                                        }
                                        else if (currentWowlanState == disable)
                                        {
                                            wakeOnPatternMatchEnabled = needEnablement && wakeOnPatternMatchEnabled;
                                            logger.LogActionAndResult("Wake on Pattern Match", "Disabled, no change required");
                                        }

                                        else
                                        {
                                            wakeOnPatternMatchEnabled = true;
                                            logger.LogActionAndResult("Wake on Pattern Match", "Enabled, change is required");
                                        }

                                        // PnPCapabilities must equal noPhyMode in WLAN mode with
                                        // DisableAllowMagicPacketWakeComputer, and phyMode
                                        // otherwise. Any other value clears the power-off flag.
                                        if (HostNetwork == ConfigCore.DataStructure.Info.NetworkInterface.WLAN
                                            && DisableAllowMagicPacketWakeComputer)
                                        {
                                            if (currentMagicPacketPowerOff != noPhyMode)
                                            {
                                                wakeOnMagicPacketPowerOffEnabled = false;
                                                logger.LogActionAndResult("Only allow a magic packet to wake the computer", "Checked, change is required");
                                            }
                                            else
                                            {
                                                wakeOnMagicPacketPowerOffEnabled = !needEnablement || wakeOnMagicPacketPowerOffEnabled;
                                                logger.LogActionAndResult("Only allow a magic packet to wake the computer", "Not Checked, no change required");
                                            }
                                        }
                                        else if (currentMagicPacketPowerOff != phyMode)
                                        {
                                            wakeOnMagicPacketPowerOffEnabled = false;
                                            logger.LogActionAndResult("Allow this device to wake the computer from magic packet", "Not Checked, change is required");
                                        }
                                        else
                                        {
                                            wakeOnMagicPacketPowerOffEnabled = !needEnablement || wakeOnMagicPacketPowerOffEnabled;
                                            logger.LogActionAndResult("Allow this device to wake the computer from magic packet", "Checked, no change required");
                                        }

                                        // The offload flags follow the same keep-earlier-change
                                        // rule as the magic-packet flag.
                                        if (currentArpOffloadState != enable)
                                        {
                                            arbOffloadEnabled = false;
                                            logger.LogActionAndResult("Protocol ARP Offload", "Disabled, change is required");
                                        }
                                        else
                                        {
                                            arbOffloadEnabled = !needEnablement || arbOffloadEnabled;
                                            logger.LogActionAndResult("Protocol ARP Offload", "Enabled, no change required");
                                        }

                                        if (currentNsOffloadState != enable)
                                        {
                                            nsOffloadEnabled = false;
                                            logger.LogActionAndResult("Protocol NS Offload", "Disabled, change is required");
                                        }
                                        else
                                        {
                                            nsOffloadEnabled = !needEnablement || nsOffloadEnabled;
                                            logger.LogActionAndResult("Protocol NS Offload", "Enabled, no change required");
                                        }

                                        // The flags keep any change found on an earlier adapter,
                                        // so needEnablement covers every adapter evaluated.
                                        if (wakeOnMagicPacketEnabled && wakeOnMagicPacketPowerOffEnabled
                                            && !wakeOnPatternMatchEnabled && arbOffloadEnabled && nsOffloadEnabled)
                                        {
                                            needEnablement = false;
                                        }
                                        else
                                        {
                                            needEnablement = true;
                                        }
                                    }
                                    // Also records an empty key or an adapter skipped by the
                                    // filter, so later device lines for the same key are skipped
                                    // too.
                                    uniqueNetworkIds.Add(firstKeyWin10);
                                }
                            }
                        }
                        // The output files are deleted only inside their success branches; a file
                        // left by a failed step stays on disk.
                        File.Delete(Path.Combine(misc, IpConfigOutput));
                    }
                    File.Delete(Path.Combine(misc, PowerCfgGetDevicesOutput));
                }
            }
            else
            {
                // Only a failed device-list command reaches here; a missing output file leaves
                // overallResult unchanged.
                logger.LogActionAndResult("Enable Host Wake on magic packet only", string.Format("Unable to enable any {0} device to enable wake on {0}", HostNetwork));
                overallResult = false;
            }
        }

        /// <summary>
        /// Replaces only NONE; an interface that was set explicitly is kept.
        /// </summary>
        private void SetNetworkInterface()
        {
            if (HostNetwork == NetworkInterface.NONE)
            {
                HostNetwork = ConfigSystemBlock.NetworkSkuData.DefaultNetworkInterface;
            }
        }

        /// <summary>
        /// Writing the wake settings of the LAN/WLAN adapter to the registry and restarting the adapter
        /// </summary>
        /// <param name="logger">the test logger</param>
        /// <returns>success or failure</returns>
        private bool EnableWakeWithPowerCfg(IResultLogger logger, string ipConfigCaption)
        {
            // Count of disable and enable runs whose output lacked "permission", summed over all
            // adapters; either count at zero marks the whole call as failed.
            int disableRunCount = 0;
            int enableRunCount = 0;
            int deviceNum = 0;
            // Same registry key, label and adapter-block matching as the registry check, so the
            // writer finds the same adapters and keys.
            string guid = "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}";

            string adaptorDescriptionWin10 = "Description . . . . . . . . . . . :";
            ParseString parseString = new ParseString();
            string result, strOut;
            string firstKeyWin10 = string.Empty;
            IResultLogger resultFramework = new RecordsLogger();
            string misc = AppDomain.CurrentDomain.BaseDirectory + @"extensions\misc\";
            _debugLog.Info("Trying to get all the devices that can wake the sut");
            bool commandResult;
            using (CMD runCommand4 = new CMD())
            {
                commandResult = runCommand4.RunCommandLine(misc, PowerCfgGetDevicesCommand, null, null, out result, out strOut);               
                _debugLog.Info(string.Format("PowerCfgGetDevicesCommand succeeded? : {0}", commandResult));
            }
            if (commandResult)
            {
                if (File.Exists(Path.Combine(misc, PowerCfgGetDevicesOutput)))
                {
                    string[] lines = File.ReadAllLines(Path.Combine(misc, PowerCfgGetDevicesOutput));
                    // 1)Get configuration based on DeviceID
                    using (CMD runCommand = new CMD())
                    {
                        commandResult = runCommand.RunCommandLine(misc, IpConfigCommand, null, null, out result, out strOut);
                    }
                    if (commandResult && File.Exists(Path.Combine(misc, IpConfigOutput)))
                    {
                        string[] lines2 = File.ReadAllLines(Path.Combine(misc, IpConfigOutput));
                        string[] result2 = Array.FindAll(lines2, prm => prm.Contains(ipConfigCaption));
                        if (HostNetwork == ConfigCore.DataStructure.Info.NetworkInterface.LAN && result2.Length == 0) 
                        {
                            result2 = Array.FindAll(lines2, prm => prm.Contains("Connection"));
                        }
                        if(result2.Length != 0)
                        {                            
                            foreach (string searchResult in result2)
                            {
                                // The adapter's block is taken as the 40 lines starting at its
                                // caption line, so a Description line further down than that is
                                // not found and descriptionLine stays null.
                                string[] networkAdapterInfo = lines2.Skip(Array.IndexOf(lines2, searchResult)).Take(40).ToArray();
                                string descriptionLine = Array.Find(networkAdapterInfo, prm => prm.Contains("Description"));
                                string[] foundDevices = lines.Where(device => descriptionLine.Contains(device) == true && device.Length > 0).ToArray();
                                foreach (string device_name in foundDevices)
                                {
                                    deviceNum++;
                                    // PnPCapabilities values are passed as integers, while the
                                    // other settings are written as the strings "1" and "0".
                                    int phyMode = Convert.ToInt32("256");
                                    int noPhyMode = Convert.ToInt32("0");
                                    string enable = "1";
                                    string disable = "0";

                                    string networkDescription = parseString.parseInfoOutput(descriptionLine, adaptorDescriptionWin10).Trim();
                                    string newNetworkDescription = networkDescription;
                                    // now I need to remove the last occurrence of # from the network description
                                    if (networkDescription.Contains("#"))
                                    {
                                        var indexOfLastPound = networkDescription.LastIndexOf("#");
                                        newNetworkDescription = networkDescription.Substring(0, indexOfLastPound).Trim();
                                    }
                                    // I am getting the index from the network table
                                    // this is how I am getting first key on Win10 and above
                                    firstKeyWin10 = string.Empty;
                                    // Same lookup as the check: the trimmed description is matched
                                    // to DriverDesc, and the last matching key is used.
                                    string[] temp = RegistryUtils.FindRegistryKeyByRecognizedValueMultiple(guid, "DriverDesc", newNetworkDescription);
                                    if (temp.Length != 0)
                                    {
                                        firstKeyWin10 = temp.LastOrDefault();
                                    }

                                    // Any matched key is written here, whether or not the check
                                    // evaluated it; there is no virtual, technology access or
                                    // uniqueness test.
                                    if (!string.IsNullOrEmpty(firstKeyWin10) )
                                    {
                                        IRegistry registryExec = new RegistryHandler();

                                        // Enable WOL only
                                        if (wakeOnMagicPacketEnabled == false)
                                        {
                                            registryExec.SetValueAtRegistry(
                                                firstKeyWin10,
                                                "*WakeOnMagicPacket",
                                                enable,
                                                out strOut);
                                        }
                                        // enable or disable wowlan
                                        if (HostNetwork == NetworkInterface.WLAN && EnableWakeOnPatternMatch)
                                        {
                                            if (wakeOnPatternMatchEnabled == true)
                                            {
                                                registryExec.SetValueAtRegistry(
                                                firstKeyWin10,
                                                "*WakeOnPattern",
                                                enable,
                                                out strOut);
                                            }
                                        }
                                        else if (wakeOnPatternMatchEnabled == true)
                                        {
                                            registryExec.SetValueAtRegistry(
                                                firstKeyWin10,
                                                "*WakeOnPattern",
                                                disable,
                                                out strOut);
                                        }

                                        if (arbOffloadEnabled == false)
                                        {
                                            registryExec.SetValueAtRegistry(
                                                firstKeyWin10,
                                                "*PMARPOffload",
                                                enable,
                                                out strOut);
                                        }
                                        if (nsOffloadEnabled == false)
                                        {
                                            registryExec.SetValueAtRegistry(
                                                firstKeyWin10,
                                                "*PMNSOffload",
                                                enable,
                                                out strOut);
                                        }

                                        // power off magic packet per adapter
                                        if (HostNetwork == NetworkInterface.WLAN && DisableAllowMagicPacketWakeComputer)
                                        {
                                            if (wakeOnMagicPacketPowerOffEnabled == false)
                                            {
                                                //checked means true, unchecked means false
                                                registryExec.SetValueAtRegistry(
                                                    firstKeyWin10,
                                                    "PnPCapabilities",
                                                    noPhyMode,
                                                    out strOut);
                                            }
                                        }
                                        else
                                        {
                                            if (wakeOnMagicPacketPowerOffEnabled == false)
                                            {
                                                 registryExec.SetValueAtRegistry(
                                                    firstKeyWin10,
                                                    "PnPCapabilities",
                                                    phyMode,
                                                    out strOut);
                                            }
                                        }

                                        // remove and enable the NICs in order to refresh the configuration
                                        var networkInterface = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                                           .Where(x => x.Description == networkDescription).FirstOrDefault();
                                        if (null != networkInterface)
                                        {
                                            // Quotes are removed so the name can be quoted safely,
                                            // and % is doubled so the batch file passes it through
                                            // instead of expanding a variable.
                                            var adapterName = networkInterface.Name.Replace("\"", string.Empty).Replace("%", "%%");
                                            // create disable batch file
                                            var disableCommand = DisableEnableDeviceCommand + "\"" + adapterName + "\"" + " disable";
                                            // The batch file is recreated for each adapter.
                                            // Disable runs before enable so that the adapter comes
                                            // back up.
                                            StreamWriter disableCommandFile = new StreamWriter(File.Create(Path.Combine(misc, DisableDeviceCommandPath)));
                                            disableCommandFile.WriteLine(disableCommand);
                                            disableCommandFile.Close();
                                            using (CMD runCommand2 = new CMD())
                                            {
                                                bool disableResult = runCommand2.RunCommandLine(misc, DisableDeviceCommandPath, null, null, out result, out strOut);
                                                _debugLog.InfoFormat("DisableDeviceCommandPath command succeeded ? {0}", disableResult );
                                            }
                                            // Success is judged by the absence of "permission" in
                                            // the command output or error text, not by the run
                                            // result.
                                            if (!(result.Contains("permission") || strOut.Contains("permission")))
                                            {
                                                disableRunCount = disableRunCount + 1;
                                            }
                                            // create enable batch file
                                            var enableCommand = DisableEnableDeviceCommand + "\"" + adapterName + "\"" + " enable";
                                            StreamWriter enableCommandFile = new StreamWriter(File.Create(Path.Combine(misc, EnableDeviceCommandPath)));
                                            enableCommandFile.WriteLine(enableCommand);
                                            enableCommandFile.Close();
                                            using (CMD runCommand3 = new CMD())
                                            {
                                               bool enableResult = runCommand3.RunCommandLine(misc, EnableDeviceCommandPath, null, null, out result, out strOut);
                                                _debugLog.InfoFormat("EnableDeviceCommandPath command suceeded? {0} ",enableResult);
                                            }
                                            if (!(result.Contains("permission") || strOut.Contains("permission")))
                                            {
                                                enableRunCount = enableRunCount + 1;
                                            }
                                        }
                                    }
                                }
                            }
                            // Checked once after all adapters: at least one counted disable and
                            // one counted enable are needed, otherwise the call is logged as
                            // failed.
                            if (disableRunCount == 0 || enableRunCount == 0)
                            {
                                logger.LogActionAndResult("Enable Host Wake on magic packet only", string.Format("Unable to enable any {0} device to enable wake on {0}", HostNetwork));
                                overallResult = false;
                            }
                        }
                        // Deletes the generated batch files and the ipconfig output together; a
                        // batch file that was never created simply does not exist.
                        File.Delete(Path.Combine(misc, DisableDeviceCommandPath));
                        File.Delete(Path.Combine(misc, EnableDeviceCommandPath));
                        File.Delete(Path.Combine(misc, IpConfigOutput));
                    }
                    File.Delete(Path.Combine(misc, PowerCfgGetDevicesOutput));
                }
            }
            else
            {
                // Reached only when the device-list command fails; as in the check, a missing
                // output file leaves overallResult unchanged.
                logger.LogActionAndResult("Enable Host Wake on magic packet only", string.Format("Unable to enable any {0} device to enable wake on {0}", HostNetwork));
                overallResult = false;
            }
            // Pause after writing before returning. The thread wrapper discards this return value,
            // so the outcome is carried only by overallResult and the logger.
            Wait(5000);
            return overallResult;
        }

        #endregion
    }
}
