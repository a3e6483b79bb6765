// Stand-in for the NAL driver library's start and stop calls; counts the open sessions.
namespace NALWIN
{
    public static class Initialization
    {
        private static int _sessions;

        public static bool IsInitialized { get { return _sessions > 0; } }

        public static uint InitializeOs()
        {
            System.Threading.Interlocked.Increment(ref _sessions);
            return StatusCodes.SUCCESS;
        }

        public static uint ExitOs()
        {
            if (System.Threading.Interlocked.Decrement(ref _sessions) < 0)
            {
                System.Threading.Interlocked.Exchange(ref _sessions, 0);
                return StatusCodes.NOT_INITIALIZED;
            }
            return StatusCodes.SUCCESS;
        }
    }
}
