// Stand-in for the Intel-SA-00086 discovery library, which asks the ME firmware over HECI whether
// it is exposed to the INTEL-SA-00086 vulnerabilities. Here the answer comes from the platform
// described for the PlatformDetection stand-in: no ME driver gives HECI_NOT_INSTALLED, else its
// "Sa00086Risk" value (a risks name), else DISCOVERY_UNKNOWN.
using System;
using PlatformDetection;

namespace DiscoveryTool
{
    public static class BizLogic
    {
        public enum risks
        {
            UNSET,
            NOTVULNERABLE,
            DISCOVERY_VULNERABLE_PATCHED,
            DISCOVERY_UNKNOWN,
            HECI_NOT_INSTALLED,
            HECI_ERROR,
            DISCOVERY_VULNERABLE_NOT_PATCHED,
        }

        public static risks AssessRisk()
        {
            if (!string.Equals(PlatformState.Query("MeiInstalled"), "true", StringComparison.OrdinalIgnoreCase))
            {
                return risks.HECI_NOT_INSTALLED;
            }
            risks risk;
            return Enum.TryParse(PlatformState.Query("Sa00086Risk"), out risk) ? risk : risks.DISCOVERY_UNKNOWN;
        }
    }
}
