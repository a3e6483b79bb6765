/*
 * Runs test blocks of a test set on a remote system through a PETSServicesClient with an
 * ITestSetPluginsManager proxy, and works out the net.tcp binding timeout. One client is created
 * per manager and reused by every ExecTestBlock call, and AbortConnection acts on that client's
 * active channel. Timeout takes its minutes from the global parameter store first, then from the
 * application settings.
 */
using System;
using System.Configuration;
using Utils;
using ConfigCore.DataStructure.Entiteis;
using Utils.GlobalParameter;
using log4net;
using System.ServiceModel;
using TestSetPluginsInterface;
using UtilsInterfaces;

namespace RemoteUtils
{
    public class RemoteTestSetPluginManager
    {
        public const string PROTOCOL = "net.tcp";
        public const int DefaultPort = 12000;
        /// <summary>
        /// Key looked up in GlobalParameterManager by TcpBindingTimeout.
        /// </summary>
        public const string TCPBindingTimeout = "TcpBindingTimeout";

        private SystemEntity _systemEntity;
        /// <summary>
        /// Shared by ExecTestBlock sessions and AbortConnection for the manager's lifetime.
        /// </summary>
        private PETSServicesClient _client;
        private string _address;

        public RemoteTestSetPluginManager(SystemEntity systemEntity, string address)
        {
            _address = address;
            _systemEntity = systemEntity;
            _client = new PETSServicesClient(_systemEntity, null, null);
        }

        public string Host { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The configured value counts minutes, e.g. 5 gives 00:05:00. With no setting at all there
        /// is no limit: the longest time a socket takes (int.MaxValue ms, about 24 days), as Mono's
        /// net.tcp channel casts the timeout to int milliseconds, which TimeSpan.MaxValue overflows.
        /// </summary>
        public static TimeSpan Timeout
        {
            get
            {
                if (TcpBindingTimeout.HasValue)
                {
                    return new TimeSpan(0, 0, TcpBindingTimeout.Value, 0);
                }

                return TimeSpan.FromMilliseconds(int.MaxValue);
            }
        }

        /// <summary>
        /// Gives the timeout in minutes, or null for no limit. A global parameter wins when present
        /// and goes through Convert.ToInt32, which throws on text that is not a number and lets
        /// zero or negatives through. Otherwise the app setting is used: missing or empty gives
        /// null, a positive integer is taken as is, and anything else, e.g. "abc" or "0", falls
        /// back to 300.
        /// </summary>
        private static int? TcpBindingTimeout
        {
            get
            {
                if (GlobalParameterManager.Instance[TCPBindingTimeout] != null)
                {
                    return Convert.ToInt32(GlobalParameterManager.Instance[TCPBindingTimeout]);
                }

                int result;
                string configTimeout = ConfigurationManager.AppSettings["TCPBindingTimeout"];

                if (string.IsNullOrEmpty(configTimeout))
                {
                    return null;
                }

                if (int.TryParse(configTimeout, out result) && result > 0)
                {
                    return result;
                }

                return 300;
            }
        }

        public void AbortConnection()
        {
            _client.TryAbortActiveChannel();
        }

        /// <summary>
        /// Temporaries are needed because ref/out parameters cannot be captured by an anonymous
        /// delegate.
        /// </summary>
        public bool ExecTestBlock(string TestSetName, string testblockName, ref Intel.PeTS.TDK.Parameters parameters, out ILoggerRecord[] logRecords, out bool exceptionOccur, bool runRemotely)
        {
            bool res = false;
            Intel.PeTS.TDK.Parameters parametersTemp = parameters;
            ILoggerRecord[] logRecordsTemp = Array.Empty<ILoggerRecord>(); // Initialize with empty array
            bool exceptionOccurTemp = false;
            _client.Using(delegate (ITestSetPluginsManager proxy)
            {
                res = proxy.ExecTestBlock(TestSetName, testblockName, ref parametersTemp, out logRecordsTemp, out exceptionOccurTemp, runRemotely);
            });

            // Copied back only after Using returns. If the session throws, the caller's parameters
            // keep their old value and the exception propagates.
            parameters = parametersTemp;
            logRecords = logRecordsTemp;
            exceptionOccur = exceptionOccurTemp;
            return res;
        }
    }
}
