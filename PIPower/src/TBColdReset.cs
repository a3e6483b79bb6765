using Intel.PeTS.TDK;
using System.Threading;
using Utils;
using Utils.ResultsLog;
using lanmeNia;
using System;
using MePower;
using ConfigMe.DataStructure.Entiteis;

namespace PIPower
{
    /// <summary>
    /// Starts a cold reset through the CF9 reset-control port and returns before the reset lands.
    /// </summary>
    [TestBlock(Name = "ColdReset", Description = "Perform a cold reset.")]
    public class TBColdReset : StoppableTB, ITestBlock
    {
        private const uint PORT_CF9 = 0xCF9;  //Set to CF9
        private const uint VALUE_TO_WRITE = 0xE; //Value for "G3" State

        public bool Exec(ref IResultLogger logger)
        {

            try
            {
                logger.LogActionAndResult(string.Format("Perform a Cold Reset by writing {0:X}h to I/O register {1:X}", VALUE_TO_WRITE, PORT_CF9), "Done");

                // Runs on a separate thread so Exec can return and the pass is recorded before the
                // machine resets.
                new Thread(WriteToIO).Start();
                
            }
            catch (Exception ex)
            {               
                // Only thread start-up failures reach here; the I/O write on the worker thread
                // catches its own exception.
                throw new Exception(string.Format("Failed to Perform Cold Reset: {0}", ex.Message));                
            }

            return true;
        }
        private void WriteToIO()
        {
            // The two-second delay gives the harness time to finish the step and flush the log
            // before the write.
            Thread.Sleep(2000); //Run this on a thread so we can exit the testblock
            try
            {
                IOConfigSpace.Write(PORT_CF9, VALUE_TO_WRITE);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Failed to Perform Cold Reset: {0}", ex.Message));
            }
        }
    }
}
