using System.Security.Cryptography.X509Certificates;
using Utils.Exceptions;
using Utils.ResultsLog;
using Amt;
using ConfigCore.DataStructure.Blocks;
using Intel.PeTS.TDK;
using ConfigMe.DataStructure.Blocks;
using Intel.Management.Wsman;
using Intel.Manageability;

namespace PIConfiguration
{
    /// <summary>
    /// Configure TLS in the ME FW. This TB will:
    ///     Load the .pfx file from the given resource path.
    ///     Load the .key file from the given resource path.
    ///     Add the certificate and key to ME.
    ///     Enable TLS in AMT general settings.
    /// </summary>
    [TestBlock(Name = "ConfigureTLS", Description = "Configure Intel(R) ME to TLS")]
    public class ConfigureTLS : StoppableTB, ITestBlock
    {
        enum ResultID
        {
            All = 0,
        }

        [ConfigMemberAttribute]
        public SystemBlock ConfigSystemBlock { get; set; }
        [ConfigMemberAttribute]
        public MeBlock ConfigMeBlock { get; set; }
        public string Cert_Path { get; set; }
        public string Key_Path { get; set; }
        public string TLS_CN_Host { get; set; }
        public string TLS_CN_Domain { get; set; }

        //const values
        private const int TLS_ENABLEBE_TIMEOUT = 5000;

        public ConfigureTLS()
        {
        }
        /// <summary>
        /// Exceptions are not caught here; they reach the caller after the connection is closed.
        /// The method never returns false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            bool result = true;
            // Step 1
            logger.LogAction("Add certificate and key to SUT");

            //Open WSMAN connection to AMT
            IWsmanConnection connection = ConfigMeBlock.GetWsmanConnection();
            try
            {
                // Load .pfx file and load the .key file to the AMT certificate store
                TLSEnablement tlsEnablement = new TLSEnablement(connection, Cert_Path, Key_Path);
                // The certificate and key must be in the firmware store before TLS is enabled
                // below.
                tlsEnablement.AddCertAndKey();

                logger.LogResult("Done");

                // Step 2
                logger.LogAction("Enable TLS Settings");

                // Get, Update and Put the General Settings of AMT to TLS Settings.
                IManagedReference generalResource = connection.NewReference(CimClassesUtils.GetQueryString("AMT_GeneralSettings", "InstanceID='Intel(r) AMT: General Settings'"));
                // AMT_GeneralSettings is read, changed and written back, so fields other than
                // DomainName and HostName keep their current values.
                IManagedInstance general = generalResource.Get();
                general.SetProperty("DomainName", TLS_CN_Domain);
                general.SetProperty("HostName", TLS_CN_Host);
                // Host and domain are written before TLS is enabled. These values form the name
                // the certificate is checked against.
                generalResource.Put(general);

                // Enable the TLS settings in the General Settings. 
                tlsEnablement.EnableTlsSettings();
                //Sleep
                Wait(TLS_ENABLEBE_TIMEOUT);

                logger.LogResult("Done");

            }
            finally
            {
                // Runs on success and on failure, so the WS-Management connection is always
                // released.
                connection.Close();
            }


            return result;
        }

    }
}
