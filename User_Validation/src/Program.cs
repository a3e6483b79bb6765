using System;
using System.DirectoryServices.AccountManagement;
namespace User_Validation
{
    class Program
    {
        /// <summary>
        /// Return 0 = Success, 1 = Invalid Options or Credentials; 2 = General Error.
        /// Valid Options = User_Validation username "password"
        /// 
        /// username is required
        /// password can be blank
        /// </summary>
        static int Main(string[] args)
        {
            bool ValidUser;
            // A wrong argument count shares exit code 1 with rejected credentials.
            if (args.Length != 2) return 1;
            try
            {
                PrincipalContext pc = new PrincipalContext(ContextType.Machine);
                // Qualifies the name with the running user's domain; a blank password is passed
                // through unchanged.
                ValidUser = pc.ValidateCredentials(Environment.UserDomainName + "\\" + args[0], args[1]);
                if (ValidUser) return 0;
                return 1;
            }
            catch (Exception) 
            { return 2; }
        }
    }
}
