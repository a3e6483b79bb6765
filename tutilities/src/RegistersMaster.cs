/*
 * Static checks and bit helpers for 32- and 64-bit register values. The Validate methods and
 * RegistersValidator compare a value with a fixed rule or an expected value. On a mismatch they
 * write an error line through m.wterror and return true; a pass returns false.
 * WriteReadAndValidateRegister32 uses an IHostInterface to write two test patterns to a live
 * address, read each back, and then write the original value back. The mask-and-shift helpers
 * parse or take a value, keep the masked bits, shift them down, and return a number or hex text;
 * RegisterReverse swaps byte order.
 */
using System;
using System.Linq;
using ixvotec;
using Intel.SSR.Services.HostInterface;
using System.Globalization;

namespace tutilities
{
    /// <summary>
    /// A class that deals with registers
    /// </summary>
    public class RegistersMaster
    {
        /** @brief  A method verifies a 32 bit value of a given register.

            @param [in,out] m   m stream.
            @param  register    The 32 bit value of a register.

            @return True if the register is 0x0 or 0xFFFFFFFF, false otherwise.
        **/
        public static Boolean ValidateRegistersZeroF(ixvotec.ixvotec m, uint register)
        {
            // The return convention across this class is that true means the check failed.
            Boolean isError = false;
            uint zeroF = 0xffffffff;
            try
            {
                // Rejects exactly two values, 0 and 0xFFFFFFFF. Any other value, such as
                // 0x00000001, passes and writes no log line.
                if (register == 0 || register == zeroF)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! It can't be '0x0' or 0xFFFFFFFF! Current val = {0:x8}", register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean ValidateRegistersZeroF(ixvotec.ixvotec m, int register)
        {
            Boolean isError = false;
            uint zeroF = 0xffffffff;
            try
            {
                // Casting to uint reinterprets the bits, so register -1 equals 0xFFFFFFFF and is
                // rejected. The {0:x8} format of a negative int prints its two's-complement bits,
                // so -1 prints as ffffffff.
                if (register == 0 || (uint)register == zeroF)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! It can't be '0x0' or 0xFFFFFFFF! Current val = {0:x8}", register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean ValidateRegistersZeroF(ixvotec.ixvotec m, int register, String registerName)
        {
            Boolean isError = false;
            uint zeroF = 0xffffffff;
            try
            {
                // Same test as the unnamed int overload; registerName only goes into the error
                // text.
                if (register == 0 || (uint)register == zeroF)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! The register: '{0} can't be '0x0' or 0xFFFFFFFF! Current val = {1:x8}", registerName, register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean ValidateRegistersZeroF(ixvotec.ixvotec m, uint register, String registerName)
        {
            Boolean isError = false;
            uint zeroF = 0xffffffff;
            try
            {
                // Same test as the unnamed uint overload, with the name added to the message.
                if (register == 0 || register == zeroF)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! The register: '{0} can't be '0x0' or 0xFFFFFFFF! Current val = {1:x8}", registerName, register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean ValidateRegistersZero(ixvotec.ixvotec m, int register)
        {
            Boolean isError = false;
            try
            {
                // Rejects only zero, so -1 (all bits set) passes here.
                if (register == 0)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! It can't be '0x0' Current val = {0:x8}", register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean ValidateRegistersZero(ixvotec.ixvotec m, int register, String registerName)
        {
            Boolean isError = false;
            try
            {
                if (register == 0)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! The register: '{0} can't be '0x0' or 0xFFFFFFFF! Current val = {1:x8}", registerName, register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean ValidateRegistersF(ixvotec.ixvotec m, uint register)
        {
            Boolean isError = false;
            uint zeroF = 0xffffffff;
            try
            {
                // Rejects only all ones, so 0 passes, unlike ValidateRegistersZeroF.
                if (register == zeroF)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! It can't be '0xffffffff' Current val = {0:x8}", register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean ValidateRegistersF(ixvotec.ixvotec m, uint register, String registerName)
        {
            Boolean isError = false;
            uint zeroF = 0xffffffff;
            try
            {
                if (register == zeroF)
                {
                    isError = true;
                    m.wterror(String.Format("Register validation error! The register: '{0} can't be '0xffffffff' or 0xFFFFFFFF! Current val = {1:x8}", registerName, register));
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean WriteReadAndValidateRegister32(ixvotec.ixvotec m, IHostInterface hif, 
            UInt64 address, String registerName, Boolean infoMessage)
        {
            // 0x55555555 and 0xaaaaaaaa are bitwise complements (0101... and 1010...), so across
            // the two writes every bit of the register is driven to both 0 and 1 once.
            UInt32[] data = { 0x55555555, 0xaaaaaaaa };
            UInt32 actualRegisterValue, origRegisterValue;

            Boolean isError = false;

            // The original value is read first and written back after both patterns. If any host
            // call throws, control leaves through the catch and the restore step is skipped, so
            // the register can be left holding a test pattern.
            try
            {

                // store origianl register value
                origRegisterValue = hif.HTreadUint(address);
                
                // Both patterns are always tried, even after the first mismatch, so one call can
                // log two errors; once isError is set it stays true.
                for (int i = 0; i < data.Length; i++)
                {
                    // Writes 4 bytes at address, then reads the same address back; the debug line
                    // records each written/read pair before the comparison.
                    hif.HTwrite(data[i], 4, address);
                    actualRegisterValue = hif.HTreadUint(address);
                    m.wtdebug(String.Format("Write: {0:x8} , read back: {1:x8}", data[i], actualRegisterValue));
                    if (actualRegisterValue != data[i])
                    {
                        isError = true;
                        m.wterror(String.Format("Connectivity to register: {0} failed! Expected: {1:x8} , Read back: {2:x8} , Address: {3:x8}",
                            registerName, data[i], actualRegisterValue, address));
                    }
                }
                if (infoMessage)
                {
                    m.wtinfo(String.Format("Connectivity to register: {0} passed!", registerName));
                }

                // restores the original value
                hif.HTwriteUint(address, origRegisterValue);

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Reverses byte order by taking the low byte of register and appending it to outReg, four
        /// times. Example: 0x12345678 gives 0x78, then 0x7856, then 0x785634, then 0x78563412.
        /// Multiplying by 256 cannot overflow, because outReg holds at most three bytes before each
        /// multiply.
        /// </summary>
        public static UInt32 RegisterReverse(UInt32 register)
        {
            UInt32 outReg = 0;
            try
            {

                for (int i = 0; i < 4; i++)
                {
                    outReg = outReg * 256 + (register & 0xff);
                    register >>= 8;
                }

                return outReg;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Runs the same pattern test as the named overload, but logs the address instead of a
        /// register name and writes the original value back with HTwrite rather than HTwriteUint.
        /// </summary>
        public static Boolean WriteReadAndValidateRegister32(ixvotec.ixvotec m, IHostInterface hif, UInt64 address, Boolean infoMessage)
        {
            UInt32[] data = { 0x55555555, 0xaaaaaaaa };
            UInt32 actualRegisterValue, origRegisterValue;

            Boolean isError = false;

            try
            {

                // store origianl register value
                origRegisterValue = hif.HTreadUint(address);

                for (int i = 0; i < data.Length; i++)
                {
                    // The pattern is cast to int for this HTwrite call. In the default unchecked
                    // context the 32 bits are kept, so 0xaaaaaaaa becomes a negative int with the
                    // same bits.
                    hif.HTwrite((int)data[i], 4, address);
                    actualRegisterValue = hif.HTreadUint(address);
                    m.wtdebug(String.Format("Write: {0:x8} , read back: {1:x8}", data[i], actualRegisterValue));
                    if (actualRegisterValue != data[i])
                    {
                        isError = true;
                        m.wterror(String.Format("Connectivity to register failed! Expected: {0:x8} , Read back: {1:x8} , Address: {2:x8}",
                            data[i], actualRegisterValue, address));
                    }
                }
                if (infoMessage)
                {
                    m.wtinfo(String.Format("Connectivity to register passed! address: {0:x8}", address));
                }

                // restores the original value
                hif.HTwrite(origRegisterValue, 4, address);

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// A method use to verify a register's data
        /// after some process which wrote and read data to and from the given register
        /// </summary>
        /// <param name="m">m stream</param>
        /// <param name="expectedRegister">an expected data which was supposed to be read from the register</param>
        /// <param name="validationRegister">a read data from a register which is validated</param>
        public static Boolean RegistersValidator(ixvotec.ixvotec m, UInt32 expectedRegister, UInt32 validationRegister, Boolean infoMsg)
        {
            // Returns true on a mismatch, like the Validate methods; the pass line is written only
            // when infoMsg is true.
            try
            {
                if (expectedRegister != validationRegister)
                {
                    m.wterror(String.Format("Registers validation failed! Expected register{0:x8} , Validation register : {1:x8}", expectedRegister, validationRegister));
                    return true;
                }
                else
                {
                    if (infoMsg) { m.wtinfo(String.Format("Registers validation passed! Expected register{0:x8} , Validation register : {1:x8}", expectedRegister, validationRegister)); }
                    return false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// A method use to verify a register's data
        /// after some process which wrote and read data to and from the given register
        /// </summary>
        /// <param name="m">m stream</param>
        /// <param name="expectedRegister">an expected data which was supposed to be read from the register</param>
        /// <param name="validationRegister">a read data from a register which is validated</param>
        /// <param name="address">a address of a register from which data had been read</param>
        public static Boolean RegistersValidator(ixvotec.ixvotec m, UInt32 expectedRegister, UInt32 validationRegister, UInt64 address, Boolean infoMsg)
        {
            try
            {
                // Like the two-value overload, but both messages also carry the 64-bit address.
                if (expectedRegister != validationRegister)
                {
                    m.wterror(String.Format("Registers validation failed! Expected register: {0:x8} , Validation register: {1:x8} , Address: {2:x8}", expectedRegister, validationRegister, address));
                    return true;
                }
                else
                {
                    if (infoMsg) { m.wtinfo(String.Format("Registers validation passed! Expected register: {0:x8} , Validation register: {1:x8} , Address: {2:x8}", expectedRegister, validationRegister, address)); }
                    return false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// A method use to verify a register's data
        /// after some process which wrote and read data to and from the given register
        /// </summary>
        /// <param name="m">m stream</param>
        /// <param name="expectedRegister">an expected data which was supposed to be read from the register</param>
        /// <param name="validationRegister">a read data from a register which is validated</param>
        /// <param name="address">a address of a register from which data had been read</param>
        public static Boolean RegistersValidator(ixvotec.ixvotec m, UInt32 expectedRegister, UInt32 validationRegister, UInt32 address, String message, Boolean infoMsg)
        {
            // message is the prefix of both the error text and the pass text. Here address is
            // 32-bit, unlike the UInt64 overload above.
            try
            {
                if (expectedRegister != validationRegister)
                {
                    m.wterror(String.Format("{0} Error! Expected register: {1:x8} , Validation register: {2:x8} , Address: {3:x8}", message, expectedRegister, validationRegister, address));
                    return true;
                }
                else
                {
                    if (infoMsg) { m.wtinfo(String.Format("{0} Passed! Expected register: {1:x8} , Validation register: {2:x8} , Address: {3:x8}", message, expectedRegister, validationRegister, address)); }
                    return false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Parses val as hex, keeps the bits set in mask, and shifts them right. Example: val
        /// "1234" (0x1234), mask 0xFF00, shift 8: 0x1234 &amp; 0xFF00 = 0x1200, and &gt;&gt; 8
        /// gives 0x12, returned as 0000000000000012. Null or empty input returns "NA" instead of
        /// parsing.
        /// </summary>
        public static String GetStringValueAfterMaskAndShift(String val, UInt64 mask, int shift)
        {
            try
            {
                if (String.IsNullOrEmpty(val)) { return "NA"; }
                // Parse runs on the Converter.Remove0x result. Text that is not hex throws
                // FormatException, and a value wider than 64 bits throws OverflowException.
                UInt64 value = UInt64.Parse(Converter.Remove0x(val), NumberStyles.HexNumber);
                value &= mask;
                // C# uses only the low 6 bits of a ulong shift count, so shift 64 acts as shift 0.
                value >>= shift;

                return string.Format("{0:x16}", value);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        

        /// <summary>
        /// The 32-bit version follows the same steps and returns eight hex digits. A parsed value
        /// above 0xFFFFFFFF throws OverflowException.
        /// </summary>
        public static String GetStringValueAfterMaskAndShift(String _value, UInt32 mask, int shift)
        {
            try
            {
                if (_value == String.Empty || _value == null) { return "NA"; }
                UInt32 value = UInt32.Parse(Converter.Remove0x(_value), NumberStyles.HexNumber);
                value &= mask;
                // A uint shift uses only the low 5 bits of the count, so shift 32 leaves the value
                // unshifted.
                value >>= shift;

                return string.Format("{0:x8}", value);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Does no parsing; it formats (value &amp; mask) &gt;&gt; shift as eight lowercase hex
        /// digits.
        /// </summary>
        public static String GetStringValueAfterMaskAndShift(UInt32 value, UInt32 mask, int shift)
        {
            try
            {
                value &= mask;
                value >>= shift;
                return string.Format("{0:x8}", value);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 64-bit version of the above, formatted as sixteen hex digits.
        /// </summary>
        public static String GetStringValueAfterMaskAndShift(UInt64 value, UInt64 mask, int shift)
        {
            try
            {
                value &= mask;
                value >>= shift;
                return string.Format("{0:x16}", value);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Numeric counterpart of the string overload. Null or empty input returns UInt32.MaxValue
        /// instead of "NA".
        /// </summary>
        public static UInt32 GetIntValueAfterMaskAndShift(String _value, UInt32 mask, int shift)
        {
            try
            {
                // Input "FFFFFFFF" with mask 0xFFFFFFFF and shift 0 also returns UInt32.MaxValue,
                // the same number as empty input.
                if (_value == String.Empty || _value == null) { return UInt32.MaxValue; }
                UInt32 value = UInt32.Parse(Converter.Remove0x(_value), NumberStyles.HexNumber);
                value &= mask;
                value >>= shift;

                return value;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// A pure bit operation. For example, 0xABCD with mask 0x0F00 gives 0x0B00, and shift 8
        /// then gives 0xB.
        /// </summary>
        public static UInt32 GetIntValueAfterMaskAndShift(UInt32 value, UInt32 mask, int shift)
        {
            try
            {
                value &= mask;
                value >>= shift;
                return value;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
