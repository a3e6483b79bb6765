/*
 * Parses command-line flags into shared static state (the action, package path and SUT name), then
 * checks that all three were supplied, printing usage and returning false on any problem. When the
 * run ends in Run mode, RunEnded brings the console to the front, shuts down the Windows Forms
 * application and posts an Enter keypress to the console. LoadArgs must run first, because
 * RunEnded acts only on the Action it sets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;


namespace ComplianceTool
{
    public static class AutomatedGui
    {
        public static string PackagePath { get; set; }
        public static string SutName { get; set; }
        public static GuiAction Action { get; set; }
        private const int WM_KEYDOWN = 0x0100;

        public static void RunEnded()
        {
            if (Action == GuiAction.Run)
            {
                //press enter to close console, pass the active window back if window is hidden, then close GUI
                IntPtr handle = NativeMethods.GetConsoleWindow();
                NativeMethods.SetForegroundWindow(handle);
                Application.DoEvents();
                Application.Exit();
                NativeMethods.PostMessage(handle, WM_KEYDOWN, Keys.Return, 0);
            }

        }

        public static bool LoadArgs(string[] args)
        {
            // Reset first, so that a call with no -run or -open leaves None, which validation
            // rejects.
            Action = GuiAction.None;
            // An empty array returns false without printing usage.
            if (args != null && args.Length == 0)
            {
                return false;
            }
            List<string> list = new List<string>(args);
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Lowercasing makes flags case-insensitive, so "-RUN" matches "-run".
                    string str = list[i].ToLower();
                    if (str != null)
                    {
                        switch (str)
                        {
                            case "-run":
                                Action = GuiAction.Run;
                                // Each matched case uses continue to skip the throw below, so only
                                // unmatched tokens reach it.
                                continue;

                            case "-open":
                                Action = GuiAction.Open;
                                continue;

                            case "-package":
                                // A value flag that is the last token is ignored, which leaves its
                                // property unset for validation to report.
                                if ((i + 1) >= list.Count)
                                {
                                    continue;
                                }
                                PackagePath = list[i + 1];
                                // Consumes the value so it is not parsed as a flag; with -run
                                // -package a.pkg -sut X, i goes 0, 1→2, 3→4.
                                i++;
                                continue;

                            case "-sut":
                                if ((i + 1) >= list.Count)
                                {
                                    continue;
                                }
                                SutName = list[i + 1];
                                i++;
                                continue;

                            case "-help":
                            case "-?":
                                PrintUsageAndExit();
                                return false;
                        }
                    }
                    // Reached by any unrecognised token, including a stray value with no flag
                    // before it.
                    throw new ArgumentException("Invalid argument: " + list[i]);
                }
                StringBuilder failureMsg;
                // Validation runs only after every token is read, so flag order doesn't matter,
                // and a repeated flag keeps its last value.
                if (!AutomatedGui.ValidateNoMissingArgs(out failureMsg))
                {
                    throw new ArgumentException(failureMsg.ToString());
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                PrintUsageAndExit();
                return false;
            }
        }

        private static void PrintUsageAndExit()
        {
            Console.WriteLine(
                "\r\n" +
                "Usage:\r\n" +
                "Run and close: -run -package \"package file path\" -sut \"sut name\"\r\n" +
                "Open package in GUI: -open -package \"package file path\" -sut \"sut name\"");
            Application.Exit();
        }

        /// <summary>
        /// Checks every requirement rather than stopping at the first, so the message lists all the
        /// missing items at once.
        /// </summary>
        private static bool ValidateNoMissingArgs(out StringBuilder failureMsg)
        {
            bool validArgs = true;
            failureMsg = new StringBuilder("\r\n");
            if (Action == GuiAction.None)
            {
                failureMsg.Append("Missing -run or -open argument.\r\n");
                validArgs = false;
            }
            if (string.IsNullOrEmpty(PackagePath))
            {
                failureMsg.Append("Missing -package and/or the following package name argument.\r\n");
                validArgs = false;
            }
            if (string.IsNullOrEmpty(SutName))
            {
                failureMsg.Append("Missing -sut and/or the following sut name argument.\r\n");
                validArgs = false;
            }
            return validArgs;
        }

        /// <summary>
        /// LoadArgs sets None, Run or Open; RunEnded acts only on Run.
        /// </summary>
        public enum GuiAction
        {
            None,
            Run,
            Open,
            Fill_4_Me,
        }
    }
}
