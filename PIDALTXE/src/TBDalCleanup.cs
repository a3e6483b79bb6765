/*
 * Removes the test applet from firmware, first dealing with any sessions still open to it. If the
 * applet is not installed, the block passes with nothing to do. If sessions exist, it opens enough
 * new ones to go past the session limit, counts them, closes the ones it opened, and then
 * uninstalls. Each inner step logs and returns false on its own JhiException, so the outer catch
 * only sees a failure from Uninstall.
 */
using System;
using Utils.ResultsLog;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using log4net;
using Intel.Dal;


namespace PIDALTXE
{
    [TestBlock(
        Name = "DalCleanUp",
        Description = "Cleans existing sessions if there are any open and the DAL test applet if it is installed")]
    public class TBDalCleanup : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            return _testAppletCleanup(ref logger);
        }

        public string Sut { get; set; }

        private static bool _testAppletCleanup(ref IResultLogger logger)
        {
            if (!Jhi.DisableDllValidation)
                Jhi.DisableDllValidation = true;

            Jhi jhi = Jhi.Instance;
            // Stays false unless Uninstall returns without throwing.
            bool success = false;

            try
            {
                logger.LogAction("Trying to delete the test applet from the FW");
                uint numOfSessions = new uint();
                try
                {
                    jhi.GetSessionsCount(DalConsts.TEST_APPLET_GUID, out numOfSessions);
                }
                catch (JhiException ex)
                {
                    // The not-installed code is treated as success here, unlike TBDalDeleteApplet,
                    // which fails in that case.
                    if (ex.JhiRet.CompareTo(JHI_ERROR_CODE.JHI_APPLET_NOT_INSTALLED) == 0)
                    {
                        logger.LogResult("Nothing to clean - Test applet wasn't downloaded");
                        return true;
                    }
                    else
                    {
                        logger.LogResult("Problems in counting the number of opened sessions to the test applet - Error code: {0}", ex.JhiRet);
                        return false;
                    }

                }
                // With zero open sessions the applet is uninstalled directly, without the session
                // steps.
                if (numOfSessions != 0)
                {
                    //create sessions to fill the JHI level cache
                    uint limit = DalConsts.MAX_NUM_OF_SESSIONS - numOfSessions;
                    // Example: 2 open sessions gives limit 3. The array holds 4 slots: indexes 0
                    // to 2 are filled by the loop and index 3 by the extra call below, so 2 + 4 =
                    // 6 sessions are requested against a maximum of 5.
                    JhiSession[] sessions = new JhiSession[limit + 1];
                    try
                    {
                        for (int i = 0; i < limit; i++)
                        {
                            jhi.CreateSession(DalConsts.TEST_APPLET_GUID, JHI_SESSION_FLAGS.None, null, out sessions[i]);
                        }

                        jhi.CreateSession(DalConsts.TEST_APPLET_GUID, JHI_SESSION_FLAGS.None, null, out sessions[limit]); //forcing to delete returns an error
                    }

                    catch (JhiException ex)
                    {
                        logger.LogResult("Unexpected failure in cleanup flow - Trying to create sessions to trigger JHI cleanup. Error code: {0}", ex.JhiRet);
                        return false;
                    }

                    try
                    {
                        uint num_new;
                        jhi.GetSessionsCount(DalConsts.TEST_APPLET_GUID, out num_new);
                    }

                    catch (JhiException ex)
                    {
                        logger.LogResult("Unexpected failure in cleanup flow - Trying to count the sessions. Error code: " + ex.JhiRet);
                        return false;
                    }

                    //close all the sessions
                    try
                    {
                        // Only the sessions opened here are closed; the limit + 1 bound matches
                        // the slots filled above.
                        for (int i = 0; i < limit + 1; i++)
                        {
                            jhi.CloseSession(sessions[i]);
                        }
                    }

                    catch (JhiException ex)
                    {
                        logger.LogResult("Unexpected failure in cleanup flow - while closing sessions. Error code: {0}", ex.JhiRet);
                        return false;
                    }

                }
                // Reached either with no open sessions or after the sessions opened above were
                // closed.
                jhi.Uninstall(DalConsts.TEST_APPLET_GUID);
                success = true;
                logger.LogResult("Test applet was deleted from FW");

            }
            catch (JhiException ex)
            {
                logger.LogResult("Failed to delete the applet from FW - Error code: {0}", ex.JhiRet);
            }

            return success;
        }
    }
}
