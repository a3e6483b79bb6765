/*
 * Command-line entry point that parses flags, checks that helper libraries sit beside the
 * executable, and runs one mode: a prerequisite check, a factor check, or a WMI export. The exit
 * code carries the outcome: -1 for usage, dependency or export errors, the check's own result code
 * for /precheck and /factors, and 0 for help or a finished export. The export runs both checks,
 * then queries the engine through AuthenticateDllWrapper for policy action sets and per-user
 * enrolled factors, and writes four classes through AuthenticateWMI. Engine and registry reads
 * swallow their errors, so missing data leaves rows out rather than stopping the export.
 */
using Common;
using FactorCheckLibary;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Output;
using Intel.Security;
using Microsoft.Win32;
using NDesk.Options;
using PreCheckLibrary;
using PreCheckLibrary.Output;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;

namespace AuthenticateCheck
{
    class Program
    {
        /// <summary>
        /// Registry key whose ImagePath value gives the engine library path loaded by
        /// UpdateAuthenticateActions and UpdateAuthenticateUsers.
        /// </summary>
        private const string AUTHENTICATE_ROOT_KEY_NAME = @"SOFTWARE\Intel\Intel Authenticate\Engine";
        /// <summary>
        /// Opened only to test whether it exists; success is reported as a policy being applied.
        /// </summary>
        private const string AUTHENTICATE_DATAMIRRORING_ROOT_KEY_NAME = @"SOFTWARE\Intel\Intel Authenticate\Engine\DataMirror";

        static void showHelp()
        {
            Console.WriteLine();
            Console.WriteLine("Description: You can use this tool to check if the platform supports Intel(R) Authenticate.");
            Console.WriteLine();
            Console.WriteLine("Syntax: Authenticate_Check.exe { /PreCheck | /Factors | /? } /Verbose");
            Console.WriteLine();
            Console.WriteLine("Flags:");
            Console.WriteLine();
            Console.WriteLine("\t/PreCheck: Checks if the platform meets the installation prerequisites for Intel Authenticate");
            Console.WriteLine();
            Console.WriteLine("\t/Factors: Checks the status of each authentication factor supported by Intel Authenticate");
            Console.WriteLine();
            Console.WriteLine("\t/Verbose: Adds more detailed information to the output (only when used with the “/Factors” flag)");
            Console.WriteLine();
            Console.WriteLine("\t/SCCM: Generates WMI discovery data in \"\\root\\cimv2\\sms\" for collection by Microsoft SCCM (only works on platforms that are managed by SCCM)");
            Console.WriteLine();
            Console.WriteLine("\t/WMI: Generates WMI discovery data in \"\\root\\cimv2\" for collection by third party tools");
            Console.WriteLine();
            Console.WriteLine("\t/?: Shows this help");
            Console.WriteLine();
        }

        /// <summary>
        /// Passed to the SafeCode checks; the message is used as a format string with caption as
        /// argument {0}, so the caption shows only where the message contains that placeholder.
        /// </summary>
        public static Action<string, string> onError = (message, caption) =>
        {
            Console.WriteLine(message, caption);
        };

