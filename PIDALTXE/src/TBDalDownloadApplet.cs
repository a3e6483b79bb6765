/*
 * Installs a test applet file under the shared test GUID, trying the production file first and the
 * pre-production file only if that install throws a JhiException. The file existence checks only
 * log what is present; both installs are attempted by path regardless. The block passes if either
 * install succeeds. Whichever file is accepted becomes the applet that the other blocks open,
 * count and uninstall by the same GUID.
 */
using System.IO;
using Utils.ResultsLog;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using log4net;
using Intel.Dal;

namespace PIDALTXE
{
    [TestBlock(
        Name = "DownloadApplet",
        Description = "Download test applet to FW")]
    public class TBDalDownloadApplet : ITestBlock
    {
        public bool Exec(ref IResultLogger logger)
        {
            return _downloadTestApplet(ref logger);
        }

        public string Sut { get; set; }

        
        //downloads the applet according to the right life cycle stage
        private static bool _downloadTestApplet(ref IResultLogger logger)
        {
            if (!Jhi.DisableDllValidation)
                Jhi.DisableDllValidation = true;

            // The applets folder is resolved relative to the running application's path, so the
            // files must sit under Plugins\TXE\DALTXE\Applets beside it.
            string dalServiceDataPath = System.IO.Path.Combine(Utils.AssemblyVersionAndPath.GetApplicationPath(), "Plugins\\TXE\\DALTXE\\Applets");

            // Gives names such as ProductionTestApplet.dalp.
            string productionTestAppletName = $"{DalConsts.PRODUCTION_APPLET_NAME}.{DalConsts.FILE_FORMAT}";
            string preProductionTestAppletName = $"{DalConsts.PRE_PRODUCTION_APPLET_NAME}.{DalConsts.FILE_FORMAT}";

            string productionTestAppletPath = System.IO.Path.Combine(dalServiceDataPath, productionTestAppletName);
            string preProductionTestAppletPath = System.IO.Path.Combine(dalServiceDataPath, preProductionTestAppletName);

            logger.LogAction("Checking for production test applet existance");

            if (File.Exists(productionTestAppletPath))
                logger.LogResult("Production test applet found");
            else
                logger.LogResult("Production test applet doesn't exist");

            logger.LogAction("Checking for pre-production test applet existance");
            if (File.Exists(preProductionTestAppletPath))
                logger.LogResult("Pre-Production test applet found");
            else
                logger.LogResult("Pre-Production test applet doesn't exist");

            bool appletDownloaded = false;

            Jhi jhi = Jhi.Instance;
            try
            {
                logger.LogAction("Trying to download the production test applet");
                // appletDownloaded is set only if Install returns without throwing, so the log and
                // the fallback below depend on that.
                jhi.Install(DalConsts.TEST_APPLET_GUID, productionTestAppletPath);
                appletDownloaded = true;
                logger.LogResult("Production test applet downloaded: " + appletDownloaded);
            }
            catch (JhiException ex)
            {
                logger.LogResult("Production test applet downloaded: " + appletDownloaded + " - Error code: " + ex.JhiRet);
            }

            // The fallback runs only after the production install failed, and it uses the same
            // GUID, so at most one of the two installs succeeds.
            if (appletDownloaded == false)
            {
                try
                {
                    logger.LogAction("Trying to download the pre-production test applet");
                    jhi.Install(DalConsts.TEST_APPLET_GUID, preProductionTestAppletPath);
                    appletDownloaded = true;
                    logger.LogResult("Pre-Production test applet downloaded: " + appletDownloaded);
                }
                catch (JhiException ex)
                {
                    logger.LogResult("Pre-Production test applet downloaded: " + appletDownloaded + " - Error code: " + ex.JhiRet);
                }
            }

            logger.LogAction("Checking if test applet was downloaded");

            if(appletDownloaded)
                logger.LogResult("A test applet was downloaded successfully");
            else
            {
                logger.LogResult("Failed to download any of the test applet");
            }

            // True means exactly one of the two installs succeeded.
            return appletDownloaded;

        }
    }
}
