namespace Utils
{
    public static class PowerShellUtil
    {
        /// <summary>
        /// Runs powershell with the arguments (on WCOS, where no cmd.exe is); false when it did not end in time.
        /// </summary>
        public static bool RunCommandWCOS(string arguments, int timeoutInMs, out string output, out string errorData)
        {
            using (var cmd = new CMD())
            {
                return cmd.RunCommandLine(null, "powershell.exe", arguments, timeoutInMs < 0 ? null : timeoutInMs, out output, out errorData);
            }
        }
    }
}
