/*
 * Forwards OS utility requests to a remote system's IOSUtilities service. A single
 * PETSServicesClient built from the system entity is reused for every call. Each method opens the
 * proxy with Using, copies the proxy's answer into a local inside the callback and returns it. The
 * locals start as an empty string or a new OSInfo, and those values come back if the callback
 * leaves them unchanged.
 */
using System;
using ConfigCore;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using Utils;
using Utils.OSUtilities;

namespace RemoteUtils
{
    public class RemoteOSUtilities
    {
        #region Properties
        public SystemEntity System { get; set; }
        #endregion
        /// <summary>
        /// Created once in the constructor; later changes to System do not rebuild it.
        /// </summary>
        private PETSServicesClient _client;

        #region C'tors
        public RemoteOSUtilities(SystemEntity systemEntity)
        {
            System = systemEntity;
            _client = new PETSServicesClient(System);
        }
        #endregion
        public void SetLocalAgentTime(string consoleTimeZone, DateTime consoleDateTime)
        {
            _client.Using<IOSUtilities>(proxy =>
            {
                proxy.SetLocalAgentTime(consoleTimeZone, consoleDateTime);
            });
        }
        public string ReadAndCloseTXTFile(string path)
        {
            string res = string.Empty;

            _client.Using<IOSUtilities>(proxy =>
            {
                res = proxy.ReadAndCloseTXTFile(path);
            });
            return res;
        }

        public string CreateAndOpenTXTFile()
        {
            string res = string.Empty;

            _client.Using<IOSUtilities>(proxy =>
            {
                res = proxy.CreateAndOpenTXTFile();
            });
            return res;
        }

        /// <summary>
        /// Each read of this property makes a fresh remote call rather than returning a cached
        /// value.
        /// </summary>
        public string ECFWVersion
        {
            get
            {
                string res = string.Empty;

                _client.Using<IOSUtilities>(proxy =>
                {
                    res = proxy.ECFWVersion;
                });
                return res;
            }
        }

        public OSInfo GetOSInfo()
        {
            OSInfo osInfo = new OSInfo();
            _client.Using<IOSUtilities>(proxy =>
            {
                osInfo =  proxy.GetOSInfo();

            });
            return osInfo;
        }
    }
}