        /// <summary>
        /// Order matters: parse errors return -1 before help is considered, help wins over every
        /// other flag, dependencies are checked before any mode runs, and /wmi or /sccm returns
        /// early, so /precheck and /factors are ignored when either is given.
        /// </summary>
        static int Main(string[] args)
        {
            SafeCode.TestSafeCode(new List<string>(), onError, false, false);

            #region cmd line parse
            bool doPreCheck = false;
            bool doWmi = false;
            bool doSCCM = false; // SCCM stores dicovery data (WMI) in a different area, this will create that type of data
            bool doFactorCheck = false;
            bool isSilent = false;
            // Running with no arguments at all shows help and returns 0.
            bool show_help = (args == null || args.Length == 0);
            string configFile = "";
            bool outputDetail = false;
            string detailOutputXmlFile = "";
            bool outputVerbose = false;

            // Each callback only records its flag in a local, so the combination checks below can
            // run after parsing is complete.
            OptionSet options = new OptionSet() {
                { "p|precheck",   "Required. Perform prerequisites check. Not allowed with /factors flag.",
                   v => doPreCheck = true },
                { "s|silent", "Perform operation without user interaction.",
                    v => isSilent = true },
                { "w|wmi",   "Create WMI information",
                   v => doWmi = true },
                 { "sccm",   "Create WMI information for Microsoft* System Center Configuration Manager ",
                   v => doSCCM = true },
                {"f|factors", "Required. Run Factor check tool. Not allowed with /precheck flag.",
                    v=> doFactorCheck = true },
                { "c|config=", "Provide config xml file",
                  v => configFile = v },
                { "v|verbose", "Verbose messages to output",
                  v => outputVerbose = true },
                { "o|output=",   "Generate Detailed Output XML",
                   v => { detailOutputXmlFile = v; outputDetail = true; } },
                { "?|help",  "help information",
                   v => show_help = true },
            };
            
            //Converts strings to lowercase before parsing because otherwise it will be case sensitive
            try
            {
                // Only the flags are lowercased, so values of -c and -o such as file paths keep their case.
                args = Array.ConvertAll(args, d => options.Contains(d.TrimStart('-', '/').ToLower()) ? d.ToLower() : d);
                // Example for the lowercasing above: '/Factors' trims to 'factors', which the set
                // contains, so it is passed on as '/factors', while a path such as 'C:\Cfg.xml' is
                // left as it is. A missing value for c or o throws OptionException.
                options.Parse(args);
            }
            catch (OptionException e)
            {
                Console.Write("Usage: ");
                Console.WriteLine(e.Message);
                Console.WriteLine(string.Format("Try `{0}.exe --help' for more information.", typeof(Program).Assembly.GetName().Name));
                return -1;
            }


            //Options combination checks
            if (show_help)
            {
                showHelp();
                return 0;
            }

            // Runs before the flag-combination checks, so a missing library fails even an invalid
            // combination with -1; the message below names different libraries for /factors than
            // for the other modes.
            if (!CheckDependencies(doFactorCheck || doWmi || doSCCM))
            {
                // can't check, dependency missing or not digitally signed
                Console.WriteLine();

                if (doFactorCheck)
                {
                    Console.WriteLine("One or more required dependencies are missing or not signed : PlatformDetection.dll");
                }
                else
                {
                    Console.WriteLine("One or more required dependencies are missing or not signed " +
                            " : PlatformDetection.dll, " +
                            "HeciWrapper32.dll, " +
                            "Intel-SA-00086-console-DLL-SNK.dll");
                }
                Console.WriteLine();

                return -1;
            }


            // The two flags differ only in the target namespace, so giving both is rejected.
            if (doWmi && doSCCM)
            {
                Console.WriteLine();
                Console.WriteLine("Incompatible flags: /wmi and /sccm flag are not allowed together");
                Console.WriteLine();
                Console.WriteLine(string.Format("Try `{0}.exe /?' for more information.", typeof(Program).Assembly.GetName().Name));
                return -1;
            }

            if (doWmi || doSCCM)
            {
                // Any exception escaping the export becomes exit code -1.
                string nameSpace = doWmi ? @"\root\cimv2" : @"\root\cimv2\sms";
                try
                {
                    return wmiOutput(configFile, nameSpace);
                }
                catch
                {
                    return -1;
                }
            }
            #endregion

            else
            {
                // Reached only when neither /wmi nor /sccm was given.
                if (doFactorCheck && doPreCheck)
                {
                    Console.WriteLine();
                    Console.WriteLine("Incompatible flags: /PreCheck and /Factors flag are not allowed together");
                    Console.WriteLine();
                    Console.WriteLine(string.Format("Try `{0}.exe /?' for more information.", typeof(Program).Assembly.GetName().Name));
                    return -1;
                }
                else if (!doFactorCheck && !doPreCheck)
                {
                    Console.WriteLine();
                    Console.WriteLine("Missing Required Flags. /PreCheck or /Factors are required flags");
                    Console.WriteLine();
                    Console.WriteLine(string.Format("Try `{0}.exe /?' for more information.", typeof(Program).Assembly.GetName().Name));
                    return -1;
                }

                #region Factor Check Only
                else if (doFactorCheck)
                {
                    // Runs with the /silent setting; if the manager has no factor list, no
                    // per-factor lines print, but the header and footer still do.
                    FactorCheck factorCheck_ = new FactorCheck(version);
                    factorCheck_.RunFactorCheck(configFile, isSilent);

                    FactorOutputManager factorOutputManager = new FactorOutputManager();
                    factorOutputManager.printHeader(version);
                    // /verbose switches per-factor output from Low to High detail.
                    factorOutputManager.Verbosity = outputVerbose ? FactorOutputMessage.Verbosity.High : FactorOutputMessage.Verbosity.Low;

                    foreach (Factor factor in factorCheck_.factorCheckManager.factors?.list ?? new List<Factor>())
                    {
                        factorOutputManager.OutputFactorMessages(factor);
                    }
                    factorOutputManager.printFooter(factorCheck_.errorMessage);

                    // The factor check's ExitCode becomes the process exit code.
                    return (int)factorCheck_.ExitCode;
                }
                #endregion Factor Test Only

                #region PreCheck only
                else if (doPreCheck)
                {
                    // The config path from /config is shared with the factor check and the WMI
                    // export.
                    PreCheck precheck = new PreCheck(configFile, version);
                    precheck.RunPreCheck();
                    PreCheckOutputManager outputManager = new PreCheckOutputManager();

                    outputManager.printHeader("PreCheck", version);
                    outputManager.OutputMessages(precheck.Status, precheck.Messages);
                    outputManager.printFooter(precheck.Status, precheck.ErrorMessage);

                    // ResultCode from the prerequisite check becomes the process exit code.
                    return (int)precheck.ResultCode;
                }
                #endregion
            }

            //This will almost never happen, wont cover.
            showHelp();
            return -1;
        }

