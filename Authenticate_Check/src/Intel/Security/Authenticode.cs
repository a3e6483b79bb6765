using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Intel.Security
{
    /// <summary>
    /// Intel Security provided class for verifying Intel software files.
    /// </summary>
    public class Authenticode
    {
        public static readonly string IntelSmartConnectHash = "5CC4A7D43138BF8FC86CA9107E9753B0228EBDD6";
        public static readonly string IntelConnectCenterHash = "4AB584BBF4C1A1E6DE0CF085583E8EC8EF4C36C7";
        //all hashes on all certificates
        public static readonly List<string> IntelSigningHashes = new List<string>
            { "E8A09EDC50BCD1CD4FCA5D0C3822B9F584067A8B", "c442d3bdf3d1bf5173cdb1b0ec361ea7d684c6bd", "80ca07469095c33d1a110362ad1d1a81f1f20114" };

        /// <summary>
        /// Thumbprints trusted by callers of VerifyFileSignatureThumbprints. They are matched
        /// case-insensitively through ThumbsComparer, so mixed case is fine.
        /// </summary>
        public static readonly List<string> IntelSigningThumbs = new List<string>
        {
            "\u200E924B357FC7B9D8C9D26E41D4AF4DC6C4BABE90E5",
            "7ea2490df8ea1f80134498caf93dde770c4e195a",
            "addcb95b146c2e7742f16e22854faa059d5cb87d406ec85ef7486694a03d6c84",
            "d92bf8e9fa867dbd8b794c6a49e6ff1fcfac71f3d7f4ae55bb9587eb24ac6489",
            "E8A09EDC50BCD1CD4FCA5D0C3822B9F584067A8B"
        };

        #region Native Code Defs

        /// <summary>
        /// Values mirror the WinTrust header constants. DwProvFlags takes the WTD_*_CHECK and URL
        /// retrieval flags, while FdwRevocationChecks takes the WTD_REVOKE_* values.
        /// </summary>
        const uint WTD_REVOCATION_CHECK_CHAIN = 0x00000040;
        const uint WTD_CACHE_ONLY_URL_RETRIEVAL   = 0x00001000;
        const uint WTD_STATEACTION_IGNORE = 0x00000000;
        const uint WTD_UI_NONE = 0x00000002;
        const uint WTD_UICONTEXT_EXECUTE = 0x00000000;
        const uint WTD_CHOICE_FILE = 0x00000001;
        const uint WTD_REVOKE_NONE = 0x00000000;
        const uint WTD_REVOCATION_CHECK_NONE = 0x00000010;
        const uint WTD_REVOKE_WHOLECHAIN = 0x00000001;

        const uint WSS_VERIFY_SPECIFIC = 0x00000001;
        const uint WSS_GET_SECONDARY_SIG_COUNT = 0x00000002;

        private static Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00aac56b-cd44-11d0-8cc2-00c04fc295ee}");

        /// <summary>
        /// Field order must match the native struct exactly. LPTStr follows CharSet.Auto on the
        /// import, so the path is passed as Unicode on Windows NT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct WINTRUST_FILE_INFO : IDisposable
        {
            public UInt32 CbStruct;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string PcwszFilePath;
            public IntPtr HFile;
            public IntPtr PgKnownSubject;
            /// <summary>
            /// Frees the subject GUID only when one was allocated. Callers here always leave it
            /// zero.
            /// </summary>
            public void Dispose()
            {
                if (IntPtr.Zero != this.PgKnownSubject)
                {
                    Marshal.DestroyStructure(this.PgKnownSubject, typeof(Guid));
                    Marshal.FreeHGlobal(this.PgKnownSubject);
                }
            }
        };

        //Microsoft's structure in Win32 is horrible.  The single field,
        //WINTRUST_FILE_INFO, is actually a union of five different structure
        //pointers.  In this case, since we're checking for a file trust,
        //WINTRUST_FILE_INFO is the only field we need.
        [StructLayout(LayoutKind.Sequential)]
        struct WINTRUST_DATA : IDisposable
        {
            public UInt32 CbStruct;
            public IntPtr PPolicyCallbackData;
            public IntPtr PSipClientData;
            public UInt32 DwUiChoice;
            public UInt32 FdwRevocationChecks;
            public UInt32 DwUnionChoice;
            public IntPtr PFile;
            public UInt32 DwStateAction;
            public IntPtr HWvtStateData;
            public IntPtr PwszUrlReference;
            public UInt32 DwProvFlags;
            public UInt32 DwUiContext;

            /// <summary>
            /// Reads the file info back from PFile to release what it owns, then frees PFile
            /// itself. This is valid only after PFile was allocated and filled.
            /// </summary>
            public void Dispose()
            {
                //Free file info structure stored in PFile
                if (WTD_CHOICE_FILE == this.DwUnionChoice)
                {
                    WINTRUST_FILE_INFO wToken = new WINTRUST_FILE_INFO();
                    Marshal.PtrToStructure(this.PFile, wToken);
                    wToken.Dispose();
                    Marshal.DestroyStructure(this.PFile, typeof(WINTRUST_FILE_INFO));
                    Marshal.FreeHGlobal(this.PFile);
                }
            }
        }

        /// <summary>
        /// Same layout as WINTRUST_DATA plus a trailing pSignatureSettings, which WinVerifyTrust
        /// reads only when CbStruct covers it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct WINTRUST_DATA_VER_6_2 : IDisposable
        {
            public UInt32 CbStruct;
            public IntPtr PPolicyCallbackData;
            public IntPtr PSipClientData;
            public UInt32 DwUiChoice;
            public UInt32 FdwRevocationChecks;
            public UInt32 DwUnionChoice;
            public IntPtr PFile;
            public UInt32 DwStateAction;
            public IntPtr HWvtStateData;
            public IntPtr PwszUrlReference;
            public UInt32 DwProvFlags;
            public UInt32 DwUiContext;
            public IntPtr pSignatureSettings;


            public void Dispose()
            {
                //Free file info structure stored in PFile
                if (WTD_CHOICE_FILE == this.DwUnionChoice)
                {
                    WINTRUST_FILE_INFO wToken = new WINTRUST_FILE_INFO();
                    Marshal.PtrToStructure(this.PFile, wToken);
                    wToken.Dispose();
                    Marshal.DestroyStructure(this.PFile, typeof(WINTRUST_FILE_INFO));
                    Marshal.FreeHGlobal(this.PFile);
                }
            }
        }

        /// <summary>
        /// With WSS_GET_SECONDARY_SIG_COUNT, WinVerifyTrust writes the number of secondary
        /// signatures into cSecondarySigs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_SIGNATURE_SETTINGS
        {
            public uint cbStruct;
            public uint dwIndex;
            public uint dwFlags;
            public uint cSecondarySigs;
            public uint dwVerifiedSigIndex;
            public IntPtr pCryptoPolicy;
        };

        private static class NativeMethods
        {
            [DllImport("Wintrust.dll", CharSet = CharSet.Auto, SetLastError = true)]
            internal static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWVTData);
        };
        #endregion

        /// <summary>
        /// True only when the primary signature verifies and no secondary signature exists. Any
        /// failure or exception yields false.
        /// </summary>
        private static bool VerifyFileIsSignedBySingleCertificate(string fileName)
        {
            IntPtr pGUIDData = IntPtr.Zero;
            IntPtr pWVTData = IntPtr.Zero;
            IntPtr pSigSettings = IntPtr.Zero;
            try
            {
                //Allocate memory for the GUID structure as an unmanaged pointer.
                pGUIDData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));

                // Allocate memory for the WINTRUST_DATA structure.
                pWVTData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA_VER_6_2)));

                //Create an instance of the WINTRUST_FILE_INFO structure.
                WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO
                {
                    PcwszFilePath = fileName,
                    PgKnownSubject = IntPtr.Zero,
                    HFile = IntPtr.Zero,
                    CbStruct = (UInt32)Marshal.SizeOf(typeof(WINTRUST_DATA_VER_6_2))
                };

                WINTRUST_DATA_VER_6_2 wvtData = new WINTRUST_DATA_VER_6_2()
                {
                    CbStruct = (UInt32)Marshal.SizeOf(typeof(WINTRUST_DATA_VER_6_2)),
                    DwProvFlags = WTD_REVOCATION_CHECK_CHAIN,
                    DwStateAction = WTD_STATEACTION_IGNORE,
                    DwUiChoice = WTD_UI_NONE,
                    DwUiContext = WTD_UICONTEXT_EXECUTE,
                    DwUnionChoice = WTD_CHOICE_FILE,
                    FdwRevocationChecks = WTD_REVOKE_NONE,
                    HWvtStateData = IntPtr.Zero,
                    PFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO))),
                    PPolicyCallbackData = IntPtr.Zero,
                    PSipClientData = IntPtr.Zero,
                    PwszUrlReference = IntPtr.Zero,
                    pSignatureSettings = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_SIGNATURE_SETTINGS)))
                };

                // Kept in a local so the finally block can free it, because the wvtData copy is
                // out of reach there.
                pSigSettings = wvtData.pSignatureSettings;

                WINTRUST_SIGNATURE_SETTINGS sigSettings = new WINTRUST_SIGNATURE_SETTINGS
                {
                    cbStruct = (uint) Marshal.SizeOf(typeof(WINTRUST_SIGNATURE_SETTINGS)),
                    dwFlags = WSS_GET_SECONDARY_SIG_COUNT,
                    dwIndex = 0,
                    cSecondarySigs = 0,
                    dwVerifiedSigIndex = 0,
                    pCryptoPolicy = IntPtr.Zero
                };

                //Marshal the structures to a native data structure.
                Marshal.StructureToPtr(fileInfo, wvtData.PFile, false);
                Marshal.StructureToPtr(WINTRUST_ACTION_GENERIC_VERIFY_V2, pGUIDData, true);
                Marshal.StructureToPtr(wvtData, pWVTData, true);
                Marshal.StructureToPtr(sigSettings, wvtData.pSignatureSettings, false);

                // Call WinVerifyTrust to verify the signature of the file.
                if ((NativeMethods.WinVerifyTrust(IntPtr.Zero, pGUIDData, pWVTData) == 0))
                {
                    // Read back from unmanaged memory, because the managed sigSettings copy is not
                    // updated by the call. Zero secondary signatures means exactly one signature.
                    return ((WINTRUST_SIGNATURE_SETTINGS)Marshal.PtrToStructure(wvtData.pSignatureSettings, typeof(WINTRUST_SIGNATURE_SETTINGS))).cSecondarySigs == 0;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                //Free the Unmanaged memory to prevent memory leaks.
                if (IntPtr.Zero != pGUIDData)
                {
                    Marshal.FreeHGlobal(pGUIDData);
                }
                if (IntPtr.Zero != pWVTData)
                {
                    Marshal.FreeHGlobal(pWVTData);
                }
                if (IntPtr.Zero != pSigSettings)
                {
                    Marshal.FreeHGlobal(pSigSettings);
                }
            }
        }

        /// <summary>
        /// Verifies the trustfullness of the file.
        /// For perfomance reasons there is also a check whether the file
        ///  is multisigned. In that case the trustfullness is not verified.
        /// </summary>
        /// <param name="fileName">Filename, which is to be checked.</param>
        /// <param name="enforceCRLCheck">If set to <c>true</c> the CRL will be checked through the chain.</param>
        /// <param name="checkOnline">If set to <c>true</c> a CRL check will be carried out agains internet server.</param>
        /// <exception cref="ArgumentException">filename is invalid.</exception>
        /// <returns>
        /// True if the file is signed with one signing certificate
        /// and the file is signed with a certificate authorized by the authority and not invalidated.
        /// False of the file is not signed with one certificate or the certificate is invalid
        ///  or was not authorized by the authority.
        /// </returns>
        public static bool VerifyFileTrust(string fileName, bool enforceCRLCheck, bool checkOnline = true)
        {
            // Checked before expansion, so a null or empty name throws instead of being passed to
            // WinTrust.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException();
            }

            // Lets callers pass paths such as %ProgramFiles%\x.exe. Unknown variables are left as
            // written.
            fileName = Environment.ExpandEnvironmentVariables(fileName);

            // The signature count query needs version 6.2 or later. On older systems the
            // single-signature check is skipped and only full verification runs.
            if (Environment.OSVersion.Version >= new Version(6, 2)
                && !VerifyFileIsSignedBySingleCertificate(fileName))
            {
                return false;
            }

            IntPtr pGUIDData = IntPtr.Zero;
            IntPtr pWVTData = IntPtr.Zero;

            try
            {
                //Allocate memory for the GUID structure as an unmanaged pointer.
                pGUIDData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));

                // Allocate memory for the WINTRUST_DATA structure.
                pWVTData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));

                //Create an instance of the WINTRUST_FILE_INFO structure.
                WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO
                {
                    PcwszFilePath = fileName,
                    PgKnownSubject = IntPtr.Zero,
                    HFile = IntPtr.Zero,
                    CbStruct = (UInt32)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO))
                };

                WINTRUST_DATA wvtData = new WINTRUST_DATA()
                {
                    CbStruct = (UInt32)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    DwProvFlags = WTD_REVOCATION_CHECK_CHAIN | WTD_CACHE_ONLY_URL_RETRIEVAL,
                    DwStateAction = WTD_STATEACTION_IGNORE,
                    DwUiChoice = WTD_UI_NONE,
                    DwUiContext = WTD_UICONTEXT_EXECUTE,
                    DwUnionChoice = WTD_CHOICE_FILE,
                    FdwRevocationChecks = WTD_REVOKE_NONE,
                    HWvtStateData = IntPtr.Zero,
                    PFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO))),
                    PPolicyCallbackData = IntPtr.Zero,
                    PSipClientData = IntPtr.Zero,
                    PwszUrlReference = IntPtr.Zero,
                };
                // Online mode checks revocation for the whole chain. Network retrieval is allowed
                // only if internet is confirmed or enforceCRLCheck forces it; otherwise it stays
                // cache-only.
                if (checkOnline)
                {
                    if (NetworkAccessibility.Instance.IsInternetAvailable() || enforceCRLCheck)
                    {
                        wvtData.DwProvFlags = WTD_REVOCATION_CHECK_CHAIN;
                    }
                    wvtData.FdwRevocationChecks = WTD_REVOKE_WHOLECHAIN;
                }

                //Marshal the structures to a native data structure.
                Marshal.StructureToPtr(fileInfo, wvtData.PFile, false);
                Marshal.StructureToPtr(WINTRUST_ACTION_GENERIC_VERIFY_V2, pGUIDData, true);
                Marshal.StructureToPtr(wvtData, pWVTData, true);

                // Call WinVerifyTrust to verify the signature of the file.
                return (NativeMethods.WinVerifyTrust(IntPtr.Zero, pGUIDData, pWVTData) == 0);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                //Free the Unmanaged memory to prevent memory leaks.
                if (IntPtr.Zero != pGUIDData)
                {
                    Marshal.FreeHGlobal(pGUIDData);
                }
                if (IntPtr.Zero != pWVTData)
                {
                    Marshal.FreeHGlobal(pWVTData);
                }
            }
        }

        /// <summary>
        /// Gets the structure detailing the signature and the certificate chain.
        /// </summary>
        /// <param name="fileName">Filename, which is to be checked.</param>
        /// <param name="enforceCRLCheck">If set to <c>true</c> the CRL will be checked through the chain.</param>
        /// <returns>FileCertInfo with filled information.
        /// If the file is not signed or the filename is invalid, the FileCertInfo is empty.
        /// </returns>
        public static FileCertInfo GetFileSignature(string fileName, bool enforceCRLCheck)
        {
            fileName = Environment.ExpandEnvironmentVariables(fileName);
            FileCertInfo fileCertInfo = new FileCertInfo();
            if (File.Exists(fileName))
            {
                fileCertInfo.FileExist = true;
                try
                {
                    // Certificate details are read only after the trust check passes. Otherwise
                    // IsSign stays false and the string fields stay null.
                    if (VerifyFileTrust(fileName, enforceCRLCheck))
                    {
                        fileCertInfo.IsSign = true;

                        // CreateFromSignedFile yields the signer certificate. It is wrapped so
                        // that Subject and Thumbprint are available.
                        X509Certificate2 cert2 = new X509Certificate2(X509Certificate.CreateFromSignedFile(fileName));

                        fileCertInfo.Subject = cert2.Subject;
                        fileCertInfo.SubjectThumbprint = cert2.Thumbprint;

                        X509Chain(cert2, fileCertInfo);
                        fileCertInfo.FileHash = GetFileHash(fileName);
                    }
                }
                catch
                {
                    // Fields already set before the exception are kept, but IsSign is cleared.
                    fileCertInfo.IsSign = false;
                }
            }
            else
            {
                fileCertInfo.FileExist = false;
            }

            return fileCertInfo;
        }

        private static string GetFileHash(string fileName)
        {
            try
            {
                // Uses a 1 MiB read buffer. The hex output is uppercase byte pairs joined by
                // hyphens, so 32 SHA-256 bytes give a 95-character string such as "0A-1B-...". Any
                // I/O failure returns null.
                using (BufferedStream bs = new BufferedStream(File.OpenRead(fileName), 1048576))
                {
                    using (SHA256Managed sha = new SHA256Managed())
                    {
                        return BitConverter.ToString(sha.ComputeHash(bs));
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            
        }

        /// <summary>
        /// Fills RootThumbprint and the partial-chain flag. Revocation is not checked here because
        /// VerifyFileTrust already covers it.
        /// </summary>
        private static bool X509Chain(X509Certificate2 cert, FileCertInfo fileCertInfo)
        {
            // The first attempt builds the chain with the machine context.
            X509Chain x509Chain = new X509Chain(true)
            {
                ChainPolicy =
                {
                    RevocationMode = X509RevocationMode.NoCheck
                }
            };

            var valid = x509Chain.Build(cert);
            // A partial chain means no root was reached, so the build is retried once with the
            // user context.
            if (!valid && x509Chain.ChainStatus.Any(status => status.Status == X509ChainStatusFlags.PartialChain))
            {
                // otherwise, try again with built-in root certs, if nothing else worked
                x509Chain = new X509Chain(false)
                {
                    ChainPolicy =
                    {
                        RevocationMode = X509RevocationMode.NoCheck
                    }
                };
                valid = x509Chain.Build(cert);
            }

            try
            {
                // The last element is the root, or the topmost certificate reached. An empty chain
                // makes the index -1, which throws and leaves RootThumbprint null.
                fileCertInfo.RootThumbprint = x509Chain.ChainElements[x509Chain.ChainElements.Count-1].Certificate.Thumbprint;
            }
            catch
            {
                fileCertInfo.RootThumbprint = null;
            }
            // The flag is touched only when the chain is invalid. It becomes true only if every
            // status is PartialChain or NoError, meaning only a missing root stopped the build.
            if (!valid)
            {
                bool rootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat = true;
                foreach (X509ChainStatus chainStatus in x509Chain.ChainStatus)
                {
                    if (chainStatus.Status != X509ChainStatusFlags.PartialChain && chainStatus.Status != X509ChainStatusFlags.NoError)
                    {
                        rootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat = false;
                    }
                }
                fileCertInfo.RootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat =
                    rootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat;
            }


            // Releases the chain elements before returning. RootThumbprint was already copied out
            // as a string.
            x509Chain.Reset();

            return valid;
        }

        /// <summary>
        ///  Takes the thumbprint of the root in the certificate chain and determines
        ///  whether or not it's one of the ones belonging to Intel.
        /// </summary>
        /// <param name="fileName">Filename, which is to be checked.</param>
        /// <exception cref="ArgumentException">filename is invalid.</exception>
        /// <returns>Boolean indicating whether or not we have found an Intel certificate</returns>
        public static bool VerifyFileSignatureRootHash(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException();
            }

            // Compares the SHA-1 hash of the signing certificate itself, not of the chain root. An
            // unsigned file makes CreateFromSignedFile throw.
            string certThumbprint1 = X509Certificate.CreateFromSignedFile(fileName).GetCertHashString();

            foreach (string sig in IntelSigningHashes)
            {
                if (string.Equals(sig, certThumbprint1, StringComparison.InvariantCultureIgnoreCase))
                {
                    return VerifyFileTrust(fileName, false, false);
                }
            }
            return false;
        }

        /// <summary>
        ///  Takes the thumbprint of the root in the certificate chain,
        ///  its subject and the file name of what it's signing, then determines
        ///  whether or not it's one of the ones signed by Intel.
        /// </summary>
        /// <param name="fileName">Filename, which is to be checked.</param>
        /// <exception cref="ArgumentException">filename is invalid.</exception>
        /// <returns>Boolean indicating whether or not we have found an Intel certificate</returns>
        public static bool VerifyFileSignatureThumbprints(string fileName, IEnumerable<string> thumbprints)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException();
            }

            //Validate the certificate chain
            X509Certificate2 cert = new X509Certificate2(X509Certificate.CreateFromSignedFile(fileName));
            X509Chain x509Chain = new X509Chain(true)
            {
                ChainPolicy =
                {
                    RevocationMode = X509RevocationMode.NoCheck
                }
            };
            // Imports certificates embedded in the signed file, so intermediates shipped with the
            // signature can complete the chain.
            x509Chain.ChainPolicy.ExtraStore.Import(fileName);
            var valid = x509Chain.Build(cert);
            if (!valid && x509Chain.ChainStatus.Any(status => status.Status == X509ChainStatusFlags.PartialChain)) 
            {                
                // otherwise, try again with built-in root certs, if nothing else worked
                x509Chain = new X509Chain(false)
                {
                    ChainPolicy =
                    {
                        RevocationMode = X509RevocationMode.NoCheck
                    }
                };
                // The new chain has an empty extra store, so the embedded certificates are
                // imported again.
                x509Chain.ChainPolicy.ExtraStore.Import(fileName);
                valid = x509Chain.Build(cert);
            }

            if (valid)
            {
                // Any chain element matching any given thumbprint is enough, whether it is the
                // signer, an intermediate or the root. An invalid chain never matches.
                return VerifyFileTrust(fileName, false, false)
                    && Enumerable.Intersect(x509Chain.ChainElements.Cast<X509ChainElement>().Select(e => e.Certificate.Thumbprint), thumbprints, new ThumbsComparer()).Any();
            }
            
            return false;
        }

    }

    /// <summary>
    /// Case-insensitive thumbprint equality, so lowercase list entries match the uppercase
    /// Thumbprint values.
    /// </summary>
    class ThumbsComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;
            return string.Equals(x, y, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Case-insensitive equality needs equal hashes for strings differing only in case. A
        /// constant hash guarantees that, at the cost of one shared bucket.
        /// </summary>
        public int GetHashCode(string t)
        {
            // cause Equals to be called for each value, can't use 't.GetHashCode()' here
            return 0;
        }
    }

}
