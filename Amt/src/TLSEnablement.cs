/*
 * Turns on TLS for AMT over a WS-Man connection. It reads a certificate and a private key from
 * files, uploads them through the public key management service, then replaces the TLS credential
 * contexts so the uploaded certificate is bound to the TLS endpoint collection, committing each
 * settings change. AddCertAndKey must run before EnableTlsSettings on the same instance, because
 * it stores the certificate text used to find the uploaded certificate and sets the flag that
 * enabling checks. Two static helpers add and remove tagged lines in the Windows hosts file,
 * independently of the connection.
 */
using Intel.Manageability.WSManagement;
using Intel.Management.Wsman;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using lanmeNia;

namespace Amt
{
    /// <summary>
    /// This class is responsible for enabling AMT TLS using certificate, and key
    /// </summary>
    public class TLSEnablement
    {
        /// <summary>
        /// Built from the windir environment variable. For example, windir "C:\Windows" gives
        /// "C:\Windows\system32\drivers\etc\hosts".
        /// </summary>
        private static readonly string HOSTS_PATHS = Environment.GetEnvironmentVariable("windir") + string.Format(@"\system32\drivers\etc\hosts");
        public const string PT_STATUS_SUCCESS = "0";
        /// <summary>
        /// Return codes are compared as strings. Code 2058 is accepted next to 0 for AddKey and
        /// AddCertificate, so uploading an item the firmware already holds does not fail.
        /// </summary>
        public const string PT_STATUS_DUPLICATE = "2058";
        /// <summary>
        /// This suffix tags the hosts lines written by AddToHostsFile, and RemoveFromHostsFile
        /// matches on it to delete only those lines.
        /// </summary>
        public const string HOSTS_LINE_SUFFIX = "   # PETS USE";
        public const string HOSTS_LINE_SPACES = "\t";
        /// <summary>
        /// The markers are found with Contains, so a header line such as "-----BEGIN
        /// CERTIFICATE-----" matches without the dashes being listed here.
        /// </summary>
        private const string CERTIFICATE_START_STRING = "BEGIN CERTIFICATE";
        private const string CERTIFICATE_END_STRING = "END CERTIFICATE";
        private const string KEY_START_STRING = "BEGIN RSA PRIVATE KEY";
        private const string KEY_END_STRING = "END RSA PRIVATE KEY";

        private Intel.Management.Wsman.IWsmanConnection _wsmanConnection;
        private readonly string _certPath;
        private readonly string _keyPath;
        /// <summary>
        /// _certBlob holds the certificate text as uploaded. SetTlsSettings compares it with each
        /// device certificate's X509Certificate property to find the uploaded one.
        /// </summary>
        private string _certBlob;
        private string _keyBlob;
        /// <summary>
        /// Set only after both uploads succeed. SetTlsSettings refuses to enable TLS while it is
        /// false.
        /// </summary>
        private bool _keyCertAdded;

        private enum CertFileType
        {
            Certificate, Key
        }

        #region constructors

        /// <summary>
        /// TLSEnablement class constructor
        /// </summary>
        /// <param name="wsmanClient">wsmanClient instance, initialized with amt information</param>
        /// <param name="certPath">certificate file path</param>
        /// <param name="keyPath">key file path</param>
        public TLSEnablement(IWsmanConnection wsmanClient, string certPath, string keyPath)
        {
            _wsmanConnection = wsmanClient;
            _certPath = certPath;
            _keyPath = keyPath;

        }
        #endregion


        #region public methods

        /// <summary>
        /// add certificate &amp; key to ME fw
        /// </summary>
        public void AddCertAndKey()
        {
            try
            {
                // Paths are resolved through AppConfig.GetAbsolutePath before reading. Both files
                // are read before the connection is checked, and any read failure is rethrown with
                // the original as its inner exception.
                _certBlob = GetCert64String(Utils.Configuration.AppConfig.GetAbsolutePath(_certPath), CertFileType.Certificate);
                _keyBlob = GetCert64String(Utils.Configuration.AppConfig.GetAbsolutePath(_keyPath), CertFileType.Key);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Failed to get certificate raw data. Error details: {0}.", ex.Message), ex);
            }

            if (_wsmanConnection == null)
                throw new Exception("WSMAN client unknown");

            // The certificate is uploaded before the key. If AddKey throws, _keyCertAdded stays
            // false even though the certificate may already be stored on the device.
            AddCertificate(_certBlob);
            AddKey(_keyBlob);
            _keyCertAdded = true;
        }

