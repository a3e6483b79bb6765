// Stand-in for the NAL driver library's status codes.
namespace NALWIN
{
    public static class StatusCodes
    {
        public const uint SUCCESS = 0;
        public const uint NOT_INITIALIZED = 1;
        public const uint INVALID_PARAMETER = 2;
        public const uint DEVICE_NOT_FOUND = 3;

        public static string GetStatusCodeDescription(uint status)
        {
            switch (status)
            {
                case SUCCESS: return "Success.";
                case NOT_INITIALIZED: return "The driver is not initialized.";
                case INVALID_PARAMETER: return "Invalid parameter.";
                case DEVICE_NOT_FOUND: return "Device not found.";
                default: return "Unknown status 0x" + status.ToString("X");
            }
        }
    }
}
