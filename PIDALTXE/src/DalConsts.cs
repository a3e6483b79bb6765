/*
 * Shared constants for the DAL test blocks: the service name, the test applet GUID and file names,
 * the command IDs sent to the applet, buffer sizes, and the response code that means success.
 */
namespace PIDALTXE
{
    public static class DalConsts
    {
        public const string JHI_SERVICE_NAME = "jhi_service";
        public const string DAL_NAME = "Intel(r) Dynamic Application Loader";
        public const string TEST_APPLET_GUID = "00000000-0000-0000-0000-000000000002";
        public const string FILE_FORMAT = "dalp";
        public const string PRODUCTION_APPLET_NAME = "ProductionTestApplet"; //backdoor applet
        public const string PRE_PRODUCTION_APPLET_NAME = "PreProductionTestApplet"; //debug applet
        public const int TEST_COPY_COMPARE_BUFFER = 0x00;
        public const int TEST_ECHO = 0x01;
        /// <summary>
        /// Cleanup subtracts the open-session count from this to decide how many extra sessions to
        /// open.
        /// </summary>
        public const int MAX_NUM_OF_SESSIONS = 0x05;
        public const int OUT_DATA_SIZE = 32;
        public const int DATA_SIZE = 64;
        public const uint SUCCESS = 0x0;
    }
}
