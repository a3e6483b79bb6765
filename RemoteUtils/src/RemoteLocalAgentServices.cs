/*
 * Static, application-wide storage for a local agent version string and a boolean flag, with no
 * logic.
 */
#region

using ConfigCore.DataStructure.Entiteis;

#endregion

namespace RemoteUtils
{
    public static class RemoteLocalAgentServices
    {
        public static string LocalAgentVer { get; set; }
        public static bool FindingVer { get; set; }
    }
}
