namespace PreCheckLibrary.Output
{
    /// <summary>
    /// The display names of the PreCheck checks.
    /// </summary>
    public static class CheckTypes
    {
        public const string CPU_TYPE = "CPU Type";
        public const string ME_SOFTWARE = "Intel ME Software";
        public const string PLATFORM_VERSION = "Intel ME Firmware Version";
        public const string PLATFORM_TYPE = "Platform Type";
        public const string OS_VERSION = "Operating System";
        public const string DAL = "Intel DAL Service";
        public const string JHI = "Intel JHI";
        public const string PTD = "Protected PIN Display";
        public const string GRAPHICS_SOFTWARE = "Graphics Driver";
        public const string VS2015_REDIST_X86 = "Visual C++ 2015 Redistributable (x86)";
        public const string VS2015_REDIST_X64 = "Visual C++ 2015 Redistributable (x64)";
        public const string TRANSPORT_LAYER_SECURITY = "Transport Layer Security";
    }
}
