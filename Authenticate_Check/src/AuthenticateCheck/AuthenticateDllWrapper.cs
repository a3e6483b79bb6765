/*
 * Loads the authentication engine's native library from a given path, binds six of its exports to
 * delegates, and starts an engine session in the constructor, so the public queries all share one
 * handle. Each query checks that the session started and calls the native export. On a zero (SOk)
 * result, it walks the returned unmanaged structures with Marshal and fills managed lists supplied
 * by the caller. The static GetActionList and GetSetList helpers then split the packed string
 * buffers those structures point to. Dispose ends the session before freeing the library; after
 * that every query throws the not-initialized error.
 */
using Intel.Security;
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;

namespace AuthenticateCheck
{
    public class AuthenticateDllWrapper : IDisposable
    {
        /// <summary>
        /// Status codes returned as uint by the native exports; only SOk (zero) is treated as
        /// success in this class, and every other value is handed back to the caller unchanged.
        /// </summary>
        public enum MfaReturnValue : uint
        {
            SOk = 0x00000000,
            SFalse = 0x00000001,
            SOperationInapplicable = 0x20000004,
            SystemError = 0xA0000031,
            PolicyError = 0xA0000032,
            PolicySignatureError = 0xA0000033,
            NotImplementedError = 0xA0000034,
            InvalidParameterError = 0xA0000035,
            InsufficientBufferError = 0xA0000036,
            AlreadyEnrolledError = 0xA0000037,
            EnrollmentError = 0xA0000038,
            EnrollmentPinError = 0xA0000039,
            EnrollmentLimitReachedError = 0xA0000040,
            NotEnrolledError = 0xA0000041,
            AdministrationDataError = 0xA0000042,
            TooManyHandles = 0xA0000043,
            AdministrationOperationError = 0xA0000044,
            AdminCredentialAlreadySet = 0xA0000045,
            AdminCredentialNotSet = 0xA0000046,
            SignatureVerificationFailed = 0xA0000047,
            CurrentlyBusy = 0xA0000048,
            SetCertificateError = 0xA0000049,
            PolicyNotSetError = 0xA0000050,
            AuthenticationError = 0xA0000051,
            UnsupportedFactor = 0xA0000052,
            FactorNotPreEnrolled = 0xA0000053,
            ImproperUser = 0xA0000055,
            ExternalFactorError = 0xA0000056,
        }

        /// <summary>
        /// Layout read from the pointer GetUsers receives: usernames points to an array of numUsers
        /// pointers, each to a null-terminated ANSI string.
        /// </summary>
        public struct Users
        {
            public uint numUsers;
            public IntPtr usernames;
        }

        /// <summary>
        /// Header read by GetPolicyFactorsData; factorData is stepped through numFactors times at
        /// Marshal.SizeOf(FactorsData) strides, so field order and types here must match the native
        /// layout.
        /// </summary>
        public struct PolicyFactorsData
        {
            public uint version;

            [MarshalAs(UnmanagedType.LPStr)]
            public string user;                 // sid

            public uint numFactors;
            public IntPtr factorData;           // array of FactorsData[numFactors]
        }

        public struct FactorsData
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string factorDeclarationName;  // Intel® Authenticate factor declaration name, i.e. PtdFactor_Decl

            [MarshalAs(UnmanagedType.LPStr)]
            public string factorDefinitionName;   // Intel® Authenticate factor definition name, i.e. SecureFp

            /// <summary>
            /// With default struct marshalling each bool maps to a 4-byte Win32 BOOL, which is part
            /// of the stride used to step through factorData.
            /// </summary>
            public bool isSupported;
            public bool isEnrolled;
            public IntPtr actionNames;                // actionNames points to consecutive null-terminated ascii strings, an empty string is last
        }

        /// <summary>
        /// Only numSets and setData are read by GetPolicyActionFactorsData2; the other fields stay
        /// declared so that the offsets of those two line up with the native structure.
        /// </summary>
        public struct PolicyActionFactorsData2
        {
            public uint version;
            public uint numFactors;
            public IntPtr factorData;
            public uint numSets;
            public IntPtr setData;            // array of SetData[numSets]
            public uint numProperties;
            public IntPtr properties;
        }

        /// <summary>
        /// Holds a single pointer, so Marshal.SizeOf(SetData) equals IntPtr.Size and is used as the
        /// stride between sets.
        /// </summary>
        public struct SetData
        {
            public IntPtr factorNames;         // factorNames is a pointer to a vector of '\0' (empty) delimited strings, factorNames[0] -> 'factor name1\0factor name2\0...\0\0'
        }

