using System;
using System.Diagnostics;
using System.Threading;

using Intel.PeTS.TDK;

using lanmeNia;

namespace PIPower
{
    /// <summary>
    /// Performs a warm reset by writing to an IO port.
    /// </summary>
    [TestBlock(Name = "WarmReset", Description = "Perform a warm reset.")]
    public class TBWarmReset : StoppableTB, ITestBlock
    {
        #region Fields

        /// <summary> The I/O port.</summary>
        private const uint PORT_CF9 = 0x0CF9;

        /// <summary>The value to write to the I/O register to make a warm reset.</summary>
        private const uint VALUE_TO_WRITE = 0x06;

        #endregion

        /// <summary>Writes 0x06 to 0xCF9</summary>
        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            try
            {
                // Logged as done before the write happens, because the reset cuts the connection
                // before a result could be reported.
                logger.LogActionAndResult(
                    $"Perform a Warm Reset by writing {VALUE_TO_WRITE:X}h to I/O register {PORT_CF9:X}",
                    "Done");

                // Make the warm reset in a new thread since it will take us away from the SC Client
                Thread thread = new Thread(this.WriteToIO);
                // Exec returns true straight away; the reset runs on the background thread about 2
                // seconds later.
                thread.Start();
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to Perform Warm Reset: {ex.Message}");
            }

            return true;
        }

        /// <summary>
        /// Write to Io.
        /// </summary>
        private void WriteToIO()
        {
            // Sleep for two seconds before trying to perform a warm reset.
            Thread.Sleep(2000);
            // Errors thrown here occur on the worker thread and never reach the catch block in
            // Exec.
            try
            {
                IOConfigSpace.Write(PORT_CF9, VALUE_TO_WRITE);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Failed to Perform Warm Reset: {ex.Message}");
            }
        }
    }
}
