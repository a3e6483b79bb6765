using System;
using System.Collections.Generic;
using System.Reflection;

namespace Intel.Security
{
    /// <summary>
    /// Checks that the program and the files it loads carry a trusted Authenticode signature. A
    /// failure is reported through onError (message, caption); the flags decide whether it also
    /// ends the process or throws.
    /// </summary>
    public static class SafeCode
    {
        private const string CAPTION = "Security check";

        /// <summary>
        /// Tests the running program and each of the given files.
        /// </summary>
        public static bool TestSafeCode(List<string> files, Action<string, string> onError, bool exitOnFailure, bool throwOnFailure)
        {
            bool safe = TestAnyProcess(Assembly.GetEntryAssembly().Location, onError, exitOnFailure, throwOnFailure);
            foreach (string file in files)
            {
                safe &= TestAnyProcess(file, onError, exitOnFailure, throwOnFailure);
            }
            return safe;
        }

        /// <summary>
        /// Tests a native or managed file. A trust check that can't run counts as untrusted.
        /// </summary>
        public static bool TestAnyProcess(string filePath, Action<string, string> onError, bool exitOnFailure, bool throwOnFailure)
        {
            bool trusted;
            try
            {
                trusted = Authenticode.VerifyFileTrust(filePath, false, false);
            }
            catch (Exception)
            {
                trusted = false;
            }
            if (trusted)
            {
                return true;
            }
            return Fail("The file is not signed by a trusted publisher: " + filePath, onError, exitOnFailure, throwOnFailure);
        }

        /// <summary>
        /// Tests a .NET helper: it must be trusted and carry a strong name.
        /// </summary>
        public static bool TestDotNetHelperProcess(string filePath, Action<string, string> onError, bool exitOnFailure, bool throwOnFailure)
        {
            if (!TestAnyProcess(filePath, onError, exitOnFailure, throwOnFailure))
            {
                return false;
            }
            byte[] publicKey = AssemblyName.GetAssemblyName(filePath).GetPublicKey();
            if (publicKey != null && publicKey.Length > 0)
            {
                return true;
            }
            return Fail("The .NET file has no strong name: " + filePath, onError, exitOnFailure, throwOnFailure);
        }

        private static bool Fail(string message, Action<string, string> onError, bool exitOnFailure, bool throwOnFailure)
        {
            if (onError != null)
            {
                onError(message, CAPTION);
            }
            if (exitOnFailure)
            {
                Environment.Exit(-1);
            }
            if (throwOnFailure)
            {
                throw new UnauthorizedAccessException(message);
            }
            return false;
        }
    }
}
