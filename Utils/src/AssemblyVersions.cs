namespace Utils
{
    public static class AssemblyVersions
    {
        /// <summary>
        /// The version of the program's own assemblies, which the console compares with its own.
        /// </summary>
        public static string GetVersion()
        {
            return typeof(AssemblyVersions).Assembly.GetName().Version.ToString();
        }
    }
}
