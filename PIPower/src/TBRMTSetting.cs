/*
 * Turns the ServiceName service and its EnableNeverSleep registry value on or off to match
 * EnableRMT. Exec reads whether the service is installed, its status and the registry value. It
 * then either finds the wanted state already held or stops or starts the service, rewrites the
 * value and sets the startup type. Returns true when the wanted state is reached or already held;
 * when the service is missing, it returns true only for a disable request.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Blocks;
using Utils.ResultsLog;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using RemoteUtils;


namespace PIPower
{
    [TestBlock(Name = "RMTSetting", Description = "Enable or Disable Intel® Ready Mode Technology (RMT)")]
    public class TBRMTSetting : StoppableTB, ITestBlock
    {
        #region Externals

        #region Memebers

        [ConfigMember()]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity { set; get; }

        /// <summary>
        /// True asks for the service to be enabled and running; false asks for it to be stopped
        /// with its startup type set to Disabled.
        /// </summary>
        public bool EnableRMT { set; get; }

        #endregion

        #endregion

        #region Exec

        const string ServiceName = "IRMTService";
        const string EnableNeverSleep = "EnableNeverSleep";
        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            if (logger == null)
            {
                // Thrown before the try, so a null logger reaches the caller instead of being
                // turned into false.
                throw new ArgumentNullException("logger");
            }
            // Upper bound for each service stop or start call.
            var timeout = TimeSpan.FromMilliseconds(15000);
            var RegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Intel\iRMT\User"; 
            var errorMessage = string.Empty;
            logger.LogAction("Checking if Intel® Ready Mode Technology is installed");
           
            try
            {
                var hasKey = false;
                if (System.ServiceProcess.ServiceController.GetServices().Any(s => s.ServiceName == ServiceName))
                {
                    logger.LogResult("Intel® Ready Mode Technology is installed");
                }
                else
                {
                    logger.LogResult("Intel® Ready Mode Technology is Not installed");
                    // A missing service already matches a disable request, but an enable request
                    // cannot be met.
                    if(EnableRMT)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                Wait(1);
                logger.LogAction("Checking Intel® Ready Mode Technology service status");
                var serviceStatus = Utils.ServiceManagment.GetServiceStatus(ServiceName);
                logger.LogResult($"Service status is: {serviceStatus}");
                logger.LogAction("Checking if Intel® Ready Mode Technology registry key 'EnableNeverSleep' exists");
                Utils.RegistryHandler.IRegistry reg = new Utils.RegistryHandler.RegistryHandler();
                var registrkvalue = reg.GetValueFromRegistry(RegistryPath, EnableNeverSleep, out errorMessage);
                // A read error, or a value of "false" in any letter case, counts as no key; any
                // other value, such as "0" or "1", counts as present.
                if(errorMessage!=null || registrkvalue.ToLower().Equals("false"))
                {
                    logger.LogResult($"Key does not exist");
                    hasKey = false;
                }
                else
                {
                       hasKey = true;
                       logger.LogResult($"Key exists");
                }
                Wait(1);
                if (!EnableRMT)
                {
                    logger.LogAction("Trying to disable Intel® Ready Mode Technology");
                    if (serviceStatus == System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        // A running service with value "0" is left alone; otherwise the service is
                        // stopped, a "1" is rewritten to 0, and startup is set to Disabled so it
                        // stays off.
                        if(hasKey && registrkvalue == "0")
                        {
                            logger.LogResult($"Intel® Ready Mode Technology is already disabled");
                            return true;

                        }
                        // The startup type is made Automatic before the stop; if the stop fails
                        // within the timeout, the method returns false and leaves the startup type
                        // Automatic.
                        Utils.ServiceManagment.ChangeServiceStartupType(ServiceName, System.ServiceProcess.ServiceStartMode.Automatic);
                        if (!Utils.ServiceManagment.StopService(ServiceName, timeout))
                        {
                            logger.LogResult($"Unable to stop Intel® Ready Mode Technology service");
                            return false;
                        }
                        if (hasKey && registrkvalue == "1")
                        {
                            reg.SetValueAtRegistry(RegistryPath, EnableNeverSleep, 0, out errorMessage);                        
                        }
                        logger.LogResult($"Done. Intel® Ready Mode Technology has been disabled");
                        Utils.ServiceManagment.ChangeServiceStartupType(ServiceName, System.ServiceProcess.ServiceStartMode.Disabled);
                        return true;
                    }
                    else
                    {
                        // A service that is not running is treated as disabled, whatever the
                        // registry value holds.
                        logger.LogResult($"Intel® Ready Mode Technology is already disabled");
                        return true;
                    }
                }
                else
                {
                    logger.LogAction("Trying to enable Intel® Ready Mode Technology");
                    if (serviceStatus == System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        // A running service without the key counts as enabled; a running service
                        // with a value other than "1" is stopped, the value is set to 1, and the
                        // service is restarted below.
                        if (hasKey)
                        {
                            if (registrkvalue == "1")
                            {
                                logger.LogResult($"Intel® Ready Mode Technology is already enabled");
                                return true;
                            }
                            Utils.ServiceManagment.ChangeServiceStartupType(ServiceName, System.ServiceProcess.ServiceStartMode.Automatic);
                            if (!Utils.ServiceManagment.StopService(ServiceName, timeout))
                            {
                                logger.LogResult($"Unable to stop Intel® Ready Mode Technology service");
                                return false;
                            }
                            reg.SetValueAtRegistry(RegistryPath, EnableNeverSleep, 1, out errorMessage);
                            // Updating the local copy keeps the check below from writing 1 a
                            // second time.
                            registrkvalue = "1";

                        }
                        else
                        {
                            logger.LogResult($"Intel® Ready Mode Technology is already enabled");
                            return true;
                        }

                    }
                    // Reached for a stopped service or after the stop above; for example, a
                    // stopped service with value "0" gets the value set to 1, its startup made
                    // Automatic, and is started.
                    if(hasKey && registrkvalue == "0")
                    {
                        reg.SetValueAtRegistry(RegistryPath, EnableNeverSleep, 1, out errorMessage);
                    }

                    Utils.ServiceManagment.ChangeServiceStartupType(ServiceName, System.ServiceProcess.ServiceStartMode.Automatic);
                    if (!Utils.ServiceManagment.StartService(ServiceName, timeout))
                    {
                        logger.LogResult($"Unable to enable Intel® Ready Mode Technology");
                        return false;
                    }
                    logger.LogResult($"Done. Intel® Ready Mode Technology has been enabled");
                    return true;
                }    
                
            }
            catch (Exception ex)
            {
                // Any exception from the service, registry or wait calls is logged and returns
                // false.
                logger.LogResult($"Error while checking if Intel® Ready Mode Technology service is installed: {ex.Message}");
                return false;
            }
        }
        #endregion
    }
}
