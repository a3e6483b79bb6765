/*
 * Checks the listed drivers and services, then waits for the services to run. Each driver must
 * already be running on a single check. Each service only has to exist at first, and found
 * services are collected and then polled until all are running, Timeout has elapsed, or
 * AbortPending is set. Driver checks are never repeated, and their outcome is carried in
 * statusFlag. The block succeeds only when every check passed and the services became ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using Intel.PeTS.TDK;
using log4net;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "WaitForDriversAndServices",
        Description = "Wait until the specified drivers and service become available and running")]
    public class TBWaitForDriversAndServices : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Milliseconds passed to Wait before each poll of the services.
        /// </summary>
        private const int POLLING_INTERVAL = 250;

        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBWaitForDriversAndServices));

        private string[] _drivers;

        private string[] _services;

        //! How much time (in ms) to wait for particular event
        //! A negative value for infinite
        [StoppableTimeout]
        public double Timeout { get; set; }

        //! Who we should wait for (drivers)
        public string Drivers
        {
            get
            {
                // The value is rebuilt from the split array, so empty entries are lost: "a,,b"
                // reads back as "a,b".
                return _drivers == null ? "" : string.Join(",", _drivers);
            }
            set
            {
                // Names are split on commas as given, so spaces around them are kept here and
                // trimmed only when compared. Empty names are dropped, so an empty string gives none.
                _drivers = value?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        //! Who we should wait for (services)
        public string Services
        {
            get
            {
                return _services == null ? "" : string.Join(",", _services);
            }
            set
            {
                // Splits the same way as Drivers. A null value sets _services to null, which the
                // getter reports as an empty string.
                _services = value?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public TBWaitForDriversAndServices()
        {
            // Empty arrays make both check loops in Exec run zero times when no names were set.
            _drivers = Array.Empty<string>();
            _services = Array.Empty<string>();
        }

        private static bool _areServicesReady(IEnumerable<ServiceController> serviceList)
        {
            // All stops at the first service that is not running, so later services are not
            // refreshed on that pass. An empty list yields true, so with no found services the
            // first poll reports ready.
            return serviceList.All(service =>
            {
                // ServiceController caches Status, so Refresh is needed to see the current state
                // on each poll.
                service.Refresh();
                return service.Status == ServiceControllerStatus.Running;
            });
        }

        public bool Exec(ref IResultLogger logger)
        {
            _debugLog.Info("WaitForDriversAndServices start");
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            
            var requestedservicesList = new List<ServiceController>();
            var statusFlag = true;
            
            foreach (string _driver in _drivers)
            {
                // Using &= runs and logs every check while keeping any single failure, so one
                // missing driver fails the block.
                statusFlag &= CheckDriverExistance(logger, _driver);
            }
            
            foreach (string _service in _services)
            {
                statusFlag &= CheckServiceExistance(logger, _service, ref requestedservicesList);
            }

            DateTime start = DateTime.Now;

            bool areServicesReady = false;
            while (!areServicesReady && !AbortPending)
            {
                // Services are polled only when Wait returns false. On other passes only the
                // timeout is checked.
                if (!Wait(POLLING_INTERVAL, false))
                {
                    areServicesReady = _areServicesReady(requestedservicesList);
                    if (areServicesReady)
                    {
                        foreach (var service in requestedservicesList)
                        {
                            logger.LogActionAndResult("{0}: {1}", "Done", service.ServiceName, service.Status);
                        }
                        break;
                    }
                }

                TimeSpan diff = DateTime.Now - start;
                // A negative Timeout disables this exit, so only readiness or an abort ends the
                // loop. With Timeout 0, the loop ends after the first pass.
                if (Timeout >= 0 && diff.TotalMilliseconds >= Timeout)
                {
                    foreach (var service in requestedservicesList)
                    {
                        logger.LogActionAndResult("{0}: {1}", "Done", service.ServiceName, service.Status);
                    }
                    break;
                }
            }

            // A driver that failed its single check fails the block even if every service runs. A
            // timed-out or aborted wait leaves areServicesReady false.
            if (areServicesReady==true && statusFlag==true)
            {
                _debugLog.Info("WaitForDriversAndServices end : success");
                logger.LogActionAndResult("Service(s)/Driver(s) were requested are installed and running", "Succeeded");
                return true;
            }
            else
            {
                _debugLog.Info("WaitForDriversAndServices end : fail");
                logger.LogActionAndResult("Service(s)/Driver(s) were requested neither installed nor running", "Failed");
                return false;
            }
        }
        
        private bool CheckDriverExistance(IResultLogger logger, string driverName)
        {
            bool statusFlag = false;
            // Drivers are matched by display name, trimmed and compared case-insensitively, and
            // the first match wins. There is no waiting here: the driver must be Running at this
            // moment.
            ServiceController reqDriver = ServiceController.GetDevices().Where((d) => d.DisplayName.Trim().Equals(driverName.Trim(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (reqDriver != null && reqDriver.Status == ServiceControllerStatus.Running)
            {
                logger.LogActionAndResult("Checking '{0}' driver", "Succeeded, {0} is enabled and installed", driverName);
                statusFlag = true;
            }
            else
            {
                logger.LogActionAndResult("Checking '{0}' driver", "Failed, {0} is disabled or NOT installed", driverName);
                statusFlag = false;
            }
            return statusFlag;
        }

        private bool CheckServiceExistance(IResultLogger logger, string serviceName, ref List<ServiceController> servicesList)
        {
            bool statusFlag = false;
            // Services are matched by service name, not display name, and the first match is kept.
            // Only existence is required here, because the running state is awaited later in Exec.
            ServiceController reqService = ServiceController.GetServices().Where((s) => s.ServiceName.Trim().ToLower().Equals(serviceName.Trim().ToLower(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (reqService != null)
            {
                logger.LogActionAndResult("Checking '{0}' service", "Succeeded, {0} is found and installed", serviceName);
                servicesList.Add(reqService);
                statusFlag = true;
            }
            else
            {
                logger.LogActionAndResult("Checking '{0}' service", "Failed, {0} is NOT found and installed", serviceName);
                statusFlag = false;
            }
            return statusFlag;
        }
    }
}