        [DllImport("Kernel32.dll")]
        private static extern IntPtr LoadLibrary(string path);
        [DllImport("Kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
        [DllImport("Kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Managed signatures for the exports; each ref IntPtr parameter receives a pointer that
        /// the wrapper then reads with PtrToStructure.
        /// </summary>
        private delegate uint InitializeMfaDelegate(ref IntPtr mfaHandle);
        private delegate uint FinalizeMfaDelegate(IntPtr mfaHandle);
        private delegate uint CheckPolicyIsInstalledDelegate(IntPtr mfaHandle);
        private delegate uint GetPolicyActionFactorsData2Delegate(IntPtr mfaHandle, string action, string user, ref IntPtr policyActionFactorsData2Ptr);
        private delegate uint GetPolicyFactorsDataDelegate(IntPtr mfaHandle, string user, ref IntPtr policyFactorsData);
        private delegate uint GetUsersDelegate(IntPtr hMfa, ref IntPtr usersData);

        /// <summary>
        /// True only after InitializeMfa returned SOk; it gates every public query and decides
        /// whether Dispose calls FinalizeMfa.
        /// </summary>
        private bool _isMfaInitialized;

        InitializeMfaDelegate DInitializeMfa;
        FinalizeMfaDelegate DFinalizeMfa;
        CheckPolicyIsInstalledDelegate DCheckPolicyIsInstalled;
        GetPolicyActionFactorsData2Delegate DGetPolicyActionFactorsData2;
        GetPolicyFactorsDataDelegate DGetPolicyFactorsData;
        GetUsersDelegate DGetUsers;

        /// <summary>
        /// Set by LoadLibrary and reset to zero in Dispose, so a second Dispose skips FreeLibrary.
        /// </summary>
        IntPtr _hModule = IntPtr.Zero;
        IntPtr _mfaHandle = IntPtr.Zero;

        public AuthenticateDllWrapper(string dllPath)
        {
            SafeCode.TestAnyProcess(dllPath, null, false, true);
            _hModule = LoadLibrary(dllPath);

            // Exports are resolved by name; if one is absent, GetProcAddress yields zero and
            // GetDelegateForFunctionPointer throws, so the constructor fails before InitializeMfa
            // is ever called.
            IntPtr p = GetProcAddress(_hModule, "InitializeMfa");
            DInitializeMfa = Marshal.GetDelegateForFunctionPointer<InitializeMfaDelegate>(p);

            p = GetProcAddress(_hModule, "FinalizeMfa");
            DFinalizeMfa = Marshal.GetDelegateForFunctionPointer<FinalizeMfaDelegate>(p);

            p = GetProcAddress(_hModule, "CheckPolicyIsInstalled");
            DCheckPolicyIsInstalled = Marshal.GetDelegateForFunctionPointer<CheckPolicyIsInstalledDelegate>(p);

            p = GetProcAddress(_hModule, "GetPolicyActionFactorsData2");
            DGetPolicyActionFactorsData2 = Marshal.GetDelegateForFunctionPointer<GetPolicyActionFactorsData2Delegate>(p);

            p = GetProcAddress(_hModule, "GetPolicyFactorsData");
            DGetPolicyFactorsData = Marshal.GetDelegateForFunctionPointer<GetPolicyFactorsDataDelegate>(p);

            p = GetProcAddress(_hModule, "GetUsers");
            DGetUsers = Marshal.GetDelegateForFunctionPointer<GetUsersDelegate>(p);
            // An exception from the native initializer leaves _isMfaInitialized false instead of
            // failing the constructor, so the object still exists and later queries throw the
            // not-initialized error.
            try
            {
                _isMfaInitialized = (InitializeMfa(ref _mfaHandle) == (uint)MfaReturnValue.SOk);
            }
            catch
            {
                //Platform does not support MFA
            }
        }

        private uint InitializeMfa(ref IntPtr mfaHandle)
        {
            return DInitializeMfa(ref mfaHandle);
        }

        private uint FinalizeMfa(IntPtr mfaHandle)
        {
            return DFinalizeMfa(mfaHandle);
        }

        /// <summary>
        /// Returns the raw engine code without interpreting it.
        /// </summary>
        public uint CheckPolicyIsInstalled()
        {
            if (!_isMfaInitialized)
            {
                throw new Exception(Properties.Resources.AuthenticateNotInitializedError);
            }
            return DCheckPolicyIsInstalled(_mfaHandle);
        }

        /// <summary>
        /// Appends to the caller's list rather than replacing it, and leaves it untouched on a
        /// non-SOk code. Example: numUsers 2 in a 64-bit process reads the name pointers at
        /// usernames+0 and usernames+8.
        /// </summary>
        public uint GetUsers(List<string> users)
        {
            if (!_isMfaInitialized)
            {
                throw new Exception(Properties.Resources.AuthenticateNotInitializedError);
            }

            IntPtr p = IntPtr.Zero;
            uint ret = DGetUsers(_mfaHandle, ref p);
            if (ret == (uint)MfaReturnValue.SOk)
            {
                Users userInfo = (Users)Marshal.PtrToStructure(p, typeof(Users));

                for (int n = 0; n < (int)userInfo.numUsers; n++)
                {
                    //Get the correct pointer to the right location
                    string username = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(IntPtr.Add(userInfo.usernames, n * IntPtr.Size)));
                    users.Add(username);
                }
            }

            return ret;
        }

        /// <summary>
        /// A null or empty user is replaced by the fixed SID before the initialization check, which
        /// is what lets UpdateAuthenticateActions pass null. Each FactorsData is copied out at
        /// offset i * Marshal.SizeOf(FactorsData), but its actionNames field is still a raw pointer
        /// that GetActionList reads afterwards.
        /// </summary>
        public uint GetPolicyFactorsData(string user, List<FactorsData> factorsData)
        {
            if (string.IsNullOrEmpty(user))
            {
                user = GetDummyUserSid();
            }

            if (!_isMfaInitialized)
            {
                throw new Exception(Properties.Resources.AuthenticateNotInitializedError);
            }

            IntPtr p = IntPtr.Zero; // PolicyFactorsData
            uint ret = DGetPolicyFactorsData(_mfaHandle, user, ref p);
            if (ret == (uint)MfaReturnValue.SOk)
            {
                PolicyFactorsData fd = (PolicyFactorsData)Marshal.PtrToStructure(p, typeof(PolicyFactorsData));
                for (int i = 0; i < (int)fd.numFactors; i++)
                {
                    FactorsData factor = (FactorsData)Marshal.PtrToStructure(IntPtr.Add(fd.factorData, i * Marshal.SizeOf(typeof(FactorsData))), typeof(FactorsData));
                    factorsData.Add(factor);
                }
            }

            return ret;
        }

        /// <summary>
        /// Walks each factor's actionNames buffer one ANSI string at a time, advancing past the
        /// string and its terminator until an empty string marks the end; names are merged across
        /// factors without duplicates, in first-seen order. Example: 'Logon\0Unlock\0\0' reads
        /// Logon (next offset 6), Unlock (next offset 13), then an empty string at 13 that stops
        /// the loop.
        /// </summary>
        public static void GetActionList(List<AuthenticateDllWrapper.FactorsData> factors, out List<string> action)
        {
            action = new List<string>();
            foreach (var factor in factors)
            {
                var start = factor.actionNames;
                string s;
                do
                {
                    s = Marshal.PtrToStringAnsi(start);
                    start = start + s.Length + 1; //Since the strings are null delimited, we gotta add one
                    if (s.Length == 0)
                    {
                        //This denotes the end of the list
                        break;
                    }

                    if (!action.Contains(s))
                    {
                        action.Add(s);
                    }
                } while (true);
            }
        }

        /// <summary>
        /// Same walk as GetActionList over one set's factorNames, but it keeps duplicates and
        /// order. Example: 'SecureFP\0PtdFactor\0\0' yields SecureFP then PtdFactor.
        /// </summary>
        public static void GetSetList(AuthenticateDllWrapper.SetData set, out List<string> data)
        {
            var start = set.factorNames;
            data = new List<string>();
            string s;
            do
            {
                s = Marshal.PtrToStringAnsi(start);
                start = start + s.Length + 1; //Since the strings are null delimited, we gotta add one
                if (s.Length == 0)
                {
                    //This denotes the end of the list
                    break;
                }

                data.Add(s);
            } while (true);
        }

        /// <summary>
        /// The result is read only when the call returns SOk; otherwise `sets` stays empty, so
        /// callers relying on `sets` should check the returned value.
        /// </summary>
        public uint GetPolicyActionFactorsData2(string action, out List<SetData> sets)
        {
            if (!_isMfaInitialized)
            {
                throw new Exception(Properties.Resources.AuthenticateNotInitializedError);
            }

            sets = new List<SetData>();
            PolicyActionFactorsData2 pData;
            IntPtr p = IntPtr.Zero;

            // Unlike GetPolicyFactorsData, this always queries with the fixed SID and never takes
            // a caller-given user.
            var user = GetDummyUserSid();
            uint ret = DGetPolicyActionFactorsData2(_mfaHandle, action, user, ref p);
            if (ret != (uint)MfaReturnValue.SOk)
            {
                return ret;
            }
            pData = (PolicyActionFactorsData2)Marshal.PtrToStructure(p, typeof(PolicyActionFactorsData2));

            // Set i is read at setData + i * IntPtr.Size; for example, the third set in a 64-bit
            // process starts at offset 16.
            for (int i = 0; i < pData.numSets; i++)
            {
                var setDataPtr = IntPtr.Add(pData.setData, i * Marshal.SizeOf(typeof(SetData)));
                sets.Add((SetData)Marshal.PtrToStructure(setDataPtr, typeof(SetData)));
            }

            return ret;
        }

        /// <summary>
        /// Returns the same constant SID string on every call.
        /// </summary>
        private string GetDummyUserSid()
        {
            return "S-1-5-21-0000000000-0000000000-0000000000-000000";
        }

        /// <summary>
        /// The flag is cleared before FinalizeMfa so a repeated Dispose cannot finalize twice, and
        /// finalizing comes before FreeLibrary because the delegate points into the loaded module.
        /// </summary>
        public void Dispose()
        {
            // Must finalize the Intel® Authenticate engine
            if (_isMfaInitialized)
            {
                _isMfaInitialized = false;
                FinalizeMfa(_mfaHandle);
            }

            // Then free the engine's library
            if (_hModule != IntPtr.Zero)
            {
                FreeLibrary(_hModule);
                _hModule = IntPtr.Zero;
            }
        }
    }
}
