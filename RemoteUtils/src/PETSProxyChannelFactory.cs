/*
 * Builds a WCF ChannelFactory for a net.tcp endpoint at the given host, port and service path. It
 * uses a TCP binding whose size quotas are all raised to Int32.MaxValue, with the shared
 * RemoteTestSetPluginManager timeout. Transport security is switched on, and Windows credentials
 * come from the user name and password when they are given. A self-signed client certificate is
 * created or installed, then picked from the CurrentUser personal store. The service certificate
 * is checked by chain trust without revocation checks, and the caller owns the returned factory.
 */
#region

using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using Utils;

#endregion

namespace RemoteUtils
{
    internal static class PETSProxyChannelFactory
    {
        #region Methods

        internal static ChannelFactory<T> GetChannel<T>(string IPAddress, int communicationPort, string userName, string password, string servicename)
        {
            string URI = (new UriBuilder() { Scheme = "net.tcp", Host = IPAddress, Port = communicationPort, Path = servicename, }).ToString();
            var endpointAddress = new EndpointAddress(URI);
            var binding = LessLimitedNewNetTcpBinding(Int32.MaxValue, Int32.MaxValue, Int32.MaxValue);
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;    
            // This line is very important, it encrypt the login data and the stream
            binding.Security.Mode = SecurityMode.Transport;
            var factory = new ChannelFactory<T>(binding, endpointAddress);
            KnownTypesSerializerBehavior.Apply(factory.Endpoint);


            if (!string.IsNullOrEmpty(userName))
            {
                var id = EndpointIdentity.CreateUpnIdentity(userName);
                if (factory.Credentials != null)
                {
                    factory.Credentials.Windows.ClientCredential.UserName = userName;
                }
            }

            if (!string.IsNullOrEmpty(password) && factory.Credentials != null)
            {
                factory.Credentials.Windows.ClientCredential.Password = password;
            }
            // The certificate must be in the CurrentUser personal store before the lookup on the
            // next line, which finds it by subject name.
            X509CertificatesUtils.CreateInstallSelfSignedCertificate();
            factory.Credentials.ClientCertificate.SetCertificate(StoreLocation.CurrentUser, StoreName.My, X509FindType.FindBySubjectName, X509CertificatesUtils.PetsCertificateName);
            factory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust;
            //Added to avoid verification of service certificate revocation list
            factory.Credentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;
            // Chain trust is checked against the CurrentUser location, the same location the
            // client certificate is placed in.
            factory.Credentials.ServiceCertificate.Authentication.TrustedStoreLocation = StoreLocation.CurrentUser;
            return factory;
        }

        /// <summary>
        /// The three sizes are passed straight to the binding, while the string quota and all four
        /// timeouts are fixed, the timeouts sharing one value.
        /// </summary>
        private static NetTcpBinding LessLimitedNewNetTcpBinding(int MaxReceivedMessageSize, int MaxBufferSize, int MaxBufferPoolSize)
        {
            return new NetTcpBinding
            {
                MaxReceivedMessageSize = MaxReceivedMessageSize,
                MaxBufferSize = MaxBufferSize,
                MaxBufferPoolSize = MaxBufferPoolSize,
                ReaderQuotas = { MaxStringContentLength = Int32.MaxValue },
                CloseTimeout = RemoteTestSetPluginManager.Timeout,
                OpenTimeout = RemoteTestSetPluginManager.Timeout,
                SendTimeout = RemoteTestSetPluginManager.Timeout,
                ReceiveTimeout = RemoteTestSetPluginManager.Timeout
            };
        }

        #endregion
    }
}
