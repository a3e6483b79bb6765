using System;
using System.Linq;

namespace tutilities
{
    /// <summary>
    /// A class that helps to check and manipulate
    /// the data in the system.ini file
    /// </summary>
    public static class SystemINIChecker
    {
        /** @brief  removes the lower four bits from a 32 bit bar address - they are not being used and making an error in file copying

            @param  barAddress  The bar address.

            @return the 32 bit bar address.
        **/
        public static int CheckAndPrepareBarAddress(int barAddress)
        {
            // Clears the low four bits, so 0x0000f00c becomes 0x0000f000. A value whose only set
            // bits are in the low four, such as 0xc, becomes zero and throws.
            int mask = 0xf;
            try
            {
                barAddress = barAddress & ~mask;
                if (barAddress == 0) { throw new Exception("Error: Bar Address can not be zero (0x0)"); }
                return barAddress;
            }
            catch (Exception e)
            {

                throw e;
            }

        }

        /// <summary>
        /// Same rule for 64-bit addresses. ~mask clears only bits 0 to 3 and keeps every bit above
        /// 32.
        /// </summary>
        public static UInt64 CheckAndPrepareBarAddress(UInt64 barAddress)
        {
            UInt64 mask = 0xf;
            try
            {
                barAddress = barAddress & ~mask;
                if (barAddress == 0) { throw new Exception("Error: Bar Address can not be zero (0x0)"); }
                return barAddress;
            }
            catch (Exception e)
            {

                throw e;
            }

        }

        /// <summary>
        /// Unsigned 32-bit form of the same rule: clear bits 0 to 3, then reject zero.
        /// </summary>
        public static UInt32 CheckAndPrepareBarAddress(UInt32 barAddress)
        {
            UInt32 mask = 0xf;
            try
            {
                barAddress = barAddress & ~mask;
                if (barAddress == 0) { throw new Exception("Error: Bar Address can not be zero (0x0)"); }
                return barAddress;
            }
            catch (Exception e)
            {

                throw e;
            }

        }
        

    }
}
