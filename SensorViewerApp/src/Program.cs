/*
 * Process entry point that picks between GUI and command-line mode. It first makes a clone of the
 * invariant culture with custom date and time patterns the default culture for threads. With no
 * arguments, it hides the console window and runs the main WPF window over a MainViewModel. It
 * shows the console again afterwards. With arguments, it parses them and hands them to CliManager.
 * Every failure ends with exit code 1. Exceptions other than parser or aggregate errors are also
 * written to ExceptionLog.txt.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using PelteRex.CommonResources;
using SensorViewer.App.ViewModels;
using SensorViewer.CLI.CliManagement;
using SensorViewer.Common;

namespace SensorViewer.App
{
    internal static class Program
    {
        /// <summary>
        /// Win32 ShowWindow command values: 0 hides the window and 5 shows it.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// WPF needs a single-threaded apartment thread for its UI.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // Set a custom culture as the default for all threads.
                var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                // Both date patterns give a two-digit day, abbreviated month name and two-digit
                // year. The time pattern uses a 24-hour clock with six fractional-second digits.
                culture.DateTimeFormat.ShortDatePattern = "dd-MMM-yy";
                culture.DateTimeFormat.LongDatePattern = "dd-MMM-yy";
                culture.DateTimeFormat.LongTimePattern = "HH:mm:ss.ffffff";

                // Only CurrentCulture gets this default; CurrentUICulture, used for resource
                // lookup, is unchanged.
                CultureInfo.DefaultThreadCurrentCulture = culture;

                if (args.Length == 0)
                {
                    var handle = GetConsoleWindow();

                    try
                    {
                        //hide console
                        ShowWindow(handle, SW_HIDE);

                        // The view model is disposed only after Run returns, that is, once the
                        // application has shut down.
                        using (var viewModel = new MainViewModel())
                        {
                            // The parameterless constructor binds to this thread's dispatcher.
                            // Publishing it before the window exists lets work posted through
                            // either context run on the UI thread.
                            var globalSynchronizationContext = new DispatcherSynchronizationContext();
                            GlobalSynchronizationContext.InterfaceSynchronizationContext = globalSynchronizationContext;
                            SynchronizationContext.SetSynchronizationContext(globalSynchronizationContext);
                            var mainWin = new MainWindow(viewModel);
                            new Application().Run(mainWin);
                        }
                    }
                    finally
                    {
                        // Runs even if the GUI throws, so the console is restored before the outer
                        // handlers write to it.
                        ShowWindow(handle, SW_SHOW);
                    }

                    return;
                }

                // Parse failures surface as ParserException and reach the first handler, which
                // prints nothing itself.
                var parser = new Parser();
                var parsedArgs = parser.Parse(args);

                using (var cliManager = new CliManager())
                {
                    cliManager.Run(parsedArgs);
                }
            }
            catch (ParserException)
            {
                //check if it is connected to isolated console
                ConsoleHelper.WaitIfIsolatedConsole();

                //fatal error
                Environment.Exit(1);
            }
            catch (AggregateException ex)
            {
                //write information about each of the exceptions
                Console.WriteLine("Errors occured:");
                foreach (var innerEx in ex.InnerExceptions)
                {
                    Console.WriteLine(innerEx.Message);
                }

                //check if it is connected to isolated console
                ConsoleHelper.WaitIfIsolatedConsole();

                //fatal error
                Environment.Exit(1);
            }
            catch (Exception ex)
            {
                if (ex.StackTrace != null)
                {
                    // The log goes to the current working directory, and File.CreateText
                    // overwrites any earlier log there.
                    var debugLogFilePath = $@"{Directory.GetCurrentDirectory()}{@"\"}{@"ExceptionLog.txt"}";
                    var debugLogTxt = File.CreateText(debugLogFilePath);
                    debugLogTxt.WriteLine(ex.Message);
                    debugLogTxt.WriteLine(ex.StackTrace);
                    debugLogTxt.Close();
                }

                //write information about the exception
                Console.WriteLine(ex.Message);

                //check if it is connected to isolated console
                ConsoleHelper.WaitIfIsolatedConsole();

                //fatal error
                Environment.Exit(1);
            }
        }
    }
}
