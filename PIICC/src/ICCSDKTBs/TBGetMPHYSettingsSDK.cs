/*
 * Reads a window of the MPHY settings table through the ICC SDK into a newly sized buffer. It logs
 * the byte count, the table size and the buffer contents. The table size reported by the SDK is
 * copied back to MPHYTableSize, and any exception inside the try is logged and turned into a false
 * result.
 */
using System;
using Intel.PeTS.TDK;
using UtilsICC.ICCSDK;
using Utils.ResultsLog;

namespace PIICC.ICCSDKTBs
{
    [TestBlock(Name = "GetMPHYSettingsSDK", Description = "Get MPHY Settings using ICC SDK")]
    public class TBGetMPHYSettingsSDK : ITestBlock
    {
        public UInt32 Length { get; set; }
        public UInt32 Offset { get; set; }
        /// <summary>
        /// Replaced on every Exec with a new array of Length bytes, so a value set from outside is
        /// not kept.
        /// </summary>
        public Byte[] Buffer { get; set; }
        public UInt32 BytesRead { get; set; }
        public UInt32 MPHYTableSize { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Sized before the try block, so an exception from this allocation propagates instead
            // of being logged.
            Buffer = new byte[(int)this.Length];

            try
            {
                GetMPHYSettings mPHYSettings = new GetMPHYSettings()
                {
                    Length = Length, Offset = Offset, Buffer = Buffer, BytesRead = BytesRead,
                };

                mPHYSettings.RunICCSDKCommand();
                logger.LogAction( "Get MPHY Settings");

                if (mPHYSettings.Status == ICC_Status.SUCCESS)
                {
                    logger.LogResult("Passed {0}", mPHYSettings.ErrorString);
                    logger.LogActionAndResult("Data read length: ", string.Format("{0}", mPHYSettings.BytesRead));
                    logger.LogActionAndResult("MPHY Table length: ", string.Format("{0}", mPHYSettings.MPHYTableSize));
                    // The null-coalescing keeps a null result from PrintBuffer from reaching
                    // LogActionAndResult.
                    logger.LogActionAndResult("MPHY Taple Data", mPHYSettings.PrintBuffer((int)Length, (int)Length)?? "");
                    MPHYTableSize = mPHYSettings.MPHYTableSize;
                    return true;
                }
                logger.LogResult("Failed {0}", mPHYSettings.ErrorString);
                return false;
            }
            catch (Exception e)
            {
                var errormsg = e.Message;
                // If the exception came after the action was logged, the message closes that
                // action; otherwise a new Error action is written with it.
                if (logger.WaitingAction)
                {
                    logger.LogResult(errormsg);
                }
                else
                {
                    logger.LogActionAndResult("Error", errormsg);
                }
                return false;
            }
        }
    }
}
