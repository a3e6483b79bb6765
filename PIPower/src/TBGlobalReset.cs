/*
 * Logs a global reset and then hands the I/O write to a separate thread. Exec returns true at
 * once, and that thread waits two seconds before writing Value to port PORT_CF9.
 */
using System;
using System.Threading;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;

namespace PIPower
{
    [TestBlock(Name = "GlobalReset", Description = "Perform a global reset.")]
    class TBGlobalReset : StoppableTB, ITestBlock
    {
        const uint PORT_CF9 = 0xCF9;
        uint Value = 0x06;

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                logger.LogActionAndResult(string.Format("Perform a Global Reset by writing {0:X}h to I/O register {1:X}", Value, PORT_CF9), "Done");
                // The write runs on its own thread so Exec can return and its log entry be
                // recorded before the write is made. Exceptions from the write are never seen by
                // this catch; WriteToIO only traces them.
                new Thread(new ThreadStart(WriteToIO)).Start();
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Failed to Perform Global Reset: {0}", ex.Message));
            }
        }

        private void WriteToIO()
        {
            Thread.Sleep(2000);
            try
            {
                IOConfigSpace.Write(PORT_CF9, Value);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Failed to Perform Global Reset: {0}", ex.Message));
            }
        }
    }
}
