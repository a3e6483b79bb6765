namespace Utils.OSUtilities
{
    /// <summary>
    /// The agent machine's operating system fields (Win32_OperatingSystem) and EC firmware version.
    /// </summary>
    public class OSInfo
    {
        public string ECFWVersion { get; set; }
        public string OSEdition { get; set; }
        public string OSVersion { get; set; }
        public string OSArchitecture { get; set; }
        public string BuildNumber { get; set; }
        public string BuildType { get; set; }
        public string CreationClassName { get; set; }
        public string CSCreationClassName { get; set; }
        public string FreePhysicalMemory { get; set; }
        public string FreeVirtualMemory { get; set; }
        public string LastBootUpTime { get; set; }
        public string LocalDateTime { get; set; }
        public string IsPrimary { get; set; }
        public string TotalVirtualMemorySize { get; set; }
        public string TotalVisibleMemorySize { get; set; }
        public string ServicePackMajorVersion { get; set; }
        public string ServicePackMinorVersion { get; set; }
        public string CSDVersion { get; set; }
        public string SystemDirectory { get; set; }
    }
}
