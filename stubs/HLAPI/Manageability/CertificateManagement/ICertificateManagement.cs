// Stand-in for the AMT High Level API (HLAPI): the AMT's certificate store.
using System.Security.Cryptography.X509Certificates;

namespace Intel.Manageability.CertificateManagement
{
    public interface ICertificateManagement
    {
        void AddCertificate(X509Certificate2 certificate);
    }
}