        /// <summary>
        /// Builds Key_Name/Value/More_Info rows for the system class from MSI product checks and
        /// registry reads. statusSupported is passed by ref so that an installed engine-only
        /// product can lower it: Good becomes NotReady, while NotReady and NotSupported stay as
        /// they are. Example: with status Good and that product present, the Supported row later
        /// reads 'Not Ready'.
        /// </summary>
        private static List<string[]> UpdateSystemInfo(ref PreCheck.CheckStatus statusSupported)
        {
            List<string[]> ret = new List<string[]>();

            // Authenticate installed
            if (MsiUtilities.IsProductInstalled("{A402B57E-13CB-4558-A69A-628DCDF7F5A7}"))
            {
                ret.Add(new string[] { "Intel Authenticate Installed", "Yes", "N/A" });

                // Get version
                try
                {
                    string path = @"SOFTWARE\Intel\Intel Authenticate\Client";
                    // If the Client key is missing, key is null and the resulting exception is
                    // swallowed, so the version row is simply left out; a missing ProductVersion
                    // value concatenates to an empty string.
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                    {
                        ret.Add(new string[] { "Intel Authenticate Version", key.GetValue("ProductVersion") + "", "N/A" });
                    }
                }
                catch { }
                // Get policy // ** New way for getting Policy Applied **
                UIntPtr regHandle = UIntPtr.Zero;
                // Only the return code is used: zero means the DataMirror key could be opened.
                uint rc = Common.OperatingSystemUtils.RegOpenKeyEx(Common.OperatingSystemUtils.RegHive.HKEY_LOCAL_MACHINE, AUTHENTICATE_DATAMIRRORING_ROOT_KEY_NAME, 0, 257, out regHandle);
                ret.Add(new string[] { "Policy Applied", (rc == 0) ? "Yes" : "No", "N/A" });
            }
            else
            {
                ret.Add(new string[] { "Intel Authenticate Installed", "No", "N/A" });
            }

            // Check if Intel Authenticate engine-only components are installed:
            if (MsiUtilities.IsProductInstalled("{89F11F6D-F4A4-4379-A4CD-8BDE2D0D6B8A}"))
            {
                ret.Add(new string[] { "Intel Authenticate Engine-only Installed", "Yes",
                    "An incompatible Intel Authenticate Engine component is already installed " +
                    "(it must be uninstalled before you can install Intel Authenticate)" });

                statusSupported = statusSupported == PreCheck.CheckStatus.Good ? PreCheck.CheckStatus.NotReady : statusSupported;
            }
            else
            {
                ret.Add(new string[] { "Intel Authenticate Engine-only Installed", "No", "N/A" });
            }


            return ret;
        }

