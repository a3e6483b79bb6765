using System;
using NALWIN;

namespace lanmeNia
{
    /// <summary>
    /// Writes to the host I/O ports (for example the reset control register at CF9h) through the
    /// NAL driver, which it starts and stops around the access.
    /// </summary>
    public static class IOConfigSpace
    {
        /// <summary>Writes the low byte of value to the I/O port.</summary>
        public static void Write(uint port, uint value)
        {
            NalwinWrapper.Initialize();
            try
            {
                uint status = Port.WritePort8(port, (byte)value);
                if (status != StatusCodes.SUCCESS)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.SET_FAILED,
                        String.Format("Unable to write 0x{0:X2} to I/O port 0x{1:X4}. {2}", (byte)value, port, StatusCodes.GetStatusCodeDescription(status)));
                }
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }
    }
}
