using System;
using System.Threading;
using System.Threading.Tasks;

namespace SensorViewer.CLI.CliManagement
{
    public class InputWaiter
    {
        /// <summary>
        /// Returns on enter or after the timeout, whichever comes first.
        /// </summary>
        public void ReadLine(TimeSpan timeout)
        {
            Console.WriteLine("Press enter to exit or wait {0} to finish.", timeout);
            var task = Task.Factory.StartNew(() =>
            {
                // Input at its end (a run started by another program, with no console) is no
                // Enter: such a run lasts its timeout, as a hidden console on Windows does.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            });
            // On timeout the background ReadLine task stays blocked on the console and is left
            // running.
            task.Wait(timeout);
        }

        public void ReadLine()
        {
            Console.WriteLine("Press enter to exit");
            Console.ReadLine();
        }
    }
}
