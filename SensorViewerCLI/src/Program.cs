using System;
using System.Globalization;
using SensorViewer.CLI.CliManagement;

namespace SensorViewer.CLI
{
    /// <summary>
    /// The command line's own start. SensorViewer.App's Main runs the same Parser and CliManager when
    /// it is given arguments, but it also holds the WPF window, so it cannot start where WPF is
    /// missing.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.DateTimeFormat.ShortDatePattern = "dd-MMM-yy";
            culture.DateTimeFormat.LongDatePattern = "dd-MMM-yy";
            culture.DateTimeFormat.LongTimePattern = "HH:mm:ss.ffffff";
            CultureInfo.DefaultThreadCurrentCulture = culture;

            try
            {
                var parsedArgs = new Parser().Parse(args);
                using (var cliManager = new CliManager())
                {
                    cliManager.Run(parsedArgs);
                }

                return 0;
            }
            catch (ParserException)
            {
                return 1;
            }
            catch (AggregateException ex)
            {
                Console.WriteLine("Errors occured:");
                foreach (var innerEx in ex.InnerExceptions)
                {
                    Console.WriteLine(innerEx.Message);
                }

                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
