/*
 * Uninstalls the test applet from firmware, but only when no sessions are open to it. Any
 * JhiException, whether from counting sessions or from Uninstall, is logged and yields false,
 * including the not-installed error that TBDalCleanup accepts as success.
 */
using Utils.ResultsLog;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using log4net;
using Intel.Dal;

namespace PIDALTXE
{
    [TestBlock(
        Name = "DeleteApplet",
        Description = "Delete test applet from FW")]
    public class TBDalDeleteApplet : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            return _deleteTestApplet(ref logger);
        }

        public string Sut { get; set; }

        private static bool _deleteTestApplet(ref IResultLogger logger)
        {
            if (!Jhi.DisableDllValidation)
                Jhi.DisableDllValidation = true;
            Jhi jhi = Jhi.Instance;
            // Set true only after Uninstall returns without throwing.
            bool success = false;

            try
            {
                logger.LogAction("Trying to delete the test applet from the FW");
                uint num = new uint();
                jhi.GetSessionsCount(DalConsts.TEST_APPLET_GUID, out num);
                // Any open session makes the block fail before Uninstall is attempted.
                if (num != 0)
                {
                    logger.LogResult("Can't delete the applet since there are opened-sessions to it!");
                    return false;
                }
                jhi.Uninstall(DalConsts.TEST_APPLET_GUID);
                logger.LogResult("Test applet was deleted from FW");
                success = true;
            }
            catch (JhiException ex)
            {
                logger.LogResult("Failed to delete the applet from FW - Error code: {0}", ex.JhiRet);
            }

            return success;
        }
    }
}
