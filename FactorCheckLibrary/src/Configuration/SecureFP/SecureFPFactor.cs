/*
 * Configuration for the SecureFP factor, holding two FingerprintConfig sections read from the
 * ProtectedFingerprint and SoftFingerprint elements; either one stays null when its element is
 * absent.
 */
using System.Xml.Serialization;
using FactorCheckLibrary.Configuration;


namespace FactorCheckLibrary.Configuration.SecureFP
{
    public class SecureFPFactor : Factor
    {
        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.SecureFP;
            }
        }

        [XmlElement("ProtectedFingerprint")]
        public FingerprintConfig ProtectedFingerprint;

        [XmlElement("SoftFingerprint")]
        public FingerprintConfig SoftFingerprint;
    }
}