        /// <summary>
        /// add key to ME fw
        /// </summary>
        /// <param name="keyBlob">key raw data</param>
        private void AddKey(string keyBlob)
        {
            // The service reference is selected by its Name key through GetQueryString.
            IManagedReference AMTPublicKeyManagementService = _wsmanConnection.NewReference(
                CimClassesUtils.GetQueryString(CimClassesUtils.AMT_PUBLIC_KEY_MANAGEMENT_SERVICE_NAME, CimClassesUtils.AMT_PUBLIC_KEY_MANAGEMENT_SERVICE_KEY));
            IManagedInstance keyInput = AMTPublicKeyManagementService.CreateMethodInput("AddKey");
            keyInput.AddProperty("KeyBlob", keyBlob);

            IWsmanItem result = AMTPublicKeyManagementService.InvokeMethod(keyInput).GetProperty("ReturnValue");
            // Any return value other than "0" or "2058" raises WSManException.
            if (!result.ToString().Equals(PT_STATUS_SUCCESS) && !result.ToString().Equals(PT_STATUS_DUPLICATE)) //status:0 success; status:2058 duplicate
            {
                throw new WSManException("Error in adding Key.");
            }

        }

        /// <summary>
        /// add certificate to ME fw
        /// </summary>
        /// <param name="certificateBlob">certificate raw data</param>
        private void AddCertificate(string certificateBlob)
        {
            IManagedReference AMTPublicKeyManagementService = _wsmanConnection.NewReference(
                    CimClassesUtils.GetQueryString(CimClassesUtils.AMT_PUBLIC_KEY_MANAGEMENT_SERVICE_NAME, CimClassesUtils.AMT_PUBLIC_KEY_MANAGEMENT_SERVICE_KEY));

            IManagedInstance certificateInput = AMTPublicKeyManagementService.CreateMethodInput("AddCertificate");
            certificateInput.AddProperty("CertificateBlob", certificateBlob);

            IWsmanItem result = AMTPublicKeyManagementService.InvokeMethod(certificateInput).GetProperty("ReturnValue");
            // Uses the same acceptance rule as AddKey: "0" and "2058" pass, and every other code
            // throws.
            if (!result.ToString().Equals(PT_STATUS_SUCCESS) && !result.ToString().Equals(PT_STATUS_DUPLICATE)) //status:0 success; status:2058 duplicate
            {
                throw new WSManException("Error in adding certificate.");
            }
        }

        /// <summary>
        /// enable TLS setting to ME
        /// </summary>
        public void EnableTlsSettings()
        {
            // Throws unless AddCertAndKey has completed on this instance.
            SetTlsSettings(true);
        
        }

        /// <summary>
        /// disable TLS setting to ME
        /// </summary>
        public void DisableTlsSettings()
        {
            // Disabling needs no uploaded certificate. It only writes Enabled=false and
            // AcceptNonSecureConnections=false, then commits.
            SetTlsSettings(false);
        }

        /// <summary>
        /// Add host to hosts file
        /// </summary>
        public static void AddToHostsFile(string sutFqdn, string ip)
        {
            string newLine = ip + HOSTS_LINE_SPACES + sutFqdn + HOSTS_LINE_SUFFIX;
            IEnumerable<string> readLine = File.ReadAllLines(HOSTS_PATHS);
            // Every existing line that contains the FQDN as a substring is dropped, whatever its
            // address, before the new line is appended. This leaves one entry for the name. The
            // whole file is rewritten.
            var lastLineList = File.ReadAllLines(HOSTS_PATHS).ToList().Select(line => line).Where(line => !line.Contains(sutFqdn)).ToList();
            lastLineList.Add(newLine);

            File.WriteAllLines(HOSTS_PATHS, lastLineList.ToArray());
        }

