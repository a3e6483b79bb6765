using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Mono.Security.X509;
using X509Certificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;
using X509Store = System.Security.Cryptography.X509Certificates.X509Store;

namespace Utils
{
    /// <summary>
    /// The self-signed certificate the console presents to the agent, kept in the user's My store.
    /// </summary>
    public static class X509CertificatesUtils
    {
        public const string PetsCertificateName = "PETSClient";

        public static void CreateInstallSelfSignedCertificate()
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                if (store.Certificates.Find(X509FindType.FindBySubjectName, PetsCertificateName, false).Count > 0)
                {
                    return;
                }

                var key = new RSACryptoServiceProvider(2048);
                var builder = new X509CertificateBuilder(3)
                {
                    SerialNumber = Guid.NewGuid().ToByteArray(),
                    IssuerName = "CN=" + PetsCertificateName,
                    SubjectName = "CN=" + PetsCertificateName,
                    NotBefore = DateTime.UtcNow.AddDays(-1),
                    NotAfter = DateTime.UtcNow.AddYears(10),
                    SubjectPublicKey = key,
                    Hash = "SHA256"
                };
                var pfx = new PKCS12 { Password = PetsCertificateName };
                pfx.AddCertificate(new Mono.Security.X509.X509Certificate(builder.Sign(key)));
                pfx.AddPkcs8ShroudedKeyBag(key);
                store.Add(new X509Certificate2(pfx.GetBytes(), PetsCertificateName, X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.UserKeySet));
            }
        }
    }
}
