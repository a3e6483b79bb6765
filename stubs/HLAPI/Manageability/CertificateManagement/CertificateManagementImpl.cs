// Stand-in for the AMT High Level API (HLAPI): certificates kept in the device as
// AMT_PublicKeyCertificate instances (InstanceID, X509Certificate in base64, Subject).
using System;
using HLAPI.Device;
using Intel.Manageability.Exceptions;
using System.Security.Cryptography.X509Certificates;

namespace Intel.Manageability.CertificateManagement
{
    internal class CertificateManagementImpl : ICertificateManagement
    {
        private const string Certificate = "AMT_PublicKeyCertificate";
        private readonly AmtDevice _device;

        public CertificateManagementImpl(AmtDevice device)
        {
            _device = device;
        }

        public void AddCertificate(X509Certificate2 certificate)
        {
            string blob = Convert.ToBase64String(certificate.RawData);
            if (_device.Find(Certificate, new[] { new CimSelector("X509Certificate", blob) }).Count > 0)
                throw new ManageabilityException("The certificate is already in the AMT store");
            var instance = new CimInstance(Certificate);
            instance["InstanceID"] = _device.NewHandle("Intel(r) AMT Certificate: Handle: ");
            instance["X509Certificate"] = blob;
            instance["Subject"] = certificate.Subject;
            _device.Add(instance);
        }
    }
}
