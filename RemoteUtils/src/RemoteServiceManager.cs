/*
 * Starts and queries a Windows service on a remote entity by running sc.exe through a
 * PETSServicesClient ICMD proxy and then searching its text output. StartService runs "sc start".
 * If the output lacks START_PENDING, it calls GetServiceStatus, which runs "sc query" on a new
 * client. Both methods write the shared output fields, so in that case the logged start output is
 * really the query output. Either method throws when the output says the service is not installed.
 */
using System;
using System.ServiceModel;
using ConfigCore;
using ConfigCore.DataStructure;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using log4net;
using Utils;

namespace RemoteUtils
{
    public class RemoteServiceManager
    {
        private static ILog _logger = LogManager.GetLogger(typeof(RemoteServiceManager));
        private string _serviceName;
       
        private GenericEntity _entity;
        private string output = string.Empty;
        private string Erroroutput = string.Empty;
        /// <summary>
        /// The system directory of the local process, sent as the folder from which sc.exe is run
        /// on the remote side.
        /// </summary>
        private string _path = Environment.SystemDirectory; 
        private string _command = "sc.exe";
        private string _args = string.Empty;
        private string _serviceNotInstalledErrorMSG = "The specified service does not exist as an installed service.";

        public RemoteServiceManager(string serviceName, GenericEntity entity)
        {
            _serviceName = serviceName;
            _entity = entity;
        }

        public bool StartService()
        {
            bool result = false;

            PETSServicesClient client = new PETSServicesClient(_entity);

            client.Using<ICMD>(proxy =>
            {
                output = string.Empty;
                Erroroutput = string.Empty;
                // Quotes are stripped from the name so it stays a single quoted sc argument; a
                // null name produces start "".
                _args = $"start \"{_serviceName?.Replace("\"", string.Empty)}\"";
                proxy.RunCommandLine(_path, _command, _args, null, out output, out Erroroutput);
                if (output.Contains(_serviceNotInstalledErrorMSG))
                { throw new Exception($"{_serviceName} service does not exit as an installed service"); }
                // Short-circuit: a START_PENDING reply returns true without a status query.
                // Otherwise the current state is queried, and only RUNNING counts.
                if (output.Contains("START_PENDING") || GetServiceStatus() == ServiceStatus.RUNNING)
                {
                    result = true;
                }
                else
                {
                    _logger.Error($"StartService Comand Output: {output}");
                    _logger.Error($"StartService Comand Error Output: {Erroroutput}");
                    result = false;
                }
            });
            return result;

        }

        public ServiceStatus GetServiceStatus()
        {
            PETSServicesClient client = new PETSServicesClient(_entity);
            ServiceStatus stat = ServiceStatus.INVALID;

            client.Using<ICMD>(proxy =>
            {
                output = string.Empty;
                Erroroutput = string.Empty;
                _args = $"query \"{_serviceName?.Replace("\"", string.Empty)}\"";
                proxy.RunCommandLine(_path, _command, _args, null, out output, out Erroroutput); 
            });

            // Reads the field filled inside the callback, after the proxy call has finished.
            if (output.Contains(_serviceNotInstalledErrorMSG))
            { throw new Exception($"{_serviceName} service does not exit as an installed service"); }
            // RUNNING is tested before STOPPED, so output containing both gives RUNNING. Pending
            // states and unrecognized text fall through to INVALID and are logged.
            if (output.Contains("RUNNING"))
            {
                stat = ServiceStatus.RUNNING;
            }
            else if (output.Contains("STOPPED"))
            {
                stat = ServiceStatus.STOPPED;
            }
            else
            {
                stat = ServiceStatus.INVALID;
                _logger.Error($"GetServiceStatus Comand Output: {output}");
                _logger.Error($"GetServiceStatus Comand Error Output: {Erroroutput}");
            }
                
            return stat;

        }
    }
}
