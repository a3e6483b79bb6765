/*
 * Parses command-line switches that set what the power button does on AC and on DC power, and
 * passes each change to the XP or the later-Windows PowerButton class. Main reads the arguments
 * from left to right. It keeps the chosen OS and a running success flag in static fields. -OS only
 * stores the OS name, while -AC and -DC call ChangePowerAction straight away, and that method
 * reads the stored name, so -OS must come first. The process returns 0 if every step succeeded and
 * 1 otherwise.
 */
using System;
using PowerButtonSettings_XP;
using System.Security.Permissions;
using System.Security;
using System.Security.AccessControl;
using Microsoft.Win32;
using PowerButtonSettings_Win7;

namespace PowerButtonSettings
{
    static class Program
    {
        /// <summary>
        /// Printed when no arguments are given, or after a step has failed.
        /// </summary>
        private static readonly string Usage = Environment.NewLine +
                                               "Usage:  -OS <os_type> " + Environment.NewLine +
                                               "          Supported Types: " + Environment.NewLine +
                                               "                           XP " + Environment.NewLine +
                                               "                           AboveXP " + Environment.NewLine +
                                               "        -AC <power_action>  Changing AC power action " + Environment.NewLine +
                                               "        -DC <power_action>  Changing DC power action " + Environment.NewLine +
                                               "         Supported power action: S0 - Do Nothing" + Environment.NewLine +
                                               "                                 S3 - Sleep" + Environment.NewLine +
                                               "                                 S4 - Hybernate" + Environment.NewLine +
                                               "                                 S5 - Shutdown" + Environment.NewLine +
                                               "Example:  PowerButtonSettings -OS Win7 -AC S5 -DC S3";

        /// <summary>
        /// Power-action codes as listed in the usage text.
        /// </summary>
        public const string S0 = "S0";
        public const string S3 = "S3";
        public const string S4 = "S4";
        public const string S5 = "S5";

        /// <summary>
        /// Set by each -AC or -DC step and by any unrecognised argument; once it is false, the loop
        /// stops on its next pass.
        /// </summary>
        private static bool _success = true;
        private static string _os = String.Empty;
        
        /// <summary>
        /// Example: with -OS XP -AC S5, i=0 reads -OS and moves i to 1 to store XP, the loop then
        /// moves i to 2, -AC takes S5, and the method returns 0.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                WriteUsage();
                return 1;
            }

            for (int i = 0; i < args.Length; i++)
            {
                // A failure is only checked at the top of the next pass, so usage is printed
                // before the break only if another argument follows.
                if (!_success)
                {
                    WriteUsage();
                    break;
                }

                if (args[i] == "-OS")
                {
                    // A switch with nothing after it is skipped and leaves _success unchanged.
                    if (i + 1 < args.Length)
                    {
                        // The pre-increment uses up the value, so the loop's i++ lands on the next
                        // switch.
                        _os = args[++i];
                    }
                }
                else if (args[i] == "-AC")
                {
                    if (i + 1 < args.Length)
                    {
                        _success = ChangePowerAction(args[++i], true);
                    }
                }
                else if (args[i] == "-DC")
                {
                    if (i + 1 < args.Length)
                    {
                        _success = ChangePowerAction(args[++i], false);
                    }
                }
                else
                {
                    _success = false;
                }
            }

            return _success ? 0 : 1;
        }

        private static void WriteUsage()
        {
            Output(Usage);
        }

        private static void Output(string message)
        {
            System.Console.WriteLine(message);
        }

        /// <summary>
        /// ac chooses the AC setting (true) or the DC setting (false); if _os is empty or any other
        /// name, nothing is changed and false is returned.
        /// </summary>
        private static bool ChangePowerAction(string param, bool ac)
        {
            string value = ac ? "AC" : "DC";

            if (_os == "XP")
            {
                PowerButtonSettings_XP.PowerButton.SetPowerAction(ac, param);
                Output("Successfuly changed " + value + " to " + param);
                return true;
            }

            if (_os == "AboveXP")
            {
                PowerButtonSettings_Win7.PowerButton.SetPowerAction(ac, param);
                Output("Successfuly changed " + value + " to " + param);
                return true;
            }

            return false;
        }

    }
}