        /// <summary>
        /// The lookup ignores case because both the table keys and the input are lowercased; names
        /// not in the table pass through unchanged. Example: 'SECUREFP' becomes 'securefp' and maps
        /// to 'Protected Fingerprint', while 'Iris' comes back as 'Iris'. The table is rebuilt on
        /// every call.
        /// </summary>
        private static string GetFactorDisplayName(string factorName)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>
            {
                //this are lowercase because we do ".ToLower()" to the value we are trying to get.
                { "SoftFP".ToLower(), "Fingerprint" },
                { "SecureFP".ToLower(), "Protected Fingerprint" },
                { "AMTLocation".ToLower(), "Intel AMT Location" },
                { "SoftFace".ToLower(), "Face Recognition" },
                { "Face".ToLower(), "Face Recognition" },
                { "SecureBT".ToLower(), "Protected Bluetooth Proximity" },
                { "SoftBT".ToLower(), "Bluetooth Proximity" },
                { "PtdFactor".ToLower(), "Protected PIN" },
                { "PtdFactor_Decl".ToLower(), "Protected PIN"  },
                { "PhysicalSmartcard".ToLower(), "Physical Smartcard" }
            };


            if (dict.ContainsKey(factorName.ToLower()))
            {
                return dict[factorName.ToLower()];
            }

            //Returns the factor name if the factorname could not be translated
            return factorName;
        }

        /// <summary>
        /// Loads the engine from ImagePath, reads policy factors for the fixed SID, collects
        /// distinct action names, then fetches each action's factor sets. Each set becomes an entry
        /// keyed action_SetN whose value is the display names of its factors joined by commas.
        /// Example: action Logon with sets [SecureFP] and [PtdFactor, SoftBT] gives Logon_Set0 =
        /// 'Protected Fingerprint' and Logon_Set1 = 'Protected PIN,Bluetooth Proximity'. Any
        /// exception ends the walk and returns the entries gathered so far.
        /// </summary>
        private static Dictionary<string, string> UpdateAuthenticateActions()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    using (RegistryKey key = hklm.OpenSubKey(AUTHENTICATE_ROOT_KEY_NAME, false))
                    {
                        string dll = key.GetValue("ImagePath") + "";
                        using (AuthenticateDllWrapper mfaLib = new AuthenticateDllWrapper(dll))
                        {
                            List<AuthenticateDllWrapper.FactorsData> policyFactors = new List<AuthenticateDllWrapper.FactorsData>();

                            // The return code is not checked; a failed call leaves policyFactors
                            // empty, so no actions are produced.
                            mfaLib.GetPolicyFactorsData(null, policyFactors);
                            AuthenticateDllWrapper.GetActionList(policyFactors, out var action);

                            foreach (var a in action)
                            {
                                // A non-SOk result leaves res empty, so that action adds no
                                // entries.
                                mfaLib.GetPolicyActionFactorsData2(a, out var res);

                                for (int i = 0; i < res.Count; i++)
                                {
                                    var str = string.Format("{0}_Set{1}", a, i);
                                    // The key is added with an empty value and filled once the
                                    // names are joined; Add would throw on a repeated key, but
                                    // GetActionList has already removed duplicate action names, so
                                    // each action_SetN appears once.
                                    ret.Add(str, string.Empty);

                                    AuthenticateDllWrapper.GetSetList(res[i], out var set);
                                    string setFactorNames = "";
                                    foreach (var s in set)
                                    {
                                        if (setFactorNames != "")
                                        {
                                            setFactorNames += ",";
                                        }
                                        setFactorNames += GetFactorDisplayName(s);
                                    }
                                    ret[str] = setFactorNames;
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return ret;
        }

        /// <summary>
        /// Lists the users known to the engine; for each one it reads the policy factors and joins
        /// the display names of the enrolled ones with commas. Entries are keyed by the user
        /// string, which wmiOutput later translates with GetUsernameFromSID. A user with no
        /// enrolled factors maps to an empty string, and indexer assignment lets a repeated user
        /// overwrite its entry instead of throwing. Any exception returns whatever users were
        /// completed.
        /// </summary>
        private static Dictionary<string, string> UpdateAuthenticateUsers()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    using (RegistryKey key = hklm.OpenSubKey(AUTHENTICATE_ROOT_KEY_NAME, false))
                    {
                        string dll = key.GetValue("ImagePath") + "";
                        using (AuthenticateDllWrapper mfaLib = new AuthenticateDllWrapper(dll))
                        {
                            List<string> users = new List<string>();
                            mfaLib.GetUsers(users);

                            foreach (string user in users)
                            {
                                string enrolledFactors = string.Empty;

                                List<AuthenticateDllWrapper.FactorsData> factors = new List<AuthenticateDllWrapper.FactorsData>();
                                mfaLib.GetPolicyFactorsData(user, factors);

                                foreach (var f in factors)
                                {
                                    if (f.isEnrolled)
                                    {
                                        if (enrolledFactors != "")
                                        {
                                            enrolledFactors += ",";
                                        }
                                        // The definition name, not the declaration name, is what
                                        // gets translated for display.
                                        enrolledFactors += GetFactorDisplayName(f.factorDefinitionName);
                                    }
                                }

                                ret[user] = enrolledFactors;
                            }
                        }
                    }
                }
            }
            catch { }

            return ret;
        }

