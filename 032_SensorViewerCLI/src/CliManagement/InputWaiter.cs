using System;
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
                Console.ReadLine();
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
