/*
 * Confirms that a service whose name exactly matches Service is registered on the machine. It then
 * hands the same name and Timeout to a TBWaitForDriversAndServices block and returns that block's
 * verdict, so existence is checked here and the running state is left to that block.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Intel.PeTS.TDK;
using System.ServiceProcess;

namespace PIGeneral
{
	[TestBlockAttribute(
	Name = "CheckForService",
	Description = "Checks if the given service is running on the SUT")]

	class TBCheckForService : StoppableTB,ITestBlock
	{
	    private string service ;
	    public double Timeout { get; set; }
	    public string Service { get => service; set => service = value; }
		
		private bool isServiceRunning(ServiceController serviceInfo)
	    {
	        ServiceControllerStatus s = serviceInfo.Status;
	        return (s == ServiceControllerStatus.Running);
	    }

		bool ITestBlock.Exec(ref Utils.ResultsLog.IResultLogger logger)
		{
		    
		   bool isExecPass=false;

               logger.LogAction("Checking the state of {0} service", Service);

                // ServiceName.Equals is ordinal and case-sensitive, so "lms" does not match "LMS";
                // a null Service matches nothing and fails here.
                if (!ServiceController.GetServices().Any(x => x.ServiceName.Equals(Service)))
                {
                    // check if service exists, if the action failed, return false!
                    logger.LogResult("FAIL: Can't find the status of {0} Service, make sure the required driver for this service is installed", Service);
                    return false;
                }

                logger.LogResult("{0} service exists", Service);

                // The inner block is disposed when the using ends, after its Exec has returned.
                using(var TBWaitForService = new TBWaitForDriversAndServices())
                {
                    TBWaitForService.Services = Service;
                    TBWaitForService.Timeout = Timeout;
                    
                    isExecPass = TBWaitForService.Exec(ref logger);
                    return isExecPass;
                }
            }

    }
}
