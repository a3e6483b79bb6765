/*
 * Opens a session to the installed test applet, sends it the copy-compare command with no input
 * and a 32-byte output buffer, then closes the session and logs one overall verdict. A failed open
 * returns false at once, since there is no session to close. A failed command or close only clears
 * the success flag, so a session that was opened is always offered for closing.
 */
using Utils.ResultsLog;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using log4net;
using Intel.Dal;

namespace PIDALTXE
{
    [TestBlock(
        Name = "CheckDalAppletFlow",
        Description = "Check an internal test applet flow")]
    public class TBDalAppletFlow : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            return TestCopyCompareBufferFlow(ref logger);
        }

        public string Sut { get; set; }

        private static bool TestCopyCompareBufferFlow(ref IResultLogger logger)
        {
            // DisableDllValidation is switched on before Jhi.Instance is fetched; the guard skips
            // the write when it is already set.
            if (!Jhi.DisableDllValidation)
                Jhi.DisableDllValidation = true;
            Jhi jhi = Jhi.Instance;

            bool success = true;

            JhiSession session = null;
            try
            {
                logger.LogAction("Openning session to test applet");
                jhi.CreateSession(DalConsts.TEST_APPLET_GUID, JHI_SESSION_FLAGS.None, null, out session);
                logger.LogResult("Session to test applet was opened successfully");
            }
            catch (JhiException ex)
            {
                // Returning here skips the close step because session is still null.
                logger.LogResult("Failed to open a session to the applet - Applet flow wasn't even executed (Check applet was downloaded). Error code: {0}", ex.JhiRet);
                return false;
            }

            try
            {
                logger.LogAction("Running the internal test applet flow");
                byte[] outBuf = new byte[DalConsts.OUT_DATA_SIZE]; //should be in the same size as the applet
                int rspCode = new int();
                // Command 0 carries no input. The applet reports its own result through rspCode,
                // where 0 (SUCCESS) means the internal test passed; transport errors arrive
                // separately as JhiException.
                jhi.SendAndRecv2(session, DalConsts.TEST_COPY_COMPARE_BUFFER, null, ref outBuf, out rspCode);
                if (rspCode != DalConsts.SUCCESS)
                {
                    success = false;
                    logger.LogResult("Test applet internal flow was unsuccessful. Error code: {0}", rspCode);
                }
                else
                {
                    logger.LogResult("Test applet internal flow was successful");

                }
            }
            catch (JhiException ex)
            {
                logger.LogResult("Test applet internal flow was unsuccessful: Communication error with applet. Error code: {0}", ex.JhiRet);
                success = false; //change success to false!
            }

            try
            {
                logger.LogAction("Closing session to test applet");
                jhi.CloseSession(session);
                logger.LogResult("Session to test applet was closed successfully");
            }
            catch (JhiException ex)
            {
                logger.LogResult("Failed to close the session to the test applet. Error code: {0}", ex.JhiRet);
                success = false;
            }

            // The verdict covers all three stages: a failed send, a nonzero response or a failed
            // close makes it false.
            logger.LogAction("Check if the test applet flow was successful");
            if(success)
                logger.LogResult("Internal test applet flow was successful");
            else
                logger.LogResult("Internal test applet flow failed!");

            return success;
        }

    }
}
