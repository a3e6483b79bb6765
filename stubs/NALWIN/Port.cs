// Stand-in for the NAL driver library's I/O port access over the ports that Platform holds.
namespace NALWIN
{
    public static class Port
    {
        public static uint ReadPort8(uint port, ref byte value)
        {
            if (!Initialization.IsInitialized) return StatusCodes.NOT_INITIALIZED;
            value = Platform.ReadPort(port);
            return StatusCodes.SUCCESS;
        }

        public static uint WritePort8(uint port, byte value)
        {
            if (!Initialization.IsInitialized) return StatusCodes.NOT_INITIALIZED;
            Platform.WritePort(port, value);
            return StatusCodes.SUCCESS;
        }
    }
}
