/*
 * Opens a session to the test applet, sends the echo command with a 64-byte buffer holding the
 * values 0 to 63, and checks that the applet sends back the same bytes. A nonzero response code, a
 * null or differing reply, or a JhiException marks the flow failed, but the session is still
 * closed afterwards. Only a failed open returns early, before any session exists.
 */
using Utils.ResultsLog;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using log4net;
using Intel.Dal;

namespace PIDALTXE
{
    [TestBlock(
        Name = "CheckDalCommunicationFlow",
        Description = "Test a communication flow with the test applet")]
    public class TBDalCommunicationFlow : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            return _testEchoFlow(ref logger);
        }

        public string Sut { get; set; }

        private static bool _testEchoFlow(ref IResultLogger logger)
        {
            // DisableDllValidation is set before Jhi.Instance is fetched, as in the other blocks
            // that use Jhi.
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
                logger.LogResult("Failed to open a session to the applet - Applet flow wasn't even executed (Check applet was downloaded). Error code: {0}", ex.JhiRet);
                return false;
            }

            try
            {
                logger.LogAction("Running communication flow with the test applet");
                byte[] inBuf = new byte[DalConsts.DATA_SIZE]; //should be in the same size as the applet
                byte[] outBuf;
                int rspCode = new int();

                // The counter is a byte, so this fill works only while DATA_SIZE stays below 256.
                // With 64, each slot holds its own index, for example inBuf[10] = 10.
                for (byte i = 0; i < DalConsts.DATA_SIZE; i++)
                    inBuf[i] = i;

                // outBuf is passed by ref, so the call may hand back a different array, which is
                // why it is checked for null below.
                outBuf = new byte[DalConsts.DATA_SIZE]; //should be in the same size as the applet
                jhi.SendAndRecv2(session, DalConsts.TEST_ECHO, inBuf, ref outBuf, out rspCode);

                // rspCode is the applet's own status; transport failures arrive instead as
                // JhiException.
                if (rspCode != DalConsts.SUCCESS)
                {
                    success = false;
                    logger.LogResult("Test applet communication flow was unsuccessful. Error code: {0}", rspCode);
                }
                else
                {
                    //Check if the data returned is the same
                    bool dataMatches = true;

                    if (outBuf == null)
                        dataMatches = false;
                    else
                    {
                        // Compares the first DATA_SIZE bytes and stops at the first mismatch. For
                        // example, a reply that matches up to index 9 but holds 0 at index 10
                        // stops there and fails.
                        for (int i = 0; i < DalConsts.DATA_SIZE; i++)
                        {
                            if (inBuf[i] != outBuf[i])
                            {
                                dataMatches = false;
                                break;
                            }
                        }
                    }
                    if (dataMatches == false)
                    {
                        logger.LogResult("Test applet communication flow was unsuccessful. Returned data is different from the transmitted one");
                        success = false; //change success to false!
                    }
                    else
                    {
                        logger.LogResult("Test applet communication flow was successful");
                    }
                }
            }
            catch (JhiException ex)
            {
                logger.LogResult("Test applet internal flow was unsuccessful. Communication error with applet. Error code: {0}", ex.JhiRet);
                success = false;
            }

            try
            {
                logger.LogAction("Closing session to test applet");
                // Runs after any outcome of the send, so a failed echo still releases its session.
                jhi.CloseSession(session);
                logger.LogResult("Session to test applet was closed successfully");
            }
            catch (JhiException ex)
            {
                logger.LogResult("Failed to close the session to the test applet. Error code: " + ex.JhiRet);
                success = false;
            }

            logger.LogAction("Check if the communication flow with the test applet flow was successful");
            if (success)
                logger.LogResult("Communication flow with the test applet flow was successful");
            else
                logger.LogResult("Communication flow with the test applet flow failed!");

            return success;
        }
    }
}