        /// <summary>
        /// Remove host from hosts file
        /// </summary>
        public static void RemoveFromHostsFile(string sutFqdn, string ip)
        {
            string[] allLines = File.ReadAllLines(HOSTS_PATHS);
            StringBuilder sb = new StringBuilder();
            foreach (string line in allLines)
            {
                // Only lines containing the exact ip, tab, FQDN and suffix sequence are removed,
                // so entries with a different address or without the tag remain.
                if (!line.Contains(ip + "\t" + sutFqdn + HOSTS_LINE_SUFFIX))
                {
                    sb.AppendLine(line);
                }
            }
            // Each kept line is written back followed by a line break, including the last one.
            File.WriteAllText(HOSTS_PATHS, sb.ToString());
        }



        #endregion

        #region private methods

        /// <summary>
        /// extract certificate raw data (string) from file
        /// </summary>
        /// <param name="certificatePath"></param>
        /// <returns></returns>
        private static string GetCert64String(string certificatePath, CertFileType certFileType)
        {
            // Example: for the lines "-----BEGIN CERTIFICATE-----", "AAAA", "BBBB", "-----END
            // CERTIFICATE-----", the start index is 0 and the end index is 3, so GetRange(1, 2)
            // joins into "AAAABBBB". A file without a start marker, including a key whose header
            // is not "BEGIN RSA PRIVATE KEY", is joined whole.
            var allLines = new List<string>(File.ReadAllLines(certificatePath));
            List<string> desiredLines;

            var startLineIndex = allLines.FindIndex(element => element.Contains((certFileType == CertFileType.Certificate ? CERTIFICATE_START_STRING : KEY_START_STRING)));
            if (startLineIndex < 0)
            {
                // like "full line cert", just take all lines
                desiredLines = allLines;
            }
            else
            {
                // like "multi-line cert", take certificate in lines between "BEGIN CERTIFICATE" & "END CERTIFICATE"
                int endLineIndex = allLines.FindIndex(element => element.Contains(certFileType == CertFileType.Certificate ? CERTIFICATE_END_STRING : KEY_END_STRING));
                // A missing end marker falls back to the last line's index. An end marker at or
                // next to the start line means there is no body, and the method returns null.
                if (endLineIndex < 0)
                    endLineIndex = allLines.Count - 1;
                else if (endLineIndex <= startLineIndex + 1)
                    return null;

                desiredLines = allLines.GetRange(startLineIndex + 1, endLineIndex - startLineIndex - 1);
            }
                        
            var str = new StringBuilder();
            // Lines are appended with no separator, so the result is one continuous string. The
            // Aggregate result is ignored, and str holds the text.
            desiredLines.Aggregate(str, (current, certLine) => str.Append(certLine));

            return str.ToString();        
        }

        /// <summary>
        /// enable/disable TLS in ME (depends on bool param inout)
        /// </summary>
        /// <param name="enable"></param>
        private void SetTlsSettings(bool enable)
        {
            // Precondition: enabling needs the uploaded certificate text and flag from
            // AddCertAndKey on this same instance.
            if (enable && !_keyCertAdded)
                throw new Exception("Can not Enable setting if Certificate and Key were not added");

            // TLS and non-secure connections are switched off and committed first, for both enable
            // and disable. The credential contexts are therefore replaced while TLS is off.
            SetTlsSettingsData(false, false);

            if (enable) // if we need to enable TLS
            {
                //Get AMT_TLSCredentialContext instance references
                IWsmanEnumeration AMTTLSCredentialContext = _wsmanConnection.ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.AMT_TLS_CREDENTIAL_CONTEXT_NAME));

                List<IManagedReference> credentialContextReferences = new List<IManagedReference>();

                // References are collected during the enumeration and deleted afterwards, so no
                // instance is deleted while the query results are still being read.
                foreach (IWsmanItem instance in AMTTLSCredentialContext) //AMT_TLSCredentialContext instances
                {
                    credentialContextReferences.Add(instance.Object.ToReference("InstanceID"));
                }
                credentialContextReferences.ForEach(managedReference => managedReference.Delete());

                //Get AMT_TLSProtocolEndpointCollection instance reference
                IManagedReference AMTTLSProtocolEndpointCollection = _wsmanConnection.NewReference(
                    CimClassesUtils.GetQueryString(CimClassesUtils.AMT_TLS_PROTOCOL_ENDPOINT_COLLECTION_NAME, CimClassesUtils.AMT_TLS_PROTOCOL_ENDPOINT_COLLECTION_KEY));

