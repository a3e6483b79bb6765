/*
 * Holds the signing details gathered for one file and compares two such records. A looser match
 * accepts an equal leaf thumbprint and file hash in place of an equal root thumbprint when the
 * root could not be resolved.
 */
namespace Intel.Security
{
    public class FileCertInfo
    {
        public string Subject { get; set; }
        public string SubjectThumbprint { get; set; }
        public string FileHash { get; set; }
        public string RootThumbprint { get; set; }

        public bool IsSign { get; set; }

        public bool FileExist { get; set; }
        public bool IsCompromised { get; set; }

        /// <summary>
        /// When true on the receiver, the partial comparison lets root thumbprints differ, provided
        /// leaf thumbprint and file hash match.
        /// </summary>
        public bool RootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat { get; set; }

        public bool IsSignatureEqual(FileCertInfo fileCertInfo)
        {
            if (fileCertInfo == null)
            {
                return false;
            }
            return Subject == fileCertInfo.Subject && fileCertInfo.IsSign == IsSign && fileCertInfo.RootThumbprint == RootThumbprint;
        }

        private bool IsSignaturePartiallyEqual(FileCertInfo fileCertInfo)
        {
            if (fileCertInfo == null)
            {
                return false;
            }
            return Subject == fileCertInfo.Subject && fileCertInfo.IsSign == IsSign && ((RootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat && SubjectThumbprint == fileCertInfo.SubjectThumbprint && FileHash == fileCertInfo.FileHash) || fileCertInfo.RootThumbprint == RootThumbprint);
        }

        public bool IsSignaturePartiallyEqualAndUpdate(FileCertInfo fileCertInfo)
        {
            // A record lacking both hash and leaf thumbprint is filled from this one only when the
            // strict comparison already holds, so the partial check then compares the copied
            // values.
            if (fileCertInfo.FileHash == null && fileCertInfo.SubjectThumbprint == null && IsSignatureEqual(fileCertInfo))
            {
                fileCertInfo.SubjectThumbprint = SubjectThumbprint;
                fileCertInfo.FileHash = FileHash;
            }
            return IsSignaturePartiallyEqual(fileCertInfo);
        }

    }
}
