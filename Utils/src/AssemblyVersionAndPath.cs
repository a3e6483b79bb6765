using System;

namespace Utils
{
    /// <summary>
    /// The version and folder of the program's own assemblies.
    /// </summary>
    public static class AssemblyVersionAndPath
    {
        /// <summary>
        /// The version of the program's assemblies; the local agent reports the same value
        /// (AssemblyVersions.GetVersion), so the console can tell whether the two match.
        /// </summary>
        public static string GetVersion()
        {
            return typeof(AssemblyVersionAndPath).Assembly.GetName().Version.ToString();
        }

        /// <summary>The folder the program runs from.</summary>
        public static string GetApplicationPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
