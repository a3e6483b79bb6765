using NALWIN;
using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using lanmeNia;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace lanmeNia
{
    /// <summary>
    /// This static class contains useful functions.
    /// </summary>
    public static class Utility
    {
        private const String ENHANCED_KEY_USAGE_OID = "2.5.29.37";
        private const String OID_CLIENT = "1.3.6.1.5.5.7.3.2";
        private const String OID_AMT = "2.16.840.1.113741.1.2.1";

        /// <summary>
        /// The number of bits in a byte, the content length to pass to GetBitField for a byte.
        /// </summary>
        public const uint BYTE_SIZE_BITS = 8;

        /// <summary>
        /// This static function copies a bit field from source to destination locations both within unsigned integers.
        /// </summary>
        /// <param name="content">
        /// Reference to a 64-bit unsigned integer in which one or more bit fields will be modified.
        /// </param>
        /// <param name="bfValue">
        /// Bit field value to replace the bit field in the content parameter.
        /// </param>
        /// <param name="bfIndex">
        /// The starting bit index of the bit field to be replaced in the content parameter.
        /// </param>
        /// <param name="bfLength">
        /// The number of bits to be replaced in the content parameter.
        /// </param>
        /// <param name="cLength">
        /// The length of the content paramter in bits; this replaces a sizeof() call on the content parameter. For example, when pass
        /// a variable of type uint16, the caller would pass 16 for this parameter and ulong for the content parameter.
        /// </param>
        public static void SetBitField(ref ulong content, ulong bfValue, uint bfIndex, uint bfLength, uint cLength)
        {
            // Verify the content unsigned integer's bit length is not greater than 64 bits.
			if (cLength > 64)
			{
				// ERROR: Invalid input parameter.
				throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable to set bit field in unsigned integer; Specified unsinged integer's bit length , {0}, exceeds maximum allowed length, {1}.", cLength, 64));
			}
            
            // Verify destination content's bit index and length will not exceed the unsigned integer length.
            if ((bfIndex + bfLength) > cLength)
            {
                // ERROR: Invalid input parameter.
                throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable to set bit field in unsigned integer; bit field index, {0}, plus length, {1}, exceeds content's length, {2}.", bfIndex, bfLength, cLength));
            }
            
            // Generate subtrahend.
            ulong subtrahend = ~(ulong.MaxValue << (int)bfLength);

            // Generate zero cut mask; this constructs a bit field of zeros replacing the bit field of ones based on the inputted parameters (e.g. if input bit field is 16-bit 0xFFF0 and index is 4
            // then the the resulting bit field will be 0xFFF00000FFF).
            UInt64 zeroCutMask = 0xFFFFFFFFFFFFFFFF;
            // Example with bfIndex 4 and bfLength 8: the subtrahend is 0xFF, shifted to 0xFF0, so
            // the mask becomes 0xFFFFFFFFFFFFF00F, with zeros only over the field being replaced.
            zeroCutMask ^= (subtrahend << (int)bfIndex);

            // Clear content with zero cut mask.
            content &= zeroCutMask;

            // Set the content's bit field and zero out the rest of the unsigned integer.
            content |= ((bfValue << (int)bfIndex) & ~(zeroCutMask));
        }

        /// <summary>
        /// This static function copies a bit field from source to destination locations both within unsigned integers.
        /// </summary>
        /// <param name="content">
        /// Reference to a 32-bit unsigned integer in which one or more bit fields will be modified.
        /// </param>
        /// <param name="bfValue">
        /// Bit field value to replace the bit field in the content parameter.
        /// </param>
        /// <param name="bfIndex">
        /// The starting bit index of the bit field to be replaced in the content parameter.
        /// </param>
        /// <param name="bfLength">
        /// The number of bits to be replaced in the content parameter.
        /// </param>
        /// <param name="cLength">
        /// The length of the content paramter in bits; this replaces a sizeof() call on the content parameter. For example, when pass
        /// a variable of type uint16, the caller would pass 16 for this parameter and ulong for the content parameter.
        /// </param>
        public static void SetBitField(ref UInt32 content, UInt32 bfValue, uint bfIndex, uint bfLength, uint cLength)
        {
            // Verify the content unsigned integer's bit length is not greater than 32 bits.
            if (cLength > 32)
            {
                // ERROR: Invalid input parameter.
                throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable to set bit field in unsigned integer; Specified unsigned integer's bit length, {0}, exceeds maximum allowed length, {1}.", cLength, 32));
            }

            // Assign content to safe conversion of unassigned integer type (e.g. uint), unlike casting, to unsigned integer.
            UInt64 tempContent = content;

            // Set bit field in pseudo unsigned integer.
            SetBitField(ref tempContent, bfValue, bfIndex, bfLength, cLength);

            // Copy contents of pseudo unsigned integer to input unsigned integer parameter.
            content = (uint)tempContent;
        }

        /// <summary>
        /// This static function copies a bit field from source to destination locations both within unsigned integers.
        /// </summary>
        /// <param name="content">
        /// Reference to a 16-bit unsigned integer in which one or more bit fields will be modified.
        /// </param>
        /// <param name="bfValue">
        /// Bit field value to replace the bit field in the content parameter.
        /// </param>
        /// <param name="bfIndex">
        /// The starting bit index of the bit field to be replaced in the content parameter.
        /// </param>
        /// <param name="bfLength">
        /// The number of bits to be replaced in the content parameter.
        /// </param>
        /// <param name="cLength">
        /// The length of the content paramter in bits; this replaces a sizeof() call on the content parameter. For example, when pass
        /// a variable of type uint16, the caller would pass 16 for this parameter and ulong for the content parameter.
        /// </param>
        public static void SetBitField(ref UInt16 content, UInt16 bfValue, uint bfIndex, uint bfLength, uint cLength)
        {
            // Verify the content unsigned integer's bit length is not greater than 16 bits.
            if (cLength > 16)
            {
                // ERROR: Invalid input parameter.
                throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable to set bit field in unsigned integer; specified unsigned integer's bit length, {0}, exceeds maximum allowed length, {1}.", cLength, 16));
            }

            // Assign content to safe conversion of unassigned integer type (e.g. ushort), unlike casting, to unsigned integer.
            UInt64 tempContent = content;

            // Set bit field in pseudo unsigned integer.
            SetBitField(ref tempContent, bfValue, bfIndex, bfLength, cLength);

            // Copy contents of pseudo unsigned integerr to input unsigned integer parameter.
            content = (ushort)tempContent;
        }

        /// <summary>
        /// This static function modifies a bit field in the content byte with the bit field passed to it.
        /// </summary>
        /// <param name="content">
        /// Reference to a byte in which a bit field will be modified.
        /// </param>
        /// <param name="bfValue">
        /// Bit field value to replace the bit field in the content parameter.
        /// </param>
        /// <param name="bfIndex">
        /// The starting bit index of the bit field to be replaced in the content parameter.
        /// </param>
        /// <param name="bfLength">
        /// The number of bits to be replaced in the content parameter.
        /// </param>
        /// <param name="cLength">
        /// The length of the content paramter in bits; this replaces a sizeof() call on the content parameter. For example, when pass
        /// a variable of type uint16, the caller would pass 16 for this parameter and ulong for the content parameter.
        /// </param>
        public static void SetBitField(ref byte content, byte bfValue, uint bfIndex, uint bfLength, uint cLength)
        {
            // Verify the content unsigned integer's bit length is not greater than 8 bits.
            if (cLength > 8)
            {
                // ERROR: Invalid input parameter.
                throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable to set bit field in unsigned integer; specified unsigned integer's bit length, {0}, exceeds maximum allowed length, {1}.", cLength, 8));
            }

            // Assign content to safe conversion of unassigned integer type (e.g., byte) to unsigned integer.
            ulong tempContent = content;

            // Set bit field in pseudo unsigned integer.
            SetBitField(ref tempContent, bfValue, bfIndex, bfLength, cLength);

            // Copy contents of psuedo unsigned intger to input unsigned integer parameter.
            content = (byte)tempContent;
        }

        /// <summary>
        /// This static function extracts a bit field value from an unsigned integer and returns the value.
        /// </summary>
        /// <param name="content">
        /// An unsigned integer from which the bit field is extracted.
        /// </param>
        /// <param name="bfIndex">
        /// The index of the desired bit field.
        /// </param>
        /// <param name="bfLength">
        /// The number of bits to extract beginning with the bit field index.
        /// </param>
        /// <param name="cLength">
        /// The length of the content paramter in bits; this replaces a sizeof() call on the content paramter. For example, when passing
        /// a variable of type uint16, the caller would pass 16 for this parameter and ulong for the content parameter.
        /// </param>
        /// <returns>
        /// The bit field as an unsigned integer.
        /// </returns>
        public static UInt64 GetBitField(UInt64 content, uint bfIndex, uint bfLength, uint cLength = 64)
        {
            // Verify the content unsigned integer's bit is not greater than 64 bits.
            if (cLength > 64)
            {
                // ERROR: Invalid input parameter.
                throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable to get bit field from unsigned integer; specified unsigned integer's bit length, {0}, exceeds maximum allowed length, {1}.", cLength, 64));
            }

            // Verify bit field is accessable; throw exception if not.
            if ((bfIndex + bfLength) > cLength)
            {
                // ERROR: Invalid input parameter.
                throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable to get bit field from unsigned integer; bit field index, {0}, plus length, {1}, exceeds unsigned integer's bit length, {2}.", bfIndex, bfLength, cLength));
            }
            
            // Generate subtrahend.
            ulong subtrahend = ~(ulong.MaxValue << (int)bfLength);

            // Return computed bit field.
            return ((content >> (int)bfIndex) & subtrahend);
        }

        /// <summary>
        /// This static function copies bytes from an unsigned integer of up to 8 bytes to a destination byte array.
        /// </summary>
        /// <param name="source">
        /// A variable that can hold upto an unsigned integer of 8 bytes; type ulong.
        /// </param>
        /// <param name="sourceIndex">
        /// Index within the source parameter for the copy start location.
        /// </param>
        /// <param name="destination">
        /// A 8 bit unsigned integer array that will contain the desired data.
        /// </param>
        /// <param name="destinationIndex">
        /// Index within the destination parameter for the copy start location.
        /// </param>
        /// <param name="length">
        /// Number of bytes to move from the source parameter to the destination parameter.
        /// </param>
        public static void Copy(UInt64 source, uint sourceIndex, byte[] destination, UInt64 destinationIndex, uint length)
        {
            // The checks sit inside the try, so a null buffer or an out-of-range index also
            // reaches the caller as COPY_FAILED, with the first error's text in the message.
            try
            {
                // Perform input check on destination buffer to make sure it is not null.
                if (destination == null)
                {
                    // ERROR: Invalid input parameter.
                    throw new ArgumentNullException("destination");
                }

                // Verify source soruce index and length will not exceed source length.
                if ((sourceIndex + length) > 8)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source unsigned integer to destination byte array; specified source index, {0}, and length, {1}, exceeds maximum source length, {2} byte(s).", sourceIndex, length, 8));
                }

                // Verify destination index and length will not exceed destination buffer.
                if ((destinationIndex + length) > (UInt64)destination.Length)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source unsigned integer to destination byte array; specified destination index, {0}, plus length, {1}, exceeds maximum destination length, {2} byte(s).", destinationIndex, length, destination.Length));
                }

                // Loop for the number of bytes desired to be copied.
                for (uint byteIndex = 0; byteIndex < length; byteIndex++)
                {
                    // Get byte from the 8-byte, unsigned integer and place it in the destination buffer.
                    destination[destinationIndex + byteIndex] = (byte)GetBitField(source, (sourceIndex + byteIndex) * 8, 8, 64);
                }
            }
            catch (Exception e)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + e.ToString());
            }
        }

        /// <summary>
        /// This static function copies bytes from byte array to an unsigned integer of up to 8 bytes.
        /// </summary>
        /// <param name="source">
        /// An 8 bit unsigned integer array that will contain the desired data.
        /// </param>
        /// <param name="sourceIndex">
        /// Index within the source parameter for the copy start location.
        /// </param>
        /// <param name="destination">
        /// A variable that can hold up to an unsigned integer of 8 bytes; type ulong.
        /// </param>
        /// <param name="destinationIndex">
        /// Index within the destination parameter for the copy start location.
        /// </param>
        /// <param name="length">
        /// Number of bytes to move from the source parameter to the destination parameter.
        /// </param>
        public static void Copy(byte[] source, uint sourceIndex, ref UInt64 destination, uint destinationIndex, uint length)
        {
            // Each byte goes to bits (destinationIndex + n) * 8 upward, little-endian, and only
            // those eight bits are cleared first. Example: source {0x34, 0x12} at index 0 with
            // length 2 turns a zero destination into 0x1234, and any other bytes of the
            // destination keep their values.
            try
            {
                // Perform input check on source buffer to make sure it is not null.
                if (source == null)
                {
                    // ERROR: Invalid input parameter.
                    throw new ArgumentNullException("source");
                }

                // Verify source index and length will not exceed source buffer.
                if ((sourceIndex + length) > (UInt32)source.Length)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source byte array to destination unsigned integer; specified source index, {0}, plus copy length, {1}, exceeds maximum source length, {2} byte(s).", sourceIndex, length, source.Length));
                }

                // Verify destination soruce index and length will not exceed source length.
                if ((destinationIndex + length) > 8)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source byte array to destination unsigned integer; specified destination index, {0}, plus copy length, {1}, exceeds maximum destination length, {2} byte(s).", destinationIndex, length, 8));
                }

                // Loop for the number of bytes desired to be copied.
                for (uint byteIndex = 0; byteIndex < length; byteIndex++)
                {
                    // Get byte from the source buffer and place it in the 8-byte, unsigned integer.
                    SetBitField(ref destination, source[sourceIndex + byteIndex], (destinationIndex + byteIndex) * 8, 8, 64);
                }
            }
            catch (Exception e)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + e.ToString());
            }
        }

        /// <summary>
        /// This static function copies bytes from byte array to an unsigned integer of up to 4 bytes.
        /// </summary>
        /// <param name="source">
        /// An 8 bit unsigned integer array that will contain the desired data.
        /// </param>
        /// <param name="sourceIndex">
        /// Index within the source parameter for the copy start location.
        /// </param>
        /// <param name="destination">
        /// A variable that can hold up to an unsigned integer of 4 bytes; type uint.
        /// </param>
        /// <param name="destinationIndex">
        /// Index within the destination parameter for the copy start location, and maximum index is 3.
        /// </param>
        /// <param name="length">
        /// Number of bytes to move from the source parameter to the destination parameter and maximum length is 4.
        /// </param>
        public static void Copy(byte[] source, uint sourceIndex, ref UInt32 destination, uint destinationIndex, uint length)
        {
            // This overload checks the four-byte limit itself, because the inner call only knows
            // about eight.
            try
            {
                // Verify destination soruce index and length will not exceed source length.
                if ((destinationIndex + length) > 4)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source byte array to destination unsigned integer; specified destination index, {0}, plus copy length, {1}, exceeds maximum destination length, {2} byte(s).", destinationIndex, length, 4));
                }

                // Copy contents from source to destination by creating pseud unsigned integer and copying its contents to input unsigned integer.
                UInt64 tempContent = destination;
                // Any failure inside this call arrives already wrapped as COPY_FAILED and is
                // wrapped again by the catch below.
                Copy(source, sourceIndex, ref tempContent, destinationIndex, length);
                // The range check keeps every write in the low four bytes, and the upper bytes of
                // tempContent came from widening a uint and are zero, so the cast loses nothing.
                destination = (uint)tempContent;
            }
            catch (Exception e)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + e.ToString());
            }
        }

        /// <summary>
        /// This static function copies bytes from byte array to an unsigned integer of up to 2 bytes.
        /// </summary>
        /// <param name="source">
        /// An 8 bit unsigned integer array that will contain the desired data.
        /// </param>
        /// <param name="sourceIndex">
        /// Index within the source parameter for the copy start location.
        /// </param>
        /// <param name="destination">
        /// A variable that can hold up to an unsigned integer of 2 bytes; type ushort.
        /// </param>
        /// <param name="destinationIndex">
        /// Index within the destination parameter for the copy start location, and maximum index is 1.
        /// </param>
        /// <param name="length">
        /// Number of bytes to move from the source parameter to the destination parameter and maximum length is 2.
        /// </param>
        public static void Copy(byte[] source, uint sourceIndex, ref UInt16 destination, uint destinationIndex, uint length)
        {
            try
            {
                // Verify destination soruce index and length will not exceed source length.
                if ((destinationIndex + length) > 2)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source byte array to destination unsigned integer; specified destination index, {0}, plus copy length, {1}, exceeds maximum destination length, {2} byte(s).", destinationIndex, length, 2));
                }

                // Copy contents from source to destination by creating pseud unsigned integer and copying its contents to input unsigned integer.
                UInt64 tempContent = destination;
                Copy(source, sourceIndex, ref tempContent, destinationIndex, length);
                // The two-byte limit checked above keeps every write inside the low 16 bits, so
                // the cast drops only the zero bytes that widening added.
                destination = (ushort)tempContent;
            }
            catch (Exception e)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + e.ToString());
            }
        }

        /// <summary>
        /// This static function copies bytes from byte array to an unsigned integer of 1 byte.
        /// </summary>
        /// <param name="source">
        /// An 8 bit unsigned integer array that will contain the desired data.
        /// </param>
        /// <param name="sourceIndex">
        /// Index within the source parameter for the copy start location.
        /// </param>
        /// <param name="destination">
        /// A variable that can hold an unsigned integer of 1 byte; type byte.
        /// </param>
        /// <param name="destinationIndex">
        /// Index within the destination parameter for the copy start location, and maximum index is 0.
        /// </param>
        /// <param name="length">
        /// Number of bytes to move from the source parameter to the destination parameter and maximum length is 1.
        /// </param>
        public static void Copy(byte[] source, uint sourceIndex, ref byte destination, uint destinationIndex, uint length)
        {
            try
            {
                // Verify destination soruce index and length will not exceed source length.
                if ((destinationIndex + length) > 1)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source byte array to destination unsigned integer; specified destination index, {0}, plus copy length, {1}, exceeds maximum destination length, {2} byte(s).", destinationIndex, length, 1));
                }

                // Copy contents from source to destination by creating pseud unsigned integer and copying its contents to input unsigned integer.
                UInt64 tempContent = destination;
                Copy(source, sourceIndex, ref tempContent, destinationIndex, length);
                // The one-byte limit allows only index 0 with length 0 or 1, so only the low byte
                // can change.
                destination = (byte)tempContent;
            }
            catch (Exception e)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + e.ToString());
            }
        }

        /// <summary>
        /// This static function copies the contents of a structure into an array of bytes.
        /// </summary>
        /// <param name="source">
        /// Structure to copy from; type object.
        /// </param>
        /// <param name="destination">
        /// Array to copy bytes into.
        /// </param>
        /// <param name="destinationIndex">
        /// Index within the destination parameter to begin copying into.
        /// </param>
        /// <param name="length">
        /// Number of bytes to move from the source structure to the destination byte array.
        /// </param>
        public static void Copy(object source, byte[] destination, uint destinationIndex, uint length)
        {
            // Starts as IntPtr.Zero so the finally block can run even when allocation was never
            // reached.
            IntPtr structPointer = IntPtr.Zero;

            // The number of bytes copied is the smaller of length and the marshaled struct size,
            // so a longer length leaves the rest of the destination range as it was.
            try
            {
                // Perform input check on destination buffer to make sure it is not null.
                if (destination == null)
                {
                    // ERROR: Invalid input paramter.
                    throw new ArgumentNullException("destination");
                }

                // First retrieve size of structure.
                int sizeOfStruct = Marshal.SizeOf(source);

                // Verify destination index and length will not exceed destination buffer.
                if ((destinationIndex + length) > destination.Length)
                {
                    // ERROR: Invalid input parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source structure to destination byte array; specified destination array start index, {0}, plus copy length, {1}, exceeds maximum destination length, {2} byte(s).", destinationIndex, length, destination.Length));
                }

                // Allocate a buffer the size of the structure.
                structPointer = Marshal.AllocHGlobal(sizeOfStruct);

                // Copy the structure memory into a byte buffer.
                Marshal.StructureToPtr(source, structPointer, false);

                // Copy bytes at pointer into destination buffer.
                Marshal.Copy(structPointer, destination, (int)destinationIndex, (int)length < sizeOfStruct ? (int)length : sizeOfStruct);
            }
            catch (Exception e)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + e.ToString());
            }
            finally
            {
                // Free memory allocated to perform operation and prevent memory leak.
                Marshal.FreeHGlobal(structPointer);
            }
        }

        /// <summary>
        /// This static function copies contents of a byte array into a structure.
        /// </summary>
        /// <param name="source">
        /// Array to copy bytes from.
        /// </param>
        /// <param name="sourceIndex">
        /// Index within the source paramter to begin copying from.
        /// </param>
        /// <param name="structType">
        /// Structure to copy bytes into; type system.type.
        /// </param>
        /// <returns>
        /// Destination structure.
        /// </returns>
        public static object Copy(byte[] source, uint sourceIndex, Type structType)
        {
            // Starts as IntPtr.Zero so the finally block can free it even when a check fails
            // before allocation.
            IntPtr sourcePointer = IntPtr.Zero;

            try
            {
                if (source == null)
                {
                    // ERROR: Invalid parameter.
                    throw new ArgumentNullException("source");
                }

                // Retrieve size of desired structure size via reflection.
                int sizeOfStruct = Marshal.SizeOf(structType);

                // A uint plus an int is computed as a long, so a large sourceIndex cannot wrap
                // past this check.
                if ((sourceIndex + sizeOfStruct) > source.Length)
                {
                    // ERROR: Invalid parameter.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.RANGE_OUT_OF_BOUNDS, string.Format("Unable able to copy content from source byte array to destination structure; Specified source array start index, {0}, plus destination structure size, {1}, exceeds source array length, {2} byte(s).", sourceIndex, sizeOfStruct, source.Length));
                }

                // Allocate unmanaged memory of desired structure size.
                sourcePointer = Marshal.AllocHGlobal(sizeOfStruct);

                // Copy parsed bytes into structure.
                Marshal.Copy(source, (int)sourceIndex, sourcePointer, sizeOfStruct);

                // Copy unmanaged structure into managed structure.
                return Marshal.PtrToStructure(sourcePointer, structType);
            }
            catch (Exception e)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + e.ToString());
            }
            finally
            {
                // Free memory allocated to perform operation and prevent memory leak.
                Marshal.FreeHGlobal(sourcePointer);
            }
        }

        /// <summary>
        /// This static function copies structure from physical memory; type object.
        /// </summary>
        /// <param name="source">
        /// Physical source of memory to read from.
        /// </param>
        /// <param name="structType">
        /// Destination structure; type object.
        /// </param>
        /// <returns>
        /// Destination structure; type object.
        /// </returns>
        public static object Copy(UInt32 source, Type structType)
        {
            // The 32-bit physical address is widened, and the full marshaled size of the type is
            // read.
            return Copy(source, structType, (uint)Marshal.SizeOf(structType));
        }

        /// <summary>
        /// This static function copies structure from physical memory; type object.
        /// </summary>
        /// <param name="source">
        /// Physical source of memory to read from.
        /// </param>
        /// <param name="structType">
        /// Destination structure; type object.
        /// </param>
        /// <param name="size">
        /// Size of structure to read from physical memory.
        /// </param>
        /// <returns>
        /// Destination structure; type object.
        /// </returns>
        public static object Copy(UInt64 source, Type structType, UInt32 size)
        {
            // Starts as IntPtr.Zero so the finally block can run when the size check throws before
            // allocation.
            IntPtr destinationLocation = IntPtr.Zero;

            // Size must be from 1 to the struct size. Any struct bytes beyond size stay zero
            // because the buffer is cleared before the read.
            try
            {
                // Get size of target structure type.
                int structSize = Marshal.SizeOf(structType);

                // Verify input parameter size is not zero.
                if (size == 0 || size > structSize)
                {
                    // ERROR: Invalid parameter.
                    throw new Exception(string.Format("Size of source physical memory, {0}, exceeds size of {1} structure, {2}, or is equal to zero.", size, structType?.Name, structSize));
                }

                // Allocate local destination buffer.
                destinationLocation = Marshal.AllocHGlobal(structSize);

                // Set source byte to zero so in case input structure type is larger than size of physical memory value, value in excess can be zeroed out.
                Memory.Memset(destinationLocation, 0, (UInt32)structSize);

                // Read from physical memory.
                KernelMemorySpace.ReadProtectedPhysicalMemory(destinationLocation, source, size);

                // Assign sdtructure in size to input structure type.
                return Marshal.PtrToStructure(destinationLocation, structType);
            }
            catch (Exception exception)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + exception.ToString());
            }
            finally
            {
                // Free memory allocated to perform operation and prevent memory leak.
                Marshal.FreeHGlobal(destinationLocation);
            }
        }

        /// <summary>
        /// This static function copies structure from virtual memory; type object.
        /// </summary>
        /// <param name="source">
        /// Virtual source of memory to read from.
        /// </param>
        /// <param name="structType">
        /// Destination structure; type object.
        /// </param>
        /// <returns>
        /// Destination structure; type object.
        /// </returns>
        public static object Copy(IntPtr source, Type structType)
        {
            // Reads the full marshaled size of the type from the given address.
            return Copy(source, structType, (uint)Marshal.SizeOf(structType));
        }

        /// <summary>
        /// This static function copies structure from virtual memory; type object.
        /// </summary>
        /// <param name="source">
        /// Virtual source of memory to read from.
        /// </param>
        /// <param name="structType">
        /// Destination structure; type object.
        /// </param>
        /// <param name="size">
        /// Size of structure to read from virtual memory.
        /// </param>
        /// <returns>
        /// Destination structure; type object.
        /// </returns>
        public static object Copy(IntPtr source, Type structType, UInt32 size)
        {
            // Starts as IntPtr.Zero so the finally block can run when the size check fails before
            // allocation.
            IntPtr destinationLocation = IntPtr.Zero;

            // Same rule as the physical-memory version: size from 1 to the struct size, and the
            // tail is zero-filled by the clear before the copy.
            try
            {
                // Get size of target structure type.
                int structSize = Marshal.SizeOf(structType);

                // Verify input parameter size is not zero.
                if (size == 0 || size > (UInt64)structSize)
                {
                    // ERROR: Invalid parameter.
                    throw new Exception(string.Format("Size of source virtual memory, {0}, exceeds size of {1} structure, {2}, or is equal to zero.", size, structType?.Name, structSize));
                }

                // Allocate local destination buffer.
                destinationLocation = Marshal.AllocHGlobal(structSize);

                // Set source byte to zero so in case input structure type is larger than size of virtual memory value, value in excess can be zeroed out.
                Memory.Memset(destinationLocation, 0, (UInt32)structSize);

                // Read from virtual memory.
                Memory.Memcpy(destinationLocation, source, size);

                // Assign structure in size to input structure type.
                return Marshal.PtrToStructure(destinationLocation, structType);
            }
            catch (Exception exception)
            {
                // An exception was detected, indicating copy failure.
                throw new lanmeNiaException(lanmeNiaStatusCodes.COPY_FAILED, "Failure is due to the following:" + '\n' + exception.ToString());
            }
            finally
            {
                // Free memory allocated to perform operation and prevent memory leak.
                Marshal.FreeHGlobal(destinationLocation);
            }
        }

        /// <summary>
        /// This static function converts an array of bytes to a 64-bit unsigned integer starting from byte 0.
        /// </summary>
        /// <param name="source">
        /// Byte array containing the bytes to convert.
        /// </param>
        /// <param name="sourceIndex">
        /// The starting index in the source parameter to convert.
        /// </param>
        /// <param name="length">
        /// The maximum length to convert from index in the source parameter.
        /// </param>
        public static UInt64 ConvertBytesToUInt(byte[] source, uint sourceIndex, uint length)
        {
            try
            {
                // Starts at zero, so when fewer than eight bytes are copied the high bytes stay
                // zero. Example: {0xFF} gives 0xFF, not a sign-extended value.
                UInt64 convertedSource = 0;

                // Copy bytes into the converted source variable of a 64-bit unsigned integer.
                Copy(source, sourceIndex, ref convertedSource, 0, length);

                // More than eight bytes, or an index past the array, fails inside Copy and is
                // reported here as CONVERT_TO_FAILED.
                return convertedSource;
            }
            catch (Exception exception)
            {
                // StatusCode is a struct, so this local is a copy and setting its message affects
                // only this exception.
                StatusCode convertFailStatusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                // The text of the inner exception, including any nested COPY_FAILED wrapping, goes
                // into the message.
                convertFailStatusCode.message = "Failure to convert byte array to 64-bit unsigned integer is due to the following:" + '\n' + exception.ToString();

                // Throw exception with constructed status code and message.
                throw new lanmeNiaException(convertFailStatusCode);
            }
        }

        /// <summary>
        /// This static function can convert a structure in memory to a byte array.
        /// </summary>
        /// <param name="structure">
        /// Structure in memory to be converted into a byte array with an object type.
        /// </param>
        /// <returns>
        /// A byte array the size of the structure containing its data.
        /// </returns>
        public static Byte[] ConvertStructureToByteArray(Object structure)
        {
            try
            {
                // A null structure or a type that cannot be marshaled throws here and is reported
                // as CONVERT_TO_FAILED.
                int sizeOfStruct = Marshal.SizeOf(structure);

                // Allocate byte buffer for structure memory.
                Byte[] buffer = new Byte[sizeOfStruct];

                // Copy structure into byte buffer.
                Copy(structure, buffer, 0, (uint)sizeOfStruct);

                // The buffer is exactly the marshaled size, so the whole structure is copied.
                return buffer;
            }
            catch (Exception exception)
            {
                // A copy of the struct, so changing its message leaves the shared status code
                // unchanged.
                StatusCode convertFailureStatusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                convertFailureStatusCode.message = "Failure to convert memory in strcuture to an array of bytes is due to the following:" + '\n' + exception.ToString();

                // An exception was detected, indicating convert failure to perform operation.
                throw new lanmeNiaException(convertFailureStatusCode);
            }
        }

        /// <summary>
        /// This static function converts an array of bytes to a string and is used to parse out string data from an array of bytes. The conversion start at
        /// the first byte and stops when the first 0 or null-terminating byte is detected.
        /// </summary>
        /// <param name="bytes">
        /// Byte array to convert to a string.
        /// </param>
        /// <returns>
        /// A string converted from the byte array.
        /// </returns>
        public static string ConvertByteArrayToString(byte[] bytes)
        {
            // Each byte becomes the char with the same code, with no text encoding applied; bytes
            // 0x80 to 0xFF map to U+0080 to U+00FF. An empty array, or one starting with 0, gives
            // an empty string.
            try
            {
                // Verify that input parameter is not null.
                if (bytes is null)
                {
                    // ERROR: Invalid input parameter.
                    throw new ArgumentNullException("bytes");
                }

                // Allocate a string buffer.
                StringBuilder stringBuffer = new StringBuilder();

                // Traverse the byte buffer and append its contents to the string zero or a null-terminating byte is reached.
                for (int byteIndex = 0; byteIndex < bytes.Length && bytes[byteIndex] != 0; byteIndex++)
                {
                    // Append character in bytes to string.
                    stringBuffer.Append((char)bytes[byteIndex]);
                }

                // A buffer with no zero byte is converted in full.
                return stringBuffer.ToString();
            }
            catch (Exception exception)
            {
                // A copy of the struct, so changing its message leaves the shared status code
                // unchanged.
                StatusCode convertFailStatusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                convertFailStatusCode.message = "Failure to convert byte array to string is due to the following:" + '\n' + exception.ToString();

                // An exception was detected, indicating convert failure to perform operation.
                throw new lanmeNiaException(convertFailStatusCode);
            }
        }

        /// <summary>
        /// This static function converts an array of bytes to a string and is used to parse out string data from an array of bytes. The conversion start at
        /// and index specified and the byte length specified.
        /// </summary>
        /// <param name="bytes">
        /// Byte array to convert to a string.
        /// </param>
        /// <param name="startIndex">
        /// The index within the byte array to start conversion.
        /// </param>
        /// <param name="length">
        /// The max bytes to convert from the index passed in starting in the byte array passed in.
        /// </param>
        /// <returns>
        /// A string converted from the byte array.
        /// </returns>
        public static string ConvertByteArrayToString(byte[] bytes, uint startIndex, uint length)
        {
            // A range that runs past the end of the array throws IndexOutOfRangeException in the
            // loop, which is reported as CONVERT_TO_FAILED.
            try
            {
                // Verify that input parameter is not null.
                if (bytes is null)
                {
                    // ERROR: Invalid input parameter.
                    throw new ArgumentNullException("bytes");
                }

                // Allocate a string buffer.
                StringBuilder stringBuffer = new StringBuilder();

                // Example: startIndex 2 and length 4 read indices 2 through 5, stopping sooner at
                // the first zero byte.
                uint endIndex = (startIndex + length);
                // Traverse the byte buffer and append its contents to the string until the maximum length in bytes from the index.
                for (int byteIndex = (int)startIndex; byteIndex < endIndex; byteIndex++)
                {
                    // A zero byte ends the string early, so bytes after it in the range are
                    // ignored.
                    if (bytes[byteIndex] != 0)
                    {
                        // Append character in bytes to string.
                        stringBuffer.Append((char)bytes[byteIndex]);
                    }
                    else
                    {
                        // Return string buffer if 0 byte is encountered.
                        return stringBuffer.ToString();
                    }
                }

                // Return string buffer if max length was reached before reaching block after 0 byte.
                return stringBuffer.ToString();
            }
            catch (Exception exception)
            {
                // A copy of the struct, so changing its message leaves the shared status code
                // unchanged.
                StatusCode convertFailStatusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                convertFailStatusCode.message = "Failure to convert byte array to string is due to the following:" + '\n' + exception.ToString();

                // An exception was detected, indicating convert failure to perform operation.
                throw new lanmeNiaException(convertFailStatusCode);
            }
        }

        /// <summary>
        /// This static function converts a string to an array of signed bytes.
        /// </summary>
        /// <param name="s">
        /// String to convert.
        /// </param>
        /// <returns>
        /// Signed array of bytes converted from the inputted string.
        /// </returns>
        public static sbyte[] ConvertStringToSByteArray(string s)
        {
            // Check input parameter for validity.
            if (string.IsNullOrEmpty(s))
            {
                // ERROR: Invalid input parameter.
                throw new ArgumentNullException("s");
            }

            // Calcualte buffer size of sbytes array.
            sbyte[] sbytes = new sbyte[s.Length];

            // Fill buffer by copying casting single characters in string into buffer.
            for (int charIndex = 0; charIndex < sbytes.Length; charIndex++)
            {
                // Each UTF-16 char is cast to sbyte without a check, keeping only its low eight
                // bits: 'A' gives 65, and 'é' (0xE9) gives -23.
                sbytes[charIndex] = (sbyte)s[charIndex];
            }

            // The result has exactly one element per char and no terminating zero.
            return sbytes;
        }

        /// <summary>
        /// This static function allocates a buffer and copies data from the input pointer into the buffer.
        /// </summary>
        /// <param name="ptr">
        /// Pointer to memory.
        /// </param>
        /// <param name="startIndex">
        /// Index to start copying from the pointer parameter.
        /// </param>
        /// <param name="length">
        /// Number of bytes to copy from the pointer parameter.
        /// </param>
        /// <returns>
        /// Byte array of the data at the pointer passed in.
        /// </returns>
        public static byte[] ConvertPtrToByteArray(IntPtr ptr, UInt32 startIndex, UInt32 length)
        {
            // The pointer is offset by startIndex bytes, and length bytes are copied from there
            // into a new managed array.
            try
            {
                // Allocate a byte buffer the size of the length requested to be copied.
                byte[] buffer = new byte[length];

                // Copy memory at pointer into buffer.
                Marshal.Copy(IntPtr.Add(ptr, (int)startIndex), buffer, 0, (int)length);

                // The result is a managed copy, so it stays valid after the unmanaged memory is
                // freed.
                return buffer;
            }
            catch (Exception exception)
            {
                // A copy of the struct, so changing its message leaves the shared status code
                // unchanged.
                StatusCode convertFailStatusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                convertFailStatusCode.message = "Failure to convert unmanaged memory at pointer to a byte array is due to the following:" + '\n' + exception.ToString();

                // An exception was detected, indicating convert failure to perform operation.
                throw new lanmeNiaException(convertFailStatusCode);
            }
        }

        /// <summary>
        /// This static function converts physical memory of variable length into an array of bytes.
        /// </summary>
        /// <param name="address">
        /// 64 bit, unsigned intgeger of the physical memory location.
        /// </param>
        /// <param name="length">
        /// Length of the segment of physical memory to convert into an array of bytes.
        /// </param>
        /// <returns>
        /// Array of bytes with starting index 0.
        /// </returns>
        public static byte[] ConvertPhysicalMemoryToByteArray(UInt64 address, UInt32 length)
        {
            // Starts as IntPtr.Zero so the finally block can run when allocation fails.
            IntPtr buffer = IntPtr.Zero;

            try
            {
                // Allocate buffer.
                buffer = Marshal.AllocHGlobal((int)length);

                // Copy physical memory into buffer.
                KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, address, length);

                // The bytes are copied into a managed array before the finally block frees the
                // unmanaged buffer.
                return ConvertPtrToByteArray(buffer, 0, length);
            }
            catch (Exception exception)
            {
                // A copy of the struct, so changing its message leaves the shared status code
                // unchanged.
                StatusCode convertFailStatusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                convertFailStatusCode.message = "Failure to convert memory at physical address to a byte array is due to the following:" + '\n' + exception.ToString();

                // An exception was detected, indicating convert failure to perform operation.
                throw new lanmeNiaException(convertFailStatusCode);
            }
            finally
            {
                // Free memory allocated to perform operation and prevent memory leak.
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// This static function converts a value in bytes to megabytes.
        /// </summary>
        /// <param name="bytes">
        /// 32 bit unsigned integer or value in bytes.
        /// </param>
        /// <returns>
        /// A double value representing the conversion from bytes to megabytes.
        /// </returns>
        public static double ConvertByteToMBytesUnit(uint bytes)
        {
            // Bytes that will fit in a megabyte.
            const double MB = 1024 * 1024;

            // Binary megabytes: 1048576 gives 1.0 and 1572864 gives 1.5.
            return (bytes / MB);
        }

        /// <summary>
        /// This static function converts a 32-bit value from network byte order to host byte order.
        /// </summary>
        /// <param name="value">
        /// Unsigned integer to convert from network to host byte order.
        /// </param>
        /// <returns>
        /// Value converted from network to host byte order format.
        /// </returns>
        public static UInt32 NetworkToHostByteOrder(uint value)
        {
            try
            {
                // Convert network to host byte order format.
                UInt32 byte1 = (UInt32)GetBitField(value, 0, 8, 32);
                // Each byte is pulled out separately, low byte first, so it can be placed in the
                // reversed position below.
                UInt32 byte2 = (UInt32)GetBitField(value, 8, 8, 32);
                UInt32 byte3 = (UInt32)GetBitField(value, 16, 8, 32);
                UInt32 byte4 = (UInt32)GetBitField(value, 24, 8, 32);
                
                // The four bytes are always swapped, whatever the host byte order. Example:
                // 0x12345678 becomes 0x78563412.
                return (byte1 << 24) | (byte2 << 16) | (byte3 << 8) | byte4;
            }
            catch (Exception exception)
            {
                // A copy of the struct, so changing its message leaves the shared status code
                // unchanged.
                StatusCode convertFailStatusCode = lanmeNiaStatusCodes.CONVERT_TO_FAILED;

                convertFailStatusCode.message = string.Format("Failed to convert value, 0x{0:X8}, from network to host byte order due to the following:" + '\n' + exception.ToString(), value);

                // An exception was detected, indicating convert failure to perform operation.
                throw new lanmeNiaException(convertFailStatusCode);
            }            
        }

        /// <summary>
        /// To the bit-description of a particular bit index.
        /// </summary>
        /// <param name="bitmap">
        /// Array of BIT_DESC descriptions.
        /// </param>
        /// <param name="bitIndex">
        /// The starting bit index to search for.
        /// </param>
        /// <returns>
        /// Found BIT_DESC structure if a valid index and the bitmap contains the bit description.
        /// </returns>
        public static BIT_DESC FindBitDesc(BIT_DESC[] bitmap, UInt32 bitIndex)
        {
            // Only a null array is rejected; an empty array falls through to the empty result.
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            // Search through bit desciption array to find index that maps to input bit index parameter.
            foreach(BIT_DESC bit in bitmap)
            {
                // If bit index is within the range, return the BIT_DESC object.
                if(bitIndex >= bit.StartBit && bitIndex <= bit.EndBit)
                {
                    // The first entry whose inclusive range holds the index wins, so when ranges
                    // overlap, array order decides the result.
                    return bit;
                }
            }

            // Return empty BIT_DESC object.
            return new BIT_DESC(0, 0, "", "", "");
        }

        /// <summary>
        /// This struct represents a BIT_DESC that details the start bit, end bit, register name, name, and description of a bit(s).
        /// </summary>
        public struct BIT_DESC
        {
            /// <summary>
            /// StartBit and EndBit are inclusive bit positions; FindBitDesc matches an index only
            /// from StartBit through EndBit.
            /// </summary>
            public UInt32 StartBit;
            public UInt32 EndBit;
            public String RegisterName;
            public String Name;
            public String Desc;

            /// <summary>
            /// This constructor sets the StartBit, EndBit, RegisterName, and Name data.
            /// </summary>
            public BIT_DESC(uint startBit, uint endBit, string registerName, string name)
            {
                this.StartBit = startBit;
                this.EndBit = endBit;
                this.RegisterName = registerName;
                this.Name = name;
                // Desc is set to an empty string rather than left null, so both constructors leave
                // every string field set.
                this.Desc = "";
            }

            /// <summary>
            /// This constructor sets the StartBit, EndBit, RegisterName, Name, and Desc data.
            /// </summary>
            public BIT_DESC(uint startBit, uint endBit, string registerName, string name, string desc)
            {
                this.StartBit = startBit;
                this.EndBit = endBit;
                this.RegisterName = registerName;
                this.Name = name;
                this.Desc = desc;
            }

            /// <summary>
            /// This property calculates the number of bits represented by the bit description (e.g. StartBit: 0, EndBit: 0, Length: 1).
            /// </summary>
            public UInt32 Length
            {
                get
                {
                    // Both ends are inclusive. Example: StartBit 4 and EndBit 7 give 4. The empty
                    // result of FindBitDesc (0, 0) reports 1.
                    return (EndBit - StartBit + 1);
                }
            }
        }

        /// <summary>
        /// This static function resolves a path to an absolute path.
        /// </summary>
        /// <param name="str">
        /// String containing a relative or absolute path.
        /// </param>
        /// <returns>
        /// Absolute path represented by the relative or absolute path string passed in.
        /// </returns>
        public static String GetAbsolutePath(string str)
        {
            // Validate input parameter.
            if (String.IsNullOrEmpty(str))
            {
                // An empty string is rejected along with null, both as ArgumentNullException.
                throw new ArgumentNullException("str");
            }

            // Back up the original string passed in.
            String absolutePath = str;

            // If the relative path provided was a similar path format to what Cygwin produces, then prepend the current executing directory
            // since it is an aboslute path that should have been constructed with the current working directory.
            if (str[0] == '.')
            {
                // Only paths whose first character is '.' are anchored to the application base
                // directory. Other relative paths are resolved by GetFullPath against the
                // process's current directory.
                absolutePath = AppDomain.CurrentDomain.BaseDirectory + str;
            }

            // Get the absolute path.
            absolutePath = System.IO.Path.GetFullPath(absolutePath);

            // Return absolute path.
            return absolutePath;
        }

        private static Boolean CheckExtension(X509Certificate2 cert)
        {
            // Returns null when the certificate has no extension under the enhanced key usage OID,
            // and the cast gives null when the extension there is not an
            // X509EnhancedKeyUsageExtension.
            X509EnhancedKeyUsageExtension extKeyExtension = cert.Extensions[ENHANCED_KEY_USAGE_OID] as X509EnhancedKeyUsageExtension;
            // A certificate without an enhanced key usage extension is never accepted.
            return extKeyExtension != null && VerifyEnhancedKeyUsage(extKeyExtension);
        }

        private static bool VerifyEnhancedKeyUsage(X509EnhancedKeyUsageExtension ext)
        {
            // Both usages must be present; the certificate is accepted only when the client
            // authentication OID and the OID_AMT usage both appear.
            Boolean oidClient = false;
            Boolean oidAmt = false;

            foreach (Oid oid in ext.EnhancedKeyUsages)
            {
                // Exact string match of dotted OIDs; any other usages in the list are ignored.
                if (oid.Value.Equals(OID_AMT))
                    oidAmt = true;
                else if (oid.Value.Equals(OID_CLIENT))
                    oidClient = true;

                // Stops scanning as soon as both usages have been seen.
                if (oidAmt && oidClient)
                    break;
            }

            // Returns true only when both flags are set.
            if (oidAmt)
                return oidClient;

            return false;
        }

        /// <summary>
        /// Returns the first certificate in the current user's personal store whose subject name
        /// contains certName and which has both usages. It returns null when none match or when any
        /// step fails.
        /// </summary>
        public static X509Certificate2 GetCertificate(String certName)
        {
            // The using block disposes the store, so it is released even when a match returns
            // early.
            using (X509Store certStore = new  X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                if (certStore == null)
                {
                    return null;
                }
                // Read-only access is enough, because the store is only searched.
                certStore.Open(OpenFlags.ReadOnly);
                try
                {
                    // validOnly is false, so certificates that fail chain validation or are
                    // expired are still returned by the search and are checked only for their key
                    // usages.
                    X509Certificate2Collection collection = certStore.Certificates.Find(X509FindType.FindBySubjectName, certName, false);
                    foreach (var c in collection)
                    {
                        if(CheckExtension(c))
                        {
                            // The first match in the search order wins, even when several
                            // certificates qualify.
                            return c;
                        }
                    }
                    return null;
                }
                catch (Exception)
                {
                    // Any exception, such as a store that cannot be opened or read, is turned into
                    // a null result, so callers cannot tell a failure from no match.
                    return null;
                }
                finally
                {
                    if(certStore != null)
                    {
                        // Closed in finally so the store is closed on every return path, including
                        // the early return of a match.
                        certStore.Close();
                    }
                }
            }
        }
    }
}
