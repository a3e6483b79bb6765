/*
 * Checks that the DAL host service is installed and in the Running state, using a
 * ServiceController for the name in DalConsts. Any exception, including a missing service, is
 * reported through the shared exception helper and yields false.
 */
using System;
using Utils.ResultsLog;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using log4net;
using System.ServiceProcess;

namespace PIDALTXE
{
    [TestBlock(
        Name = "CheckDalService",
        Description = "Check Intel(r) Dynamic Application Loader service exists and is running")]
    public class TBDalCheckService : ITestBlock
    {
        /// <summary>
        /// log4net logger used only by the catch block to record exception details.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBDalCheckService));

        public string Sut { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            return _testJhiServiceIsRunning(ref logger);
        }

        private static bool _testJhiServiceIsRunning(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Checking if the {0} service exists", DalConsts.DAL_NAME);


                using (ServiceController jhiService = new ServiceController() { ServiceName = DalConsts.JHI_SERVICE_NAME })
                {
                    logger.LogResult("{0} service exists", DalConsts.DAL_NAME);

                    logger.LogAction("Checking if the {0} service is running", DalConsts.DAL_NAME);
                    // Reading Status is where a missing service surfaces, as an
                    // InvalidOperationException caught below. Any state other than Running, such
                    // as Stopped or StartPending, fails the check.
                    if (!jhiService.Status.Equals(ServiceControllerStatus.Running))
                    {
                        logger.LogResult("Failure: {0} service exists but isn't running!", DalConsts.DAL_NAME);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportUserAndDebugLog(_debugLog, logger, "Failed while connecting to the PETS local agent.");
                return false;
            }
            logger.LogResult("{0} service is installed and running", DalConsts.DAL_NAME);
            return true;
        }
    }
}
