using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Common {
    /// <summary>
    /// Reads the Authenticode signer certificate of a file.
    /// </summary>
    public static class SigningUtility {
        /// <summary>
        /// The signer certificate of a signed file, or null for an unsigned or unreadable file.
        /// </summary>
        public static X509Certificate2 GetSigner(string filePath) {
            try {
                return new X509Certificate2(X509Certificate.CreateFromSignedFile(filePath));
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// True when the file is signed by a certificate whose issuer contains one of the given
        /// names; otherwise info tells why not.
        /// </summary>
        public static bool verifyIssuer(string filePath, List<string> issuers, out string info) {
            info = null;
            X509Certificate2 signer = GetSigner(filePath);
            if (signer == null) {
                info = "File is not digitally signed: " + filePath;
                return false;
            }
            foreach (string issuer in issuers) {
                if (signer.Issuer.IndexOf(issuer, StringComparison.OrdinalIgnoreCase) >= 0) {
                    return true;
                }
            }
            info = "Unexpected signature issuer " + signer.Issuer + " on " + filePath;
            return false;
        }
    }
}
