using System;

namespace tutilities
{
    /// <summary>
    /// A utility class for operations with bytes
    /// </summary>
    public class ResizeMaster
    {
        /// <summary>
        /// A method that allow to join bytes into
        /// 32 bit values
        /// </summary>
        /// <param name="bytes">an array of bytes</param>
        /// <returns></returns>
        public static int[] Resize(byte[] bytes)
        {
            if (bytes.Length == 0 || bytes == null)
            {
                throw new Exception("Input value can not be empty or null!");
            }

            try
            {

                // divide by 4 = 1byte*4 
                int[] sections = new int[((bytes.Length + 3) / 4)];
                int sum = 0;
                int j = 0;
                // k starts at -1 so that the first group boundary at i == 0 moves it to index 0.
                int k = -1;

                for (int i = 0; i < bytes.Length; i++)
                {
                    if (i % 4 == 0)
                    {
                        if (i > 0)
                        {
                            sections[k] = sum;
                        }
                        j = 0;
                        sum = 0;
                        k++;
                    }

                    // Bytes are packed little-endian: byte j of each group of four goes to bits 8j
                    // to 8j+7, so 01 02 03 04 gives 0x04030201. A byte of 0x80 or more at j == 3
                    // makes the int negative.
                    sum = (bytes[i] << (8 * j)) + sum;
                    j++;
                }

                // This stores the last group, whether full or partial. For example, 5 bytes give 2
                // ints, and the second holds only the fifth byte in its low 8 bits.
                if (k >= 0)
                {
                    sections[k] = sum;
                }

                return sections;
            }
            catch (Exception e)
            {

                throw e;
            }
        }
    }
}