        /// <summary>
        /// Rebuilds four WMI classes in order: System (prerequisite messages, install info and
        /// overall support), Factors, Actions and Users. Each Init drops the previous class and its
        /// instances, so a run replaces earlier data. An exception here goes up to Main, which
        /// returns -1; classes written before the failure remain.
        /// </summary>
        public static int wmiOutput(string configFile, string nameSpace)
        {
            // PRE CHECK WMI ENTRY (Intel_Authenticate_System)
            PreCheck precheck = new PreCheck(configFile, version);
            precheck.RunPreCheck();

            // WMI Top Line Instance
            AuthenticateWMI authenticateWMI_System = new AuthenticateWMI(nameSpace, "Intel_Authenticate_System", new string[] { "Key_Name", "Value", "More_Info" });
            authenticateWMI_System.Init();

            // Only summary messages become rows; for each, the first detail message with the same
            // check type fills More_Info, or 'N/A' is written when there is none.
            foreach (var msg in precheck.Messages.FindAll(item => !item.IsDetail))
            {
                // Find an info message and assign it if it exists    
                var detail = precheck.Messages.Where(m => m.CheckType == msg.CheckType && m.IsDetail).FirstOrDefault();

                authenticateWMI_System.UpdateWMI(new string[] { PreCheck.GetCheckTypeName(msg.CheckType),
                                                                 msg.Message,
                                                                 detail != null ? detail.Message : "N/A"});
            }
            // status is a local copy, so UpdateSystemInfo's ref parameter can lower it without
            // touching precheck.Status.
            var status = precheck.Status;

            foreach (var res in UpdateSystemInfo(ref status))
            {
                authenticateWMI_System.UpdateWMI(res);
            }

            // A status outside these three cases writes no Supported row.
            switch (status)
            {
                case PreCheck.CheckStatus.Good:
                    authenticateWMI_System.UpdateWMI(new string[] { "Intel Authenticate Supported", "Supported", "N/A" });
                    break;
                case PreCheck.CheckStatus.NotReady:
                    authenticateWMI_System.UpdateWMI(new string[] { "Intel Authenticate Supported", "Not Ready", OutputMessages.STR_STATUS_NOT_READY });
                    break;
                case PreCheck.CheckStatus.NotSupported:
                    authenticateWMI_System.UpdateWMI(new string[] { "Intel Authenticate Supported", "Not Supported", OutputMessages.STR_STATUS_NOT_SUPPORTED });
                    break;
            }

            #region Factor Namespace
            FactorCheck authenticateCheck = new FactorCheck(version);
            // Runs silently with the same config file as the prerequisite check.
            authenticateCheck.RunFactorCheck(configFile, true);

            AuthenticateWMI authenticateWMI_Factors = new AuthenticateWMI(nameSpace,
                                                                          "Intel_Authenticate_Factors",
                                                                          new string[] { "Factor", "Status", "Reason", "Info" });
            authenticateWMI_Factors.Init();

            foreach (Factor factor in authenticateCheck.factorCheckManager.factors.list)
            {
                authenticateWMI_Factors.UpdateWMI(new string[] { factor.FactorTypeName, factor.FactorStatusString, factor.ReasonString, factor.InfoString });
            }
            #endregion

            #region Authenticate Action Namespace
            AuthenticateWMI authenticateWMI_Action = new AuthenticateWMI(nameSpace,
                                                              "Intel_Authenticate_Actions",
                                                              new string[] { "Action", "Policy" });
            authenticateWMI_Action.Init();

            // Keys of the form action_SetN become the Action key property.
            foreach (var kv in UpdateAuthenticateActions())
            {
                authenticateWMI_Action.UpdateWMI(new string[] { kv.Key, kv.Value });
            }
            #endregion

            #region Authenticate Users Namespace
            AuthenticateWMI authenticateWMI_Users = new AuthenticateWMI(nameSpace,
                                                              "Intel_Authenticate_Users",
                                                              new string[] { "User", "Enrolled_Factors", "Last_Login_With_Authenticate" });
            authenticateWMI_Users.Init();

            foreach (var kv in UpdateAuthenticateUsers())
            {
                // The user key is shown as an account name where it can be translated; the
                // last-login column is always written as 'N/A'.
                authenticateWMI_Users.UpdateWMI(new string[] { GetUsernameFromSID(kv.Key), kv.Value, "N/A" });
            }
            #endregion

            return 0;
        }

