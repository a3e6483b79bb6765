using System;
using NALWIN;

namespace lanmeNia
{
    /// <summary>
    /// Starts and stops the NAL driver around hardware access. Calls may nest; Exit without a
    /// matching Initialize does nothing.
    /// </summary>
    public static class NalwinWrapper
    {
        private static readonly object _sync = new object();
        private static int _count;

        public static bool Initialize()
        {
            lock (_sync)
            {
                uint status = Initialization.InitializeOs();
                if (status != StatusCodes.SUCCESS)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.INVALID_PARAMETER, "Unable to start the NAL driver. " + StatusCodes.GetStatusCodeDescription(status));
                }
                _count++;
                return true;
            }
        }

        public static void Exit()
        {
            lock (_sync)
            {
                if (_count == 0)
                {
                    return;
                }
                _count--;
                Initialization.ExitOs();
            }
        }
    }
}
