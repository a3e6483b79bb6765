// Stand-in for System.DirectoryServices.AccountManagement.PrincipalContext (absent from Mono): it
// validates credentials against the local account store stand-in (libaccountstore, accountstore.c).
using System.Runtime.InteropServices;

namespace System.DirectoryServices.AccountManagement
{
    public class PrincipalContext
    {
        private const int LOGON32_LOGON_NETWORK = 3;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("accountstore")]
        private static extern bool LogonUser(string user, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("accountstore")]
        private static extern bool CloseHandle(IntPtr handle);

        public PrincipalContext(ContextType contextType)
        {
            ContextType = contextType;
        }

        public ContextType ContextType { get; }

        /// <summary>True when the store holds the account ("user" or "DOMAIN\user") with this password.</summary>
        public bool ValidateCredentials(string userName, string password)
        {
            var separator = userName.IndexOf('\\');
            var domain = separator < 0 ? null : userName.Substring(0, separator);
            var user = userName.Substring(separator + 1);
            if (!LogonUser(user, domain, password ?? string.Empty, LOGON32_LOGON_NETWORK, LOGON32_PROVIDER_DEFAULT, out var token))
                return false;
            CloseHandle(token);
            return true;
        }
    }
}