        /// <summary>
        /// Translation gives the DOMAIN\name form; an invalid SID string or one that cannot be
        /// mapped throws, and the input comes back unchanged.
        /// </summary>
        private static string GetUsernameFromSID(string sid)
        {
            try
            {
                return new SecurityIdentifier(sid).Translate(typeof(NTAccount)).Value;
            }
            catch { }

            return sid;
        }

        /// <summary>
        /// Read from the executable's file version resource on every access; it is passed to both
        /// checks and printed in their headers.
        /// </summary>
        public static string version
        {
            get
            {
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            }
        }

        /// <summary>
        /// Resolves the executable's folder from its code base URI, with escaped characters decoded
        /// through LocalPath, and requires PlatformDetection.dll and HeciWrapper32.dll in that
        /// folder. Any exception, including one from the SafeCode checks, returns false.
        /// </summary>
        private static bool CheckDependencies(bool doFactorCheck)
        {
            try
            {
                string currentDir = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath);

                // check that PlatformDetection.dll exists and is digitally signed
                if (!CheckDependencyExists(currentDir, "PlatformDetection.dll"))
                {
                    return false;
                }

                if (!CheckDependencyExists(currentDir, "HeciWrapper32.dll"))
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false only when the file is missing; otherwise it runs the SafeCode test (the
        /// .NET variant when isDotNet is true) and returns true unless that call throws.
        /// </summary>
        private static bool CheckDependencyExists(string appDirectory, string dependency, bool isDotNet = false)
        {
            //this is a ONLY a sanity check
            string dependencyFullPath = System.IO.Path.Combine(appDirectory, dependency);
            if (!File.Exists(dependencyFullPath))
            {
                return false;
            }

            //no double-quotes to avoid false detections
            if (isDotNet)
            {
                SafeCode.TestDotNetHelperProcess(dependencyFullPath, onError, false, false);
            }
            else
            {
                SafeCode.TestAnyProcess(dependencyFullPath, onError, false, false);
            }
            return true;
        }
    }
}
