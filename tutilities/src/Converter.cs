/*
 * Converts between byte arrays, 32- and 64-bit integers and hex text, with a few small character
 * and string helpers. The little-endian readers pad input with zero bytes to a whole group and
 * hand each group to BitConverter, and the array converters repeat that per group or per element.
 * The hex-text parsers first strip a 0x prefix with Remove0x, and some also filter characters,
 * before reading digit pairs from the end of the string, so byte 0 holds the last two digits.
 * PrepareRxBytes and PrepareTxBytes turn bytes into '~'-joined text and back. Every method is
 * static and no fields are shared, so calls need no order, and most of them catch an exception
 * only to rethrow it to the caller.
 */
namespace tutilities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    /// <summary>
    /// Holds only static members and no state, so it is never instantiated for its data and its
    /// methods can be called from any thread in any order.
    /// </summary>
    public class Converter
    {

          /// <summary>
          /// Reads the first size bytes with data[0] as the most significant byte; for example
          /// {0x12, 0x34} gives 0x1234. More than four bytes shifts the early ones out.
          /// </summary>
          public static int ByteArrayToInt32LsbToMsb(byte[] data, int size)
          {
              // Size 0 returns 0, and a size larger than data.Length throws
              // IndexOutOfRangeException from data[i].
              int sum = 0;
              try
              {
                  for (int i = 0; i < size; i++)
                  {
                      // The fourth byte read lands in the sign bit, so {0x80, 0x00, 0x00, 0x00}
                      // builds 0x80, 0x8000, 0x800000 and then 0x80000000, which is int.MinValue.
                      sum = (sum << 8) + data[i];
                  }
                  return sum;
              }
              catch (Exception ex)
              {
                  throw ex;
              }
          }
          /// <summary>
          /// Same big-endian accumulation over the whole array, so it equals the two-argument form
          /// with size data.Length; an empty array returns 0.
          /// </summary>
          public static int ByteArrayToInt32LsbToMsb(byte[] data)
        {
            int sum = 0;
            try
            {
                for (int i = 0; i < data.Length; i++)
                {
                    sum = (sum << 8) + data[i];
                }
                return sum;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

          /// <summary>
          /// Little-endian read of up to four bytes; shorter input is zero-padded to a multiple of
          /// four, so {0x34, 0x12} gives 0x1234. Bytes past the first four are ignored.
          /// </summary>
          public static int ByteArrayToInt32(byte[] data)
        {
            int k = 0;
            try
            {
                // k is the number of zero bytes needed to reach a multiple of four: length 2 gives
                // k 2 and length 5 gives k 3, for an 8-byte buffer of which only the first four
                // are read.
                if (data.Length % 4 != 0)
                    k = 4 - (data.Length % 4);

                // An empty input gives k 0 and a zero-length buffer, which BitConverter.ToInt32
                // rejects with an exception.
                byte[] _data = new byte[data.Length + k];
                Buffer.BlockCopy(data, 0, _data, 0, data.Length);
                // BitConverter uses the byte order of the running machine
                // (BitConverter.IsLittleEndian), so the little-endian reading described above
                // holds on little-endian hosts.
                return BitConverter.ToInt32(_data, 0);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        /// <summary>
        /// Reads four bytes from startIndex little-endian; the loop stops at four or at
        /// the end of data, so a short array leaves the high bytes zero.
        /// </summary>
        public static int ByteArrayToInt32(byte[] data, int startIndex)
        {
            try
            {
                byte[] _data = new byte[4];
                // With startIndex at or past the end the loop does not run and the result is 0;
                // for example, a 6-byte array with startIndex 4 copies two bytes and leaves the
                // high two zero.
                for (int i = 0; i < data.Length - startIndex; i++)
                {
                    if (i == 4)
                        break;
                    _data[i] = data[startIndex + i];
                }
                return BitConverter.ToInt32(_data, 0);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        /// <summary>
        /// Unsigned form of the padded read, so four 0xFF bytes give 4294967295 rather than -1.
        /// </summary>
        public static uint ByteArrayToUInt32(byte[] data)
        {
            int k = 0;
            try
            {
                if (data.Length % 4 != 0)
                    k = 4 - (data.Length % 4);

                byte[] _data = new byte[data.Length + k];
                Buffer.BlockCopy(data, 0, _data, 0, data.Length);
                return BitConverter.ToUInt32(_data, 0);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        /// <summary>
        /// Unsigned form of the startIndex read, with the same four-byte cap and zero-filled high
        /// bytes.
        /// </summary>
        public static uint ByteArrayToUInt32(byte[] data, int startIndex)
        {
            try
            {
                byte[] _data = new byte[4];
                for (int i = 0; i < data.Length - startIndex; i++)
                {
                    if (i == 4)
                        break;
                    _data[i] = data[startIndex + i];
                }
                return BitConverter.ToUInt32(_data, 0);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }  
          /// <summary>
          /// Buffer.BlockCopy counts bytes, not elements, so this expects a byte array.
          /// </summary>
          public static int ByteArrayToInt32(Array data)
        {
            int k = 0;
            try
            {
                if (data.Length % 4 != 0)
                    k = 4 - (data.Length % 4);

                byte[] _data = new byte[data.Length + k];
                Buffer.BlockCopy(data, 0, _data, 0, data.Length);
                return BitConverter.ToInt32(_data, 0);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
          /// <summary>
          /// Writes the least significant byte first; 0x12345678 gives {0x78, 0x56, 0x34, 0x12}.
          /// </summary>
          public static byte[] UInt32ToByteArray(uint data)
        {
            // CreateInstance with the System.Byte type makes a real byte[], which is why the cast
            // on return succeeds.
            Array _data = Array.CreateInstance(Type.GetType("System.Byte"), 4);
            try
            {
                int j = 0;
                for (int i = 0; i < 4; i++)
                {
                    // data % 256 takes the low byte and the shift brings the next one down, so j
                    // walks 0 to 3 in step with i.
                    _data.SetValue((byte)(data % 256), j++); ;
                    data = data >> 8;
                }
                return (byte[])_data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }      
          /// <summary>
          /// Returns the untyped Array, so callers needing byte[] cast it or use the overload that
          /// takes IsByteArray.
          /// </summary>
          public static Array Int32ToByteArray(int data)
        {
            Array _data = Array.CreateInstance(Type.GetType("System.Byte"), 4);
            try
            {
                int j = 0;
                for (int i = 0; i < 4; i++)
                {
                    // For negative data, % keeps the sign and >> copies the sign bit, so the bytes
                    // come from the signed remainder.
                    _data.SetValue((byte)(data % 256), j++); ;
                    // In the default unchecked context the signed remainder still truncates to the
                    // right byte: -257 gives remainder -1 (0xFF), then -257 >> 8 is -2 (0xFE),
                    // then -1 twice, for {0xFF, 0xFE, 0xFF, 0xFF}, which is 0xFFFFFEFF.
                    data = data >> 8;
                }

                return _data;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }      
          /// <summary>
          /// IsByteArray is never read; it only makes this overload, which returns a typed byte[],
          /// distinct from the one returning Array.
          /// </summary>
          public static byte[] Int32ToByteArray(int data, bool IsByteArray)
        {
            Array _data = Array.CreateInstance(Type.GetType("System.Byte"), 4);
            byte[] bytes = new byte[4];
            try
            {
                int j = 0;
                for (int i = 0; i < 4; i++)
                {
                    _data.SetValue((byte)(data % 256), j++); ;
                    data = data >> 8;
                }
                // Copies the four bytes from the untyped Array into the typed byte[] that is
                // returned.
                Buffer.BlockCopy(_data, 0, bytes, 0, 4);
                return bytes;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }  
          /// <summary>
          /// Each int becomes four bytes at offset j * 4, least significant byte first.
          /// </summary>
          public static byte[] Int32ArrayToByteArray(int[] data)
        {
          
            try
            {
                // The output is four times the element count, so an empty input array returns an
                // empty byte array.
                byte[] __data = new byte[data.Length * 4];
                for (int j = 0; j < data.Length; j++)
                {
                    // true is passed only to pick the byte[]-returning overload.
                    byte[] _data = Int32ToByteArray(data[j], true);
                    Buffer.BlockCopy(_data, 0, __data, j * 4, _data.Length);
                }
                    return __data;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }      
          public static byte[] UInt32ArrayToByteArray(uint[] data)
        {
          
            try
            {
                // Same layout as the int version; each value is written least significant byte
                // first at offset j * 4.
                byte[] __data = new byte[data.Length * 4];
                for (int j = 0; j < data.Length; j++)
                {
                    byte[] _data = UInt32ToByteArray(data[j]);
                    Buffer.BlockCopy(_data, 0, __data, j * 4, _data.Length);
                }
                return __data;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }      
          /// <summary>
          /// Two lowercase hex digits per byte with no separator, in array order.
          /// </summary>
          public static string ByteArrayToString(byte[] arr)
        {
            // Starting from an empty string means an empty array returns "", while a null array
            // throws from arr.Length.
            string data = string.Empty;
            try
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    // The x2 format always yields two digits, so 10 becomes "0a" and the output
                    // length is twice the byte count.
                    data += string.Format("{0:x2}", arr[i]);
                }
                return data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
          /// <summary>
          /// Drops a leading 0x and keeps only 0-9 and a-f, returned in lowercase.
          /// </summary>
          public static string RemoveIllegalCharactersFromHexString(string str)
        {
            try
            {
                string result = "";
                // Lowering first lets "0X" be stripped and lets A-F pass the a-f range test.
                str = str.ToLower();
                // Only a prefix at the start is removed; later 0x pairs lose just their 'x', so
                // "0x12 0x34" becomes "12034".
                str = Remove0x(str);
                foreach (char c in str)
                {
                    if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f'))
                    {
                        result += c;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same steps as the hex filter but keeps every letter a-z, so an inner 'x' survives and
        /// only spaces, punctuation and non-ASCII characters are dropped.
        /// </summary>
        public static string RemoveIllegalCharactersFromString(string str)
        {
            try
            {
                string result = "";
                str = str.ToLower();
                str = Remove0x(str);
                foreach (char c in str)
                {
                    if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z'))
                    {
                        result += c;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads the hex string from its end, so the last two digits go to array[0]; "0x1234" gives
        /// {0x34, 0x12}. An odd length is padded with a leading 0.
        /// </summary>
        public static byte[] HexStringToByteArray(string str)
        {
            byte[] array = new byte[0];
            try
            {
                // The string equality operator accepts null, so both a null and an empty input
                // return the zero-length array.
                if (str == string.Empty || str == null)
                    return array;
                str = RemoveIllegalCharactersFromHexString(str);
                // Padding at the front keeps the most significant digit alone: "123" becomes
                // "0123" and gives {0x23, 0x01}.
                if (str.Length % 2 != 0)
                    str = "0" + str;
                int i = 0;
                array = new byte[(str.Length / 2)];
                // The length is even here, so each pass removes exactly two characters and the
                // loop ends when the string is empty, with i equal to array.Length; a string with
                // no hex digits returns an empty array.
                while (true)
                {
                    if (str == string.Empty || str == null)
                        break;
                    // Trace of "0x1234": cleaned to "1234", "34" goes to array[0], the string
                    // shrinks to "12", which goes to array[1].
                    array[i++] = byte.Parse(str.Substring(str.Length - 2, 2),
                            System.Globalization.NumberStyles.HexNumber);
                    str = str.Remove(str.Length - 2, 2);
                }
                return array;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
          /// <summary>
          /// Null or empty strings come back unchanged; when a prefix is found the trimmed
          /// remainder is returned, otherwise the original untrimmed string, so " 0x1F " gives "1F"
          /// but " 1F " stays " 1F ".
          /// </summary>
          public static string Remove0x(string str)
        {
            try
            {
               
                if (!string.IsNullOrEmpty(str))
                {
                      // The test runs on a lowered copy so "0X" is also recognised, while the
                      // returned text keeps its case.
                      if (str.ToLower().Trim().StartsWith("0x"))
                          return str.Trim().Remove(0,2);
                    else
                          return str;
                }
                else
                      return str;
            }
           
            catch (Exception)
            {
                throw;
            }
        }
          /// <summary>
          /// Clears the low four bits so the result is 16-aligned; for example "0x1237" gives
          /// 0x1230. An input that aligns to 0 throws.
          /// </summary>
          public static ulong StringBaseAddressToUint64(string str)
        {
            // ~0xF has every bit set except the low four, so ANDing with it rounds the address
            // down to a multiple of 16.
            ulong bitsToAlign = 0xF; //if more than zero, more bits should be aligned
            try
            {
                // NumberStyles.HexNumber accepts surrounding white space but no prefix, hence
                // Remove0x; more than 16 significant hex digits overflow a ulong and throw.
                ulong data = ulong.Parse(Remove0x(str),NumberStyles.HexNumber);
                data &= ~bitsToAlign; // clear bits
                // Any value below 0x10, such as "0xF", aligns to 0 and takes this path.
                if (data == 0)
                    throw new Exception("Base address can not be 0!");
                return data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
          public static string GetString(char ch, int len)
        {
            // A negative len throws ArgumentOutOfRangeException; len 0 gives an empty string.
            return new string(ch, len);
        }
          /// <summary>
          /// Offsets startLetter by number; 'A' with 2 gives "C". There is no wraparound.
          /// </summary>
          public static string NumberToLetter(char startLetter, uint number)
        {
            string tempStr = "";
                // The char and uint add as numbers and are cast back, so 'Z' with 1 gives '['
                // rather than a letter.
                tempStr = tempStr + (char)(startLetter + number);
            return tempStr;
        }
          /// <summary>
          /// Moves back through 0-9 then A-Z; an unknown char returns a space, and stepping below
          /// '0' throws.
          /// </summary>
          public static char DecrementNumberOfLetters(char ch, int numberOfChars)
        {
            // Digits come first, then uppercase letters, so 'C' with 2 gives index 10, 'A', and
            // 'A' with 1 gives '9'; lowercase input is not in the table.
            char[] chars ={'0','1','2','3','4','5','6','7','8','9',
                          'A','B','C','D','E','F','G','H','I','J',
                          'K','L','M','N','O','P','Q','R','S','T',
                          'U','V','W','X','Y','Z'};
            for (int i = 0; i < chars.Length; i++)
            {
                // A negative numberOfChars moves forward instead of back.
                if (chars[i] == ch)
                    return chars[i - numberOfChars];
            }
            return ' ';
        }
          /// <summary>
          /// Moves forward through 0-9 then A-Z; an unknown char returns a space, and stepping past
          /// 'Z' throws.
          /// </summary>
          public static char IncrementNumberOfLetters(char ch, int numberOfChars)
        {
            // Same table, so stepping forward crosses from digits to letters: '9' with 1 gives
            // 'A'.
            char[] chars ={'0','1','2','3','4','5','6','7','8','9',
                          'A','B','C','D','E','F','G','H','I','J',
                          'K','L','M','N','O','P','Q','R','S','T',
                          'U','V','W','X','Y','Z'};
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == ch)
                    return chars[i + numberOfChars];
            }
            return ' ';
        }
        public static string Indent(int count)
        {
            // Pads an empty string on the left with spaces, so 3 gives three spaces; a negative
            // count throws.
            return "".PadLeft(count);
        }
        /// <summary>
        /// An empty or null input returns "0x" alone.
        /// </summary>
        public static string Add0x(string str)
        {
            try
            {

                // A prefix check on a trimmed, lowered copy means "0X12" and " 0x12" are returned
                // as they are, while " 12" becomes "0x 12".
                if (!string.IsNullOrEmpty(str))
                {
                    if (str.ToLower().Trim().StartsWith("0x"))
                        return str;
                    else
                        return "0x" + str;
                }
                else
                    return "0x";
            }

            catch (Exception)
            {
                throw;
            }
        }
        public static int HexStringToInt(string str)
        {
            try
            {
                // HexNumber reads the digits as a bit pattern, so "FFFFFFFF" gives -1 and a ninth
                // significant digit overflows.
                return int.Parse(Converter.Remove0x(str), NumberStyles.HexNumber);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public static uint HexStringToUint(string str)
        {
            try
            {
                // Accepts up to eight significant hex digits, "FFFFFFFF" giving 4294967295.
                return uint.Parse(Converter.Remove0x(str), NumberStyles.HexNumber);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        public static ulong HexStringToUlong(string str)
        {
            try
            {
                // Accepts up to sixteen significant hex digits.
                return ulong.Parse(Converter.Remove0x(str), NumberStyles.HexNumber);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// Like the hex-to-array parse, the last two characters go to data[0]; the leftover single
        /// digit of an odd length goes to the last byte. No 0x is stripped here.
        /// </summary>
        public static byte[] StringToByteArray(string str)
        {
            byte[] data = null;
            try
            {
                str = str.Trim();
                int dLen;
                // dLen rounds up so an odd length keeps its last single digit: "123" gives 2
                // bytes.
                if ((str.Length % 2) == 0)
                    dLen = str.Length / 2;
                else
                    dLen = str.Length / 2 + 1;

                 data = new byte[dLen];
                // Runs dLen - 1 times; "12345" puts 0x45 in data[0], 0x23 in data[1] and leaves
                // "1" for data[2].
                for (int i = 0; i < dLen - 1; i++)
                {
                    data[i] = byte.Parse(str.Substring(str.Length - 2),
                                 System.Globalization.NumberStyles.HexNumber);
                    str = str.Substring(0, str.Length - 2);

                }
                // An empty or all-blank string gives dLen 0, so this store to data[-1] throws.
                data[dLen - 1] = byte.Parse(str,
                                 System.Globalization.NumberStyles.HexNumber);
                return data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }
        /// <summary>
        /// isLittleEndian prints from the last byte to the first; the trailing separator is
        /// trimmed, along with any separator chars at the ends.
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes, string bytesSeparator, bool isLittleEndian)
        {
            string str = string.Empty;
            try
            {
                if (bytes == null)
                    return string.Empty;
                // False keeps array order; true walks from the last byte down, so {0x0a, 0xff}
                // with " " gives "ff 0a".
                if (!isLittleEndian)
                {
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        str += String.Format("{0:x2}{1}", bytes[i], bytesSeparator);
                    }
                }
                else
                {
                    for (int i = bytes.Length - 1; i >= 0; i--)
                    {
                        str += String.Format("{0:x2}{1}", bytes[i], bytesSeparator);
                    }
                }

                // With an empty separator the char array is empty, and Trim then removes white
                // space instead.
                return str.Trim(bytesSeparator.ToCharArray());
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// Pads to a multiple of four with zeros, then reads each four-byte group little-endian.
        /// </summary>
        public static uint[] ByteArrayToUin32Array(byte[] array)
        {
            uint[] returnArray;
            uint tempUint32;
            uint j = 0;
            byte[] paddedBytes=null  ;
            try
            {
                byte[] groupBytes = new byte[4];
                // Five bytes pad to 8 and give two uints; an empty input gives an empty array.
                if (array.Length % 4 != 0)
                {
                    paddedBytes = new byte[array.Length + (4 - array.Length % 4)];
                }
                else
                {
                    paddedBytes = new byte[array.Length];
                }
                System.Buffer.BlockCopy(array, 0, paddedBytes, 0, array.Length);
                returnArray = new uint[(paddedBytes.Length / 4)];
                for (int i = 0; i < paddedBytes.Length; i += 4)
                {
                    // groupBytes is reused, but every group overwrites all four bytes, so nothing
                    // carries over from the previous group.
                    Buffer.BlockCopy(paddedBytes, i, groupBytes, 0, groupBytes.Length);
                    // The buffer is already four bytes long, so no padding happens inside, and the
                    // cast keeps the bit pattern in an unchecked context.
                    tempUint32 = (uint)ByteArrayToInt32(groupBytes);
                    returnArray[j] = tempUint32;
                    j++;
                }
                return returnArray;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Pads to a multiple of eight, then reads each group as a little-endian ulong.
        /// </summary>
        public static ulong[] ByteArrayToUlongArray(byte[] array)
        {
            ulong[] returnArray;
            ulong tempUlong;
            ulong j = 0;
            byte[] paddedBytes = null;
            try
            {
                // Eight-byte groups, so 9 bytes pad to 16 and give two ulongs.
                byte[] groupBytes = new byte[8];
                if (array.Length % 8 != 0)
                {
                    paddedBytes = new byte[array.Length + (8 - array.Length % 8)];
                }
                else
                {
                    paddedBytes = new byte[array.Length];
                }
                System.Buffer.BlockCopy(array, 0, paddedBytes, 0, array.Length);
                returnArray = new ulong[(paddedBytes.Length / 8)];
                for (int i = 0; i < paddedBytes.Length; i += 8)
                {
                    Buffer.BlockCopy(paddedBytes, i, groupBytes, 0, groupBytes.Length);
                    // Reads one 8-byte group in the machine's byte order.
                    tempUlong = BitConverter.ToUInt64(groupBytes,0);
                    returnArray[j] = tempUlong;
                    j++;
                }
                return returnArray;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static int[] ByteArrayToIn32Array(byte[] array)
        {
            int[] returnArray;
            int tempInt32;
            int j = 0;
            byte[] paddedBytes = null;
            try
            {
                // Same padding and grouping as the uint version, but the int from ByteArrayToInt32
                // is stored without a cast.
                byte[] groupBytes = new byte[4];
                if (array.Length % 4 != 0)
                {
                    paddedBytes = new byte[array.Length + (4 - array.Length % 4)];
                }
                else
                {
                    paddedBytes = new byte[array.Length];
                }
                System.Buffer.BlockCopy(array, 0, paddedBytes, 0, array.Length);
                returnArray = new int[(paddedBytes.Length / 4)];
                for (int i = 0; i < paddedBytes.Length; i += 4)
                {
                    Buffer.BlockCopy(paddedBytes, i, groupBytes, 0, groupBytes.Length);
                    tempInt32 = ByteArrayToInt32(groupBytes);
                    returnArray[j] = tempInt32;
                    j++;
                }
                return returnArray;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same steps as the byte[] overload; padding is computed from Length, which counts
        /// elements, while Buffer.BlockCopy counts bytes, so the two agree for byte arrays.
        /// </summary>
        public static int[] ByteArrayToIn32Array(Array array)
        {
            int[] returnArray;
            int tempInt32;
            int j = 0;
            byte[] paddedBytes = null;
            try
            {
                byte[] groupBytes = new byte[4];
                if (array.Length % 4 != 0)
                {
                    paddedBytes = new byte[array.Length + (4 - array.Length % 4)];
                }
                else
                {
                    paddedBytes = new byte[array.Length];
                }
                System.Buffer.BlockCopy(array, 0, paddedBytes, 0, array.Length);
                returnArray = new int[(paddedBytes.Length / 4)];
                for (int i = 0; i < paddedBytes.Length; i += 4)
                {
                    Buffer.BlockCopy(paddedBytes, i, groupBytes, 0, groupBytes.Length);
                    // groupBytes is typed byte[], so the byte[] overload of ByteArrayToInt32 is
                    // chosen here, not the Array one.
                    tempInt32 = ByteArrayToInt32(groupBytes);
                    returnArray[j] = tempInt32;
                    j++;
                }
                return returnArray;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
          /// <summary>
          /// Empty tokens are skipped; each token must fit in one byte or Parse throws.
          /// </summary>
          public static List<byte> SplitStringToByteArray(string _string, char[] splitter, bool isHexData)
        {
            string[] tokens;
            List<byte> bytes = new List<byte>();
            try
            {
                // Null or empty input returns an empty list rather than throwing.
                if (string.IsNullOrEmpty(_string))
                    return bytes;
                // Adjacent separators produce empty tokens, which the trim test below skips.
                tokens = _string.Split(splitter);

                for (int i = 0; i < tokens.Length; i++)
                {
                    if (tokens[i].Trim() != string.Empty)
                    {
                                // Remove0x runs in both modes, so "0x10" gives 16 in hex mode but
                                // 10 in decimal mode; a decimal token such as "256" throws
                                // OverflowException.
                                if (isHexData) { bytes.Add(byte.Parse(Remove0x(tokens[i].Trim()), NumberStyles.HexNumber)); }
                                else { bytes.Add(byte.Parse(Remove0x(tokens[i].Trim()))); }
                    }
                }
                return bytes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Swaps the 16-bit halves; 0x12345678 gives 0x56781234.
        /// </summary>
        public static uint SwapTwoBytesUint32(uint data)
        {
             try
            {
               
               // The masks split the value into halves before shifting, so the low half moves to
               // bits 16-31 and the high half to bits 0-15.
               return (((data & 0x0000ffff) << 16) | ((data & 0xffff0000) >> 16));
                 
               
            }
             catch (Exception ex)
            {
                throw ex;
            }
 
        }

        /// <summary>
        /// Bytes joined by '~', such as "0a~ff"; null gives an empty string.
        /// </summary>
        public static string PrepareRxBytes(byte[] readBytes)
        {
            // Starting with "~" and adding "xx~" per byte gives "~0a~ff~" for {0x0a, 0xff}, which
            // the final Trim cuts to "0a~ff"; an empty array trims to "".
            string tempStr = "~";
            try
            {
                if (readBytes == null)
                    return string.Empty;

                for (int i = 0; i < readBytes.Length; i++)
                {
                    tempStr = tempStr + String.Format("{0:x2}~", readBytes[i]);
                }
                return tempStr.Trim(new char[] { '~' });
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// Reverse of PrepareRxBytes: splits on '~', strips 0x per token, and counts non-empty
        /// tokens first to size the array.
        /// </summary>
        public static byte[] PrepareTxBytes(string tx)
        {
            char[] cchar = { '~' };
            string[] str;
            byte[] inData;
            int j = 0;
            int cnt = 0;

            try
            {
                // A null tx throws from Trim, and a blank one throws the explicit message.
                if (tx.Trim() == string.Empty)
                    throw new Exception("Data can not be empty!");
                str = tx.Split(cchar);
                // First pass strips prefixes and counts, so inData gets one slot per non-empty
                // token: "0x0a~~ff" yields tokens "0a", "", "ff" and cnt 2.
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i].Trim().ToLower().StartsWith("0x"))
                        str[i] = str[i].Trim().Remove(0, 2);
                    if (str[i] != string.Empty)
                        cnt++;

                }
                inData = new byte[cnt];
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] != string.Empty)
                    {
                        // Each token must hold one or two hex digits; "100" overflows a byte and
                        // throws.
                        inData[j] = byte.Parse(str[i].Trim(), System.Globalization.NumberStyles.HexNumber);
                        j++;
                    }
                }
                return inData;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
    }
}
