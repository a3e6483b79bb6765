/*
 * Bit helpers for byte arrays and 32- and 64-bit registers: shifting a byte array as one
 * little-endian bit string, testing whether given bits are set or clear, building contiguous
 * masks, reading and writing a bit field between a low and a high bit position, and computing a
 * parity bit. Bit positions count from 0 at the least significant bit, and exceptions caught
 * inside the try blocks are rethrown to the caller.
 */
namespace tutilities
{
    using System;
    using System.Collections;
    public static class BitsOperations
    {
        public static byte[] ShiftLeft(byte[] value, int bitcount)
        {
            if (value == null || value.Length == 0)
                return value;

            // BitArray puts bit 0 of byte 0 at index 0, so moving bits to higher indexes carries
            // bit 7 of one byte into bit 0 of the next.
            BitArray bits = new BitArray(value);
            // Shifts one bit per pass; a bitcount of zero or less leaves the bits as they are, and
            // one at or past the total bit count clears them all.
            for (int i = 0; i < bitcount; i++)    
            {
                for (int j = bits.Length - 1; j > 0; j--)
                    bits[j] = bits[j - 1];      
                bits[0] = false;   
            }   
            // Writes back into the caller's array, which is also the return value.
            bits.CopyTo(value, 0);   
            return value;   
        }
        public static byte[] ShiftRight(byte[] value, int bitcount)   
        {
            if (value == null || value.Length == 0)
                return value;

            BitArray bits = new BitArray(value);
            for (int i = 0; i < bits.Length; i++)    
            {  
                // Reading index i + bitcount, never below i, before writing i lets one forward
                // pass shift in place; the top bitcount bits become zero.
                bits[i] = (i < (bits.Length - bitcount)) ? bits[i + bitcount] : false; // Do shifting at correct length   
            }       
            bits.CopyTo(value, 0);    
            return value;  
        }
        #region IsBitInHightLevel
        /// <summary>
        /// 0 - Bit field is OFF    
        /// 1 - Bit field is ON    
        /// </summary>    
        /// <param name="data"></param>    
        /// <param name="bitNumbers"></param>    
        /// <returns></returns>
        public static bool IsBitInHightLevel(uint data, params int[] bitNumbers)
        {
            try
            {
                int bitVal;
                // Every listed bit must be set; an empty list returns true. Calling with a single
                // int chooses the two-argument overload below, not this one.
                for (int i = 0; i < bitNumbers.Length; i++)
                {
                    bitVal = (int)Math.Pow(2, bitNumbers[i]);
                    if ((bitVal & data) == 0)//2^1 = 2
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 0 - Bit field is OFF    
        /// 1 - Bit field is ON    
        /// </summary>    
        /// <param name="data"></param>    
        /// <param name="bitNumber"></param>    
        /// <returns></returns>
        public static bool IsBitInHightLevel(uint data, int bitNumber)
        {
            try
            {
                // Builds the single-bit mask as 2 to the power bitNumber; for data 6 and bit 1, 2
                // & 6 is nonzero, so the result is true.
                int bitVal = (int)Math.Pow(2, bitNumber);
                if ((bitVal & data) != 0)//2^1 = 2    
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region IsBitInLowLevel
        /// <summary>
        /// bit = 0 - bit field is ON
        /// bit = 1 - bit field is OFF
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bitNumbers"></param>
        /// <returns></returns>
        public static bool IsBitInLowLevel(uint data, params int[] bitNumbers)
        {
            try
            {
                uint bitVal;
                // Every listed bit must be clear; an empty list returns true.
                for (int i = 0; i < bitNumbers.Length; i++)
                {
                    bitVal = (uint)Math.Pow(2, bitNumbers[i]);
                    // ORing data into the inverted mask leaves it unchanged only when data has
                    // this bit clear; with bit 1, data 5 passes and data 2 fails.
                    if ((~bitVal | data) != ~bitVal)//2^1 = 2
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// bit = 0 - bit field is ON
        /// bit = 1 - bit field is OFF
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bitNumber"></param>
        /// <returns></returns>
        public static bool IsBitInLowLevel(uint data, int bitNumber)
        {
            try
            {
                uint bitVal = (uint)Math.Pow(2, bitNumber);
                if ((~bitVal | data) == ~bitVal)//2^1 = 2 
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        public static uint GetMask(uint startBitLsb, uint endBitMsb)
        {
            uint mask =0;
            try
            {
                if (startBitLsb > endBitMsb || endBitMsb > 32)
                    throw new Exception(string.Format("Error input data! startBit = {0} , endBit = {1}", startBitLsb, endBitMsb));
                // Sets every bit from startBitLsb to endBitMsb inclusive; (2, 4) gives 0b11100 =
                // 28.
                for (uint i = startBitLsb; i <= endBitMsb; i++)
                {
                    mask =(uint) Math.Pow(2, i) | mask;
                }
                return mask;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static uint GetMask(string startBitLsb, string endBitMsb)
        {
            try
            {
                // Empty strings are rejected with the same message as a bad range; non-numeric
                // text fails in uint.Parse instead.
                if (startBitLsb == string.Empty || endBitMsb == string.Empty)
                    throw new Exception(string.Format("Error input data! startBit = {0} , endBit = {1}", startBitLsb, endBitMsb));
                uint startBit = uint.Parse(startBitLsb);
                uint endBit = uint.Parse(endBitMsb);
                return GetMask(startBit, endBit);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same steps as GetRegisterSubValue below, on a 64-bit value.
        /// </summary>
        public static ulong GetRegisterSubValueULong(ulong data, int startBitLsb, int endBitMsb)
        {
            ulong mask = 1;
            try
            {
                if (startBitLsb > endBitMsb || endBitMsb > 64)
                    throw new Exception(string.Format("Error input data! startBit = {0} , endBit = {1}", startBitLsb, endBitMsb));
                for (int i = startBitLsb; i < endBitMsb; i++)
                {
                    mask = mask << 1 | 1;
                }
                ulong mask_prev;
                mask_prev = mask;
                for (int i = 0; i < startBitLsb; i++)
                {
                    mask = mask << 1;
                }
                ulong outData;
                outData = (data & mask);
                for (int i = 0; i < startBitLsb; i++)
                {
                    outData = outData >> 1;
                }
                outData = outData & mask_prev;
                return outData;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public static uint GetRegisterSubValue( uint data, int startBitLsb, int endBitMsb)
        {
            uint mask = 1;
            try
            {
                if (startBitLsb > endBitMsb || endBitMsb > 32)
                    throw new Exception(string.Format("Error input data! startBit = {0} , endBit = {1}", startBitLsb, endBitMsb));
                // Builds a run of endBitMsb - startBitLsb + 1 ones, the field width; mask_prev
                // keeps it unshifted for the final trim.
                for (int i = startBitLsb; i < endBitMsb; i++)
                {
                    mask = mask << 1 | 1;
                }
                uint mask_prev;
                mask_prev = mask;
                for (int i = 0; i < startBitLsb; i++)
                {
                    mask = mask << 1;
                }
                uint outData;
                // Keeps only the field, moves it down to bit 0 and trims with mask_prev; data
                // 0b110110 with bits 1 to 3 gives 0b0110 >> 1 = 3.
                outData = (data & mask);
                for (int i = 0; i < startBitLsb; i++)
                {
                    outData = outData >> 1;
                }
                outData = outData & mask_prev;
                return outData;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public static uint SetRegisterSubValue(  uint prevData,uint value,  int bitFrom)
        {
            try
            {
                // Only ORs the shifted value in, so bits already set in prevData stay set; bits of
                // value shifted past bit 31 are dropped.
                return (prevData | (value << bitFrom));
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public static uint SetRegisterSubValue(uint prevData, uint setValue, int startBit, int endBit)
        {
            try
            {
                if (startBit > endBit)
                    throw new Exception("startBit should be <= endBit!");
                
                // Both ends must lie in 0..31 so 1 << i stays within a 32-bit value.
                if(startBit > 31 || startBit < 0 || endBit >31 || endBit < 0)
                    throw new Exception("Incorrect startBit or endBit value");
                int j = 0;
                // Each bit in the range is cleared, then set from the matching low bit of
                // setValue; bits of setValue beyond the field width are ignored. prevData 0xFF,
                // setValue 1, bits 2 to 3 gives 0xF7.
                for (int i = startBit; i <= endBit; i++)
                {
                    prevData &= (uint)~(1 << i);
                    if ((setValue & 1 << j) != 0)
                        prevData |= (uint)(1 << i);
                    j++;
                }

                return prevData;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public static int ParityBitCheck(uint register, bool IsEven)
        {
            int mask = 1;
            int summ = 0;
            try
            {
                // Counts set bits across all 32 positions.
                for (int i = 0; i < 32; i++)
                {
                    if ((register & mask) != 0)
                    {
                        summ++;
                    }
                    mask <<= 1;
                }
                // Returns the bit that makes the total count even when IsEven is true, odd
                // otherwise; 0b1011 has three ones, so it gives 1 for even and 0 for odd.
                if (IsEven)
                {
                    if (summ % 2 == 0)
                        return 0;
                    return 1;
                }
                else
                {
                    if (summ % 2 == 0)
                        return 1;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
