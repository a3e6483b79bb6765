/*
 * Console entry point that prints a version banner and acts on the argument count and a
 * case-insensitive flag. No arguments or /CollectLogs collects logs; /Restart runs Restarter and
 * then collects; /ChangeLogLevel with a number sets a verbosity level of 1 to 5; /ClearLogs clears
 * logs; /? prints help. Restart and level change need elevation and the installed engine service,
 * and report which is missing. Main returns 0 on success and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Security.Principal;
using IA_Recovery.Properties;

namespace IA_Recovery
{
    static class Program
    {
        /// <summary>
        /// The only values /ChangeLogLevel accepts.
        /// </summary>
        private static List<uint> acceptedVerbosityLevelValues = new List<uint> { 1, 2, 3, 4, 5 };
        
        #region consts

        /// <summary>
        /// Compared exactly and case-sensitively with installed service names in IsEngineInstalled.
        /// </summary>
        private const string AUTHENTICATE_SERVICE_NAME = "IntelAuthenticateEngine";
        private const string LOGS_ARG = "/CollectLogs";
        private const string RESTART_ARG = "/Restart";
        private const string CHANGE_LOG_LEVEL_ARG = "/ChangeLogLevel";
        private const string CLEAR_LOGS_ARG = "/ClearLogs";
        private const string HELP_ARG = "/?";
        #endregion

        /// <summary>
        /// Returns the process exit code: 0 when the chosen action succeeded, 1 otherwise.
        /// </summary>
        static int Main(string[] args)
        {
            Console.WriteLine(string.Format(Resources.EntranceMessage, version));
            bool success = true;
            switch (args.Length)
            {
                case 0: //default- IA_Recovery (collect logs)
                    try
                    {
						// Collection is the default; any exception it throws only turns the exit
						// code into 1.
						new LogRetriever(Restarter.Log).RetrieveAllLogs();
                    }
                    catch (Exception)
                    {
                        success = false;
                    }

                    break;
                case 1:
                    if (args[0].Equals(LOGS_ARG, StringComparison.OrdinalIgnoreCase)) //collect logs
                    {
                        try
                        {
							new LogRetriever(Restarter.Log).RetrieveAllLogs();
                        }
                        catch (Exception)
                        {
                            success = false;
                        }
                    }
                    else if (args[0].Equals(RESTART_ARG, StringComparison.OrdinalIgnoreCase)) //restart, then collect the logs with the restart's own
                    {
                        success = ProvokeRestartFlag();
                    }
                    else if (args[0].Equals(CHANGE_LOG_LEVEL_ARG, StringComparison.OrdinalIgnoreCase))
                    {
                        // The flag without its value is an error.
                        Console.WriteLine(Resources.MissingParameterMessage);
                        success = false;
                    }
                    else if(args[0].Equals(CLEAR_LOGS_ARG, StringComparison.OrdinalIgnoreCase))
                    {
                        // ProvokeClearlogsFlag reports nothing back, so success stays true and the
                        // exit code is 0 whatever the outcome.
                        ProvokeClearlogsFlag();
                    }
                    else if (args[0].Equals(HELP_ARG, StringComparison.OrdinalIgnoreCase))
                    {
                        Console.WriteLine(Resources.HelpMessage);
                    }
                    else //illegal parameters
                    {
                        Console.WriteLine(Resources.InvalidSyntaxMessage);
                        Console.WriteLine(Resources.HelpMessage);
                        success = false;
                    }
                    break;

                case 2:
                    if (string.Equals(args[0], CHANGE_LOG_LEVEL_ARG, StringComparison.OrdinalIgnoreCase)) //Change the VerbosityLevel registry key and restart the service
                    {
                        try
                        {
                            // Parses in base 10: "3" passes, "9" fails the range check, and "-1"
                            // or "abc" throw in Convert; every case lands in the catch with the
                            // same message.
                            uint desiredVerbosityLevel = Convert.ToUInt32(args[1], 10);
                            if (!acceptedVerbosityLevelValues.Contains(desiredVerbosityLevel))
                            {
                                throw new ArgumentException($"Bad parameter");
                            }
                            success = ProvokeChangeLogLevelFlag(desiredVerbosityLevel);
                        }
                        catch
                        {
                            Console.WriteLine(Resources.InvalidValueForLogLevel);
                            success = false;
                        }
                    }
                    else
                    {
                        Console.WriteLine(Resources.InvalidSyntaxOneFlag);
                        Console.WriteLine(Resources.HelpMessage);
                        success = false;
                    }
                    break;

                default:
                    Console.WriteLine(Resources.InvalidSyntaxOneFlag);
                    Console.WriteLine(Resources.HelpMessage);
                    success = false;
                    break;

            }

            return success ? 0 : 1;
        }

        internal static bool IsElavated()
        {
            // The same check as the restart's: the process runs in the Administrators role.
            return Restarter.IsElevated;
        }

        /// <summary>
        /// Scans every installed service for the engine's exact name.
        /// </summary>
        private static bool IsEngineInstalled()
        {
            bool engine_installed = false;
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == AUTHENTICATE_SERVICE_NAME)
                {
                    engine_installed = true;
                    break; // the engine is installed
                }
            }
            return engine_installed;
        }
        
        private static bool ProvokeRestartFlag()
        {
            // Elevation is checked and reported before installation, so a user missing both sees
            // only the elevation message.
            if (!(IsElavated() && IsEngineInstalled()))
            {
                if (!IsElavated())
                {
                    Console.WriteLine(Resources.NoElavatedForRestart);
                    return false;
                }

                if (!IsEngineInstalled())
                {
                    Console.WriteLine(Resources.EngineNotInstalledMessage);
                    return false;
                }
            }
            else
            {
                try
                {
                    // Collection runs after the restart, so the gathered logs include whatever the
                    // restart produced.
                    new Restarter().Restart();
                    new LogRetriever(Restarter.Log).RetrieveAllLogs();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool ProvokeChangeLogLevelFlag(uint desiredVerbosityLevel)
        {
            bool success;
            if (!(IsElavated() && IsEngineInstalled()))
            {
                if (!IsElavated())
                {
                    Console.WriteLine(Resources.NoElavatedForChangeLogLevel);
                    return false;
                }

                if (!IsEngineInstalled())
                {
                    Console.WriteLine(Resources.EngineNotInstalledMessage);
                    return false;
                }
                return false;
            }
            try
            {
                Console.WriteLine(Resources.RestartInitMessage);

                // Any exception from the change maps to a false result and exit code 1.
                verbosityLevelChanger.instance().changeVerbosityLevel(desiredVerbosityLevel);
                Console.WriteLine(Resources.WarningToChangeBackVerbosityLevel);
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;

        }
        public static string version
        {
            get
            {
                // Read from the file version info of the running assembly, so it follows the built
                // file rather than a constant.
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;

            }
        }


        public static void ProvokeClearlogsFlag() {
            // Clearing touches system event channels and other profiles, so it runs only when
            // elevated; otherwise a message is printed.
            if (IsElavated())
            {
                try
                {
                    Console.WriteLine("Starting clearing logs...");
                    new LogRetriever(Restarter.Log).ClearLogs();
                }catch
                {
                    Console.WriteLine("general error while trying to clear logs");
                }
            }
            else {
                Console.WriteLine("Cannot clear logs because the tool is not in elevated mode");
            }
        }


    }
}