                IManagedInstance credentialContextInput = _wsmanConnection.NewInstance(CimClassesUtils.AMT_TLS_CREDENTIAL_CONTEXT_NAME);

                // Get AMT_PublicKeyCertificate instance reference
                IWsmanEnumeration AMTPublicKeyCertificate = _wsmanConnection.ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.AMT_PUBLIC_KEY_CERTIFICATE_NAME));
                IManagedReference certificateReference = null;
                foreach (IWsmanItem instance in AMTPublicKeyCertificate) //AMT_PublicKeyCertificate instances.
                {
                    // The match is exact string equality with _certBlob. Any difference in
                    // formatting between the device's text and the uploaded text leaves the
                    // reference null.
                    if (instance.Object.GetProperty("X509Certificate").ToString().Equals(_certBlob))
                    {
                        certificateReference = instance.Object.ToReference("InstanceID");
                        break;
                    }
                }

                if (certificateReference == null)
                {
                    // Reaching this point means the old credential contexts are already deleted
                    // and TLS is still off.
                    throw new Exception("Cannot find expected certificate in AMT_PublicKeyCertificate collection");
                }

                // create and add instance to AMT_TLSCredentialContext 
                credentialContextInput.SetProperty("ElementInContext", certificateReference);
                credentialContextInput.SetProperty("ElementProvidingContext", AMTTLSProtocolEndpointCollection);
                // The new context links the uploaded certificate (ElementInContext) to the TLS
                // endpoint collection (ElementProvidingContext).
                credentialContextInput.Create();

                // TLS is then turned on with non-secure connections set to false, and committed.
                SetTlsSettingsData(true, false);

            }
        }

        /// <summary>
        /// Set TLS to true (or false acc to inout param)
        /// </summary>
        /// <param name="tlsEnable"></param>
        /// <param name="nonSecureEnable"></param>
        private void SetTlsSettingsData(bool tlsEnable, bool nonSecureEnable)
        {
            // The selector limits the query to the wired 802.3 TLS settings instance. Each call
            // ends with CommitChanges.
            IWsmanEnumeration wsManTotalCollection = _wsmanConnection.ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.AMT_TLS_SETTING_DATA_NAME, CimClassesUtils.AMT_TLS_SETTING_DATA_802_3_KEY)); //AMT_TLSSettingData instance collections (get 802.3 TLS settings)
            
            foreach (IWsmanItem wsmanItem in wsManTotalCollection)
            {
                // bool.ToString gives "True" or "False", and ToLower turns these into "true" and
                // "false" for the WS-Man properties.
                wsmanItem.Object.SetProperty("Enabled", tlsEnable.ToString().ToLower());
                wsmanItem.Object.SetProperty("AcceptNonSecureConnections", nonSecureEnable.ToString().ToLower());
                if (wsmanItem.IsA(CimClassesUtils.AMT_TLS_SETTING_DATA_NAME))
                {
                    // The changed item is written back through a reference built from its
                    // InstanceID, and only when the item is an AMT_TLSSettingData.
                    wsmanItem.Object.ToReference("InstanceID").Put(wsmanItem.Object);
                }
            }
            // save TLS setting
            CommitChanges();
        }

        /// <summary>
        ///  apply changes
        /// </summary>
        private void CommitChanges()
        {
            // Only a return value of "0" counts as success here; 2058 is not accepted. Any other
            // code throws WSManException with the returned value in its message.
            IManagedReference AMTSetupAndConfigurationService = _wsmanConnection.NewReference(
                CimClassesUtils.GetQueryString(CimClassesUtils.AMT_SETUP_AND_CONFIGURATION_SERVICE_NAME, CimClassesUtils.AMT_SETUP_AND_CONFIGURATION_SERVICE_KEY));
            IManagedInstance commitInput = AMTSetupAndConfigurationService.CreateMethodInput("CommitChanges");

            var returnValue = AMTSetupAndConfigurationService.InvokeMethod(commitInput).GetProperty("ReturnValue");
            if (!returnValue.ToString().Equals(PT_STATUS_SUCCESS)) //status:0 success
            {
                throw new WSManException(string.Format("Commit changes for AMT_TLSSettingData settings update failed with code {0}.", returnValue));
            }

        }

        #endregion

    }
}
