/*
 * Checks whether the current Windows identity belongs to the built-in role named by Privilege.
 */
using System;
using System.Security.Principal;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "VerifyUserPrivileges", Description = "Verifies Current User Privilege match with the given Privilege")]
    class TBVerifyUserPrivileges : ITestBlock
    {
        public string Privilege { get; set; }

        public TBVerifyUserPrivileges()
        {
        }

        public bool Exec(ref  IResultLogger logger)
        {
            logger.LogAction("Verifying If current user has {0} privileges",Privilege);
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            // Privilege must match a WindowsBuiltInRole member name exactly, e.g. "Administrator".
            // Enum.Parse is case-sensitive and throws for unknown or null text, and this method
            // does not catch that exception.
            WindowsBuiltInRole role = (WindowsBuiltInRole)Enum.Parse(typeof(WindowsBuiltInRole), Privilege);
            if (principal.IsInRole(role))
            {
                logger.LogResult("Success");
                return true;
            }
            else
            {
                logger.LogResult("Fail");
                return false;
            }
        }
    }
}
