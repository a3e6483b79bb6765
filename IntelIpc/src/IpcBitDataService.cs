using System;
using Intel.Ipc.Interop;
using System.Security;

namespace Intel.Ipc
{
  /// <summary>
  ///  The IPC_BitData Service provides various operations for handling bit vectors (arrays of bits) that have been encapsulated in a buffer in memory. This service provides the following four categories of functions:
  /// <ul><li>Functions to Create and Destroy IPC_BitData buffers and extract field values that you can use with all BitData function libraries. </li><li>Functions in the libipc_BitData.so/ipc_BitData.dll library to initialize, duplicate, and transform IPC_BitData buffers and extract or set the bit value of buffers. </li><li>Function in the library libipc_BitDataOperations.so/ipc_BitDataOperations.dll to apply arithmetic (addition, multiplication), comparison (less than, greater than), and logical methods to buffers (default little Endian). </li><li>Function in the library libipc_BitDataOperations_BE.so / ipc_BitDataOperations_BE.dll that uses the same methods but with big Endian assumptions. </li><li>p&gt;&amp;gt;&lt;B&gt;Minimum Software Version:&lt;/B&gt; 1.6 </li></ul> 
  /// </summary>
	public class IpcBitDataService : IBitData, IBitDataOperations, IDisposable
	{
		/// <summary>
		/// Holds the single wrapper handed out by GetInstance. Dispose sets it back to null, so the
		/// next GetInstance call builds a new wrapper from the service structures passed in at that
		/// time.
		/// </summary>
		private static volatile IpcBitDataService serviceInstance;
	  ///<summary>
	  ///Represents the IPC_BitData Service Data Level
	  ///</summary>
	  private BitDataService _bitData;
	  ///<summary>
	  ///Represents the IPC_BitData Service Operations Level
	  ///</summary>
	  private BitDataOperationsService _bitDataOperations;

		/// <summary>
		/// An explicit static constructor stops the type from being marked beforefieldinit, so
		/// static field initialization runs only on first use of the type.
		/// </summary>
		static IpcBitDataService()
		{
		}

		///<summary>
		///Instance of the <code>IpcBitDataService</code> wrapper class.
		///</summary>

		private IpcBitDataService(Service_BitData serviceBitData, Service_BitDataOperations serviceBitDataOperations)
		{
			// Both levels are fetched through their own GetInstance calls. This wrapper keeps
			// references to them and releases both in Dispose.
			_bitData = BitDataService.GetInstance(serviceBitData);
			_bitDataOperations = BitDataOperationsService.GetInstance(serviceBitDataOperations);
		}

		///<summary>
		///Returns the Singleton Instance pointer of the IPC_BitData Service Interface
		///</summary>
		///<param name="serviceBitData"> IPC_BitData service structure returned by IPC_GetService </param>
		///<param name="serviceBitDataOperations"> IPC_BitDataOperations service structure returned by IPC_GetService </param>
		internal static IpcBitDataService GetInstance(Service_BitData serviceBitData, Service_BitDataOperations serviceBitDataOperations)
		{
			// The null check and the assignment are not locked. Two threads that both find the
			// field null can each build a wrapper, and the last write wins. Volatile only makes
			// the latest write visible to other threads.
			if (serviceInstance == null)
			{
				// The arguments are used only when no instance exists yet. After that, later calls
				// return the first wrapper and ignore the service structures they pass in.
				serviceInstance = new IpcBitDataService(serviceBitData, serviceBitDataOperations);
			}
			return serviceInstance;
		}

				///<summary>
		///Creates a buffer containing a bit vector of the specified size. 
		///</summary>
		///<param name="bitSize">[Input]  the size of the bit vector to be placed in the buffer. </param>
		///<param name="value">[Input]  the value to be placed in the buffer. This value is truncated if the necessary size to hold it is greater than the value entered for the bitSize parameter. </param>
		 public IPC_BitData Create (int bitSize, UInt64 value)
			{
				// Values wider than bitSize are truncated to fit. For example, bitSize 4 with
				// value 0x1F keeps the low four bits, 0xF.
				return (_bitData.Create(bitSize, value));
			}

				///<param name="rawData">[Input]  a pointer to the raw data used to initialize the IPC_BitData buffer. The number of bytes addressed by this pointer must be greater than or equal to the value in the numBytes parameter. </param>
		///<param name="numBits">[Input]  specifies the number of bits (less than or equal to 64) from the source data to use to initialize the new IPC_BitData record. </param>
		///<param name="numBytes">[Input]  specifies the size of the array of bytes referenced by the rawData parameter. The value of the numBytes parameter should be greater than or equal to the ceiling of the value in the numBits parameter divided by eight. </param>
		 public IPC_BitData CreateFromRawBits (Byte[] rawData, int numBits, int numBytes)
			{
				// rawData must hold at least numBytes bytes, and numBytes must be at least
				// ceil(numBits / 8). For example, 12 bits need 2 bytes.
				return (_bitData.CreateFromRawBits(rawData, numBits, numBytes));
			}

				///<param name="str">[Input]  the input string. This string uses the &lt;b&gt;low-to-high&lt;/b&gt; ordering convention similar to the output of the toString function. If the input string is longer than the requested buffer size, the higher order bits are truncated to fit. If the input string contains a number larger than the size of the buffer, the number is truncated to fit. </param>
		 public IPC_BitData CreateFromString (String str)
			{
				return (_bitData.CreateFromString(str));
			}

				///<param name="bitData">[Input]  pointer to the IPC_BitData buffer whose contents are to be copied and whose bit data is referenced by the parameter value. </param>
		 public IPC_BitData Copy (IPC_BitData bitData)
			{
				return (_bitData.Copy(bitData));
			}

				///<param name="bitData">[Input]  a pointer to the IPC_BitData structure that is to be deleted. </param>
		 public void Destroy (IPC_BitData bitData)
			{
				// After this call the native buffer is released. Any further use of bitData in
				// this wrapper passes a released handle.
				_bitData.Destroy(bitData);
			}

				///<param name="bitData">[Input/Output]  a pointer to an array of IPC_BitData pointers. The deleted IPC_BitData record pointers are cleared in the buffer, but the array is not destroyed. </param>
		///<param name="numItems">[Input]  indicates the number of pointers contained in the bid array that are to be destroyed. </param>
		 public void DestroyManyBitData (IPC_BitData[] bitData, UInt32 numItems)
			{
				// Only the first numItems entries are destroyed. The array itself stays allocated
				// and its entries are cleared.
				_bitData.DestroyManyBitData(bitData, numItems);
			}

				///<summary>
		///Retrieves a bit vector of at most 64 bits from a position within an IPC_BitData buffer. If a contiguous set of extracted bits, when extended to a multiple of 8 bits, would go beyond the allocated bit size of the buffer, only the bits available in the buffer are returned. 
		///</summary>
		///<param name="bitData">[Input]  the buffer from which to extract bits. </param>
		///<param name="bitOffset">[Input]  the position in the buffer from which to extract the bit vector. </param>
		///<param name="bitSize">[Input]  the number of bits to extract. A value of 0 causes the return value to be 0. </param>
		 public UInt64 Extract (IPC_BitData bitData, int bitOffset, int bitSize)
			{
				// A bitSize of 0 returns 0. At most 64 bits fit in the returned value.
				return (_bitData.Extract(bitData, bitOffset, bitSize));
			}

				///<summary>
		///Retrieves a bit vector of at most 64 bits from an IPC_BitData buffer and returns them as an IPC_BitData buffer. 
		///</summary>
		///<param name="bitData">[Input]  the buffer from which to extract the bits. </param>
		///<param name="bitOffset">[Input]  the positional offset in the buffer of the start of the vector from which to extract the bits. </param>
		///<param name="bitSize">[Input]  the number of bits to extract. If ((numBits + bitSize) &gt; bid-&gt;size), the return value will be NULL. </param>
		 public IPC_BitData ExtractAsBitData (IPC_BitData bitData, int bitOffset, int bitSize)
			{
				// The result is a new buffer, so the caller owns it and releases it with Destroy.
				return (_bitData.ExtractAsBitData(bitData, bitOffset, bitSize));
			}

				///<summary>
		///Extracts a bit vector of at most 64 bits and returns it in a Uint64. This function is similar to the function &lt;code&gt;BitData_ExtractAsRawBits&lt;/code&gt;, and is intended to make transition from early versions of this interface easier. 
		///</summary>
		///<param name="bitData">[Input]  the buffer from which to extract the value. </param>
		///<param name="bitOffset">[Input]  the buffer from which to begin extracting the value. </param>
		///<param name="bitSize">[Input]  the number of bits to extract. </param>
		 public Byte[] ExtractAsRawBits (IPC_BitData bitData, int bitOffset, int bitSize)
			{
				return (_bitData.ExtractAsRawBits(bitData, bitOffset, bitSize));
			}

				///<summary>
		///Returns the first 64 bits of a bit vector encapsulated in a buffer. This function calls the internal function BitData_Extract. 
		///</summary>
		///<param name="bitData">[Input]  the buffer from which the value is returned. </param>
		///<param name="bitOffset">[Input]  the bit offset within the buffer to start extracting the value. </param>
		 public UInt64 ToUInt64 (IPC_BitData bitData, int bitOffset)
			{
				// This reads 64 bits starting at bitOffset. The 32, 16 and 8 bit variants below
				// differ only in width.
				return (_bitData.ToUInt64(bitData, bitOffset));
			}

				///<summary>
		///Returns the first 32 bits of a bit vector encapsulated in a buffer. This function calls the internal function BitData_Extract. 
		///</summary>
		///<param name="bitData">[Input]  the buffer from which the value is returned. </param>
		///<param name="bitOffset">[Input]  the bit offset within the buffer to start extracting the value. </param>
		 public UInt32 ToUInt32 (IPC_BitData bitData, int bitOffset)
			{
				return (_bitData.ToUInt32(bitData, bitOffset));
			}

				///<summary>
		///Returns the first 16 bits of a bit vector encapsulated in a buffer. This function calls the internal function BitData_Extract. 
		///</summary>
		///<param name="bitData">[Input]  the buffer from which the value is returned. </param>
		///<param name="bitOffset">[Input]  the bit offset within the buffer to start extracting the value. </param>
		 public UInt16 ToUInt16 (IPC_BitData bitData, int bitOffset)
			{
				return (_bitData.ToUInt16(bitData, bitOffset));
			}

				///<summary>
		///Returns the first 8 bits of a bit vector encapsulated in a buffer. This function calls the internal function BitData_Extract. 
		///</summary>
		///<param name="bitData">bit vector encapsulated in a buffer </param>
		///<param name="bitOffset">positional offset within the buffer to start extracting the value </param>
		 public Byte ToUInt8 (IPC_BitData bitData, int bitOffset)
			{
				return (_bitData.ToUInt8(bitData, bitOffset));
			}

				///<summary>
		///Generates a zero-filled IPC_BitData buffer that can be used with the other BitData functions. This function is provided so that your BitData application code does not have to recognize particular variables as IPC_BitData.
		///</summary>
		 public IPC_BitData InitBitData ()
			{
				// Returns a zero-filled buffer. The range operations below use it as their
				// destination before the native call fills it in.
				return (_bitData.InitBitData());
			}

				///<summary>
		///Based upon the contents of the bit vector encapsulated in input buffer, this function outputs the bit values in bid as an eight-digit hexadecimal number (each hex digit is four bits wide). If the buffer size is either less than or greater than 32 bits, a warning is printed and the hexadecimal 
		///</summary>
		///<param name="bitData">[Input]  buffer whose contents is to be printed </param>
		 public String ToString (IPC_BitData bitData)
			{
				// Formatting calls go to the operations level, while create, extract and convert
				// calls go to the data level.
				return (_bitDataOperations.ToString(bitData));
			}

				///<summary>
		///Translates the bit vector contained in a buffer into an 
		///</summary>
		///<param name="bitData">an IPC_BitData buffer to render as a string </param>
		 public String ToStringDecimal (IPC_BitData bitData)
			{
				return (_bitDataOperations.ToStringDecimal(bitData));
			}

				///<summary>
		///Based upon the contents of the bit vector encapsulated in input buffer, this function outputs the bit values in bid as an eight-digit hexadecimal number (each hex digit is four bits wide). If the buffer size is either less than or greater than 32 bits, a warning is printed and the hexadecimal 
		///</summary>
		///<param name="bitData">[Input]  buffer whose contents is to be printed </param>
		 public String ToStringHexadecimal (IPC_BitData bitData)
			{
				return (_bitDataOperations.ToStringHexadecimal(bitData));
			}

				///<summary>
		///Translates the bit vector contained in a buffer into an ASCII string representing the binary value of the bit vector. 
		///</summary>
		///<param name="bitData">[Input]  an IPC_BitData buffer to render as a string. </param>
		 public String ToStringBinary (IPC_BitData bitData)
			{
				return (_bitDataOperations.ToStringBinary(bitData));
			}

				///<summary>
		///Sets the value of a bit in the buffer to &lt;code&gt;&lt;b&gt;1&lt;/b&gt;&lt;/code&gt;. 
		///</summary>
		///<param name="bitData">[Input]  IPC_BitData buffer that contains the bit vector.</param>
		///<param name="bitOffset">[Input]  position of the bit within the buffer to set to &lt;code&gt;&lt;b&gt;1&lt;/b&gt;&lt;/code&gt;. If the bitOffset parameter is greater than the size of the bid parameter minus one, an error message is output to the console and other action is undefined. </param>
		 public void SetBitOn (IPC_BitData bitData, UInt32 bitOffset)
			{
				// An offset past size - 1 makes the native side print an error, and what else
				// happens is undefined. SetBitOff and InvertBit share this rule.
				_bitDataOperations.SetBitOn(bitData, bitOffset);
			}

				///<summary>
		///Sets the value of a bit in the buffer to &lt;code&gt;&lt;b&gt;0&lt;/b&gt;&lt;/code&gt;. 
		///</summary>
		///<param name="bitData">[Input]  IPC_BitData buffer that contains the bit vector.</param>
		///<param name="bitOffset">[Input]  Position of the bit within the buffer to set to &lt;code&gt;0&lt;/code&gt;. If the bitOffset parameter is greater than the size of the bid parameter minus one, an error message is printed to the console and other action is undefined. </param>
		 public void SetBitOff (IPC_BitData bitData, UInt32 bitOffset)
			{
				_bitDataOperations.SetBitOff(bitData, bitOffset);
			}

				///<summary>
		///Inverts a single bit's value that is contained in a buffer. 
		///</summary>
		///<param name="bitData">[Input]  a buffer that contains the bit vector.</param>
		///<param name="bitOffset">[Input]  position of the bit within the buffer to invert. If the bitOffset parameter is greater than the size of the bid parameter minus one, an error message is printed to the console and other action is undefined. </param>
		 public void InvertBit (IPC_BitData bitData, UInt32 bitOffset)
			{
				_bitDataOperations.InvertBit(bitData, bitOffset);
			}

				///<summary>
		///Checks to determine whether or not the value of a bit in a buffer is 1. 
		///</summary>
		///<param name="bitData">[Input]  buffer that contains the bit vector. </param>
		///<param name="bitOffset">Position of the bit within the buffer that is to be tested.</param>
		 public bool IsBitOn (IPC_BitData bitData, UInt32 bitOffset)
			{
				return (_bitDataOperations.IsBitOn(bitData, bitOffset));
			}

				///<summary>
		///Checks to determine whether or not the value of a bit in IPC_BitData is 0. 
		///</summary>
		///<param name="bitData">[Input]  buffer that contains the bit vector </param>
		///<param name="bitOffset">[Input]  position of the bit within the buffer that is to be tested </param>
		 public bool IsBitOff (IPC_BitData bitData, UInt32 bitOffset)
			{
				return (_bitDataOperations.IsBitOff(bitData, bitOffset));
			}

				///<summary>
		///Applies the logical AND operation to two IPC_BitData buffers. 
		///</summary>
		///<param name="left">[Input]  a pointer to the IPC_BitData buffer that is the left operand. </param>
		///<param name="right">[Input]  a pointer to the IPC_BitData buffer that is the right operand. </param>
		 public IPC_BitData And (IPC_BitData left, IPC_BitData right)
			{
				// The result is returned as a new buffer rather than written into either operand.
				return (_bitDataOperations.And(left, right));
			}

				///<summary>
		///Applies the logical OR operation to two buffers. 
		///</summary>
		///<param name="left">[Input]  the left operand </param>
		///<param name="right">[Input]  the right operand </param>
		 public IPC_BitData Or (IPC_BitData left, IPC_BitData right)
			{
				return (_bitDataOperations.Or(left, right));
			}

				///<summary>
		///Applies the logical XOR operation to two buffers. Returns a pointer to a 

		///</summary>
		///<param name="left">[Input]  left operand </param>
		///<param name="right">[Input]  right operand </param>
		 public IPC_BitData Xor (IPC_BitData left, IPC_BitData right)
			{
				return (_bitDataOperations.Xor(left, right));
			}

				///<summary>
		///Converts values to value that are equal to the opposite or complement of the logical NOT of a range of bits in an IPC_BitData buffer. That is, all of the 0 (zero) values in a bit range change to 1 (one), and visa-versa. The BitData_Invert function changes 
		///</summary>
		///<param name="bitData">[Input/Output]  the IPC_BitData buffer whose bit values are changed. </param>
		///<param name="bitOffset">[Input]  the cumulative bit offset to the beginning of the range of bits to invert. </param>
		///<param name="bitSize">[Input]  the number of bits to be inverted. For example, a bitSize of 8 will invert 8 bits with the first bit starting at bitOffset and with each consecutive bit after that one starting at (bitOffset+1). You can set the size of the range of bits to invert with the value of the bitSize parameter, which must not exceed the size of the buffer that is referenced by the bid parameter. Choosing a bitSize value of 0 allows you to set the input buffer as the output buffer of the function. </param>
		///<param name="value">[Input]  the size in bits of the output buffer that will contain the results of performing the NOT operation on the bit vector that is contained in the buffer bid. The BitData_Invert function sets the size of the buffer you are passing as the bid parameter to match the value you set using the value parameter, while truncating or padding the data in that buffer as necessary to ensure that the size of the output buffer always matches the value in value. If the size of the buffer you are passing as the bid parameter is smaller than the value in value, the buffer will be padded with zeros. If the size of the buffer you are passing as the bid parameter is greater than the value in value, the buffer will be truncated. You can set the size of the output buffer from a value of 0 (zero) bits to the 2,147,483,647 bits size of the largest IPC_BitData buffer possible. If you do not want to change the size of the IPC_BitData buffer you are passing as the bid parameter, you can either pass it in as a NULL value, or match its current size in bits to the value of the value parameter. 
		///</param>
		 public IPC_BitData Invert (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, UInt32 value)
			{
				// The native call takes bitData by reference and may replace the buffer when it
				// resizes it to value bits. The returned handle, not the argument the caller
				// passed in, refers to the current buffer.
				_bitDataOperations.Invert(ref bitData, bitOffset, bitSize, value);
				// Returns the handle as the native call left it, which may differ from the one
				// passed in.
				return bitData;
			}

				///<summary>
		///Reverses the bit order within a buffer. 
		///</summary>
		///<param name="bitData">[Input/Output]  a pointer to the IPC_BitData buffer whose bit values are to be reversed. This pointer is also used as the output of the function. The size of the buffer size is not changed. </param>
		 public IPC_BitData Reverse (IPC_BitData bitData)
			{
				// The buffer size does not change. For example, 1101 reversed gives 1011.
				return (_bitDataOperations.Reverse(bitData));
			}

				///<summary>
		///Takes as input an IPC_BitData buffer, reverses the bit order of the buffer within a specified range of bits, and returns a buffer in IPC_BitData form. For example, if you take the bit vector 1101 and reverse the order of its bits, you wind up with 1011. 
		///</summary>
		///<param name="bitData">[Input/Output]  an IPC_BitData buffer whose bit values are to be reversed. </param>
		///<param name="bitOffset">[Input]  the cumulative bit offset to the beginning of the range of bits whose bit order is to be reversed. That is, the bit offset relative of the start of the bit vector encapsulated in the &lt;b&gt;input&lt;/b&gt; buffer. </param>
		///<param name="bitSize">[Input]  the number of bits to be included in the range of bits whose bit values are to be reversed. For example, a bitSize of 8 will reverse the bit order of 8 contiguous bits within the input buffer with the first bit starting at bitOffset and with each consecutive bit after that one starting at (bitOffset+1). The size of both the &lt;b&gt;input&lt;/b&gt; buffer and the &lt;b&gt;output&lt;/b&gt; buffer is not changed. You can set the size of the range of bits with the value of the bitSize parameter, which must not exceed the bit size of the &lt;b&gt;input&lt;/b&gt; IPC_BitData buffer. </param>
		 public IPC_BitData ReverseBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize)
			{
				// bitSize must not exceed the bit size of the input buffer. Only the range from
				// bitOffset to bitOffset + bitSize is reordered.
				_bitDataOperations.ReverseBitRange(ref bitData, bitOffset, bitSize);
				return bitData;
			}

				///<summary>
		///Converts values in an output buffer to values that are equal to the bitwise logical AND, OR, or XOR value of two separate buffers and a positional offset in each of the two buffers to a specific bit within each buffer. For example, if the right operand is 101 and the left operand is 110, the bitwise logical operation yields 011. This particular calculation would be described as &lt;code&gt;101 &gt;logicalOp&gt; 110&lt;/code&gt;. 
		///</summary>
		///<param name="destBitOffset">[Input]  destination bit offset parameter </param>
		///<param name="destBitSize">[Input]  destination bit size </param>
		///<param name="left">[Input]  left operand. A value of zero must be entered if a unary operation, such as Negate, is to be performed. </param>
		///<param name="leftBitOffset">[Input]  left bit offset </param>
		///<param name="leftBitSize">[Input]  left bit size </param>
		///<param name="right">[Input]  right operand </param>
		///<param name="rightBitOffset">[Input]  right bit offset </param>
		///<param name="rightBitSize">[Input]  right bit size </param>
		///<param name="operation">[Input]  logic operation </param>
		 public unsafe IPC_BitData BitwiseOp (UInt32 destBitOffset, UInt32 destBitSize, IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize, IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize, IPC_BitwiseOperation operation)
			{
				// A fresh zero-filled destination is made on every call, so the result never
				// overwrites left or right. The caller owns dest.
				IPC_BitData dest = InitBitData();
				// dest is passed by reference because the native call may replace the buffer while
				// it sizes it for destBitOffset and destBitSize.
				_bitDataOperations.BitwiseOp(ref dest, destBitOffset, destBitSize, left, leftBitOffset, leftBitSize, right, rightBitOffset, rightBitSize, operation);
				return dest;
			}

				///<summary>
		///Shifts the bit values in a vector, encapsulated in a buffer, 
		///</summary>
		///<param name="bitData">[Input/Output]  Operand and result buffer. If the buffer isn't big enough to hold the result, the buffer is grown to fit the result. </param>
		///<param name="numBits">[Input]  1 and 2,147,483,647. A value of 0 will result in the bit data remaining unchanged. </param>
		 public IPC_BitData ShiftLeft (IPC_BitData bitData, Int32 numBits)
			{
				// The buffer may grow to hold the result, which can replace the handle. That is
				// why the updated bitData is returned. A shift of 0 leaves the data unchanged.
				_bitDataOperations.ShiftLeft(ref bitData, numBits);
				return bitData;
			}

				///<summary>
		///Shifts the bit values in a vector, encapsulated in a buffer, 
		///</summary>
		///<param name="bitData">[Input/Output]  Operand and result buffer. If the buffer isn't big enough to hold the result, the buffer is grown to fit the result. </param>
		///<param name="bitOffset">[Input]  Starting bit offset. </param>
		///<param name="bitSize">[Input]  Number of bits to perform the shift operation on. </param>
		///<param name="numBits">[Input]  1 and 2,147,483,647. A value of 0 will result in the bit data remaining unchanged. </param>
		 public IPC_BitData ShiftLeftBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits)
			{
				// Only bits from bitOffset to bitOffset + bitSize shift. The buffer may still be
				// reallocated, so the refreshed handle is returned.
				_bitDataOperations.ShiftLeftBitRange(ref bitData, bitOffset, bitSize, numBits);
				return bitData;
			}

				///<summary>
		///Shifts the bit values in an isolated low-order-to-high-order vector encapsulated in a buffer, 
		///</summary>
		///<param name="bitData">[Input/Output]  Operand, result buffer. If the buffer isn't big enough to hold the result, the buffer is grown to fit the result. </param>
		///<param name="numBits">[Input]  0 and 2,147,483,647. </param>
		 public IPC_BitData ShiftRight (IPC_BitData bitData, Int32 numBits)
			{
				// The refreshed handle is returned because the native call may reallocate the
				// buffer.
				_bitDataOperations.ShiftRight(ref bitData, numBits);
				return bitData;
			}

				///<summary>
		///Shifts the bit values in an isolated low-order-to-high-order vector encapsulated in a buffer, 
		///</summary>
		///<param name="bitData">[Input/Output]  Operand, result buffer. If the buffer isn't big enough to hold the result, the buffer is grown to fit the result. </param>
		///<param name="bitOffset">[Input]  Starting bit. </param>
		///<param name="bitSize">[Input]  Number of bits to perform the shift operation on. </param>
		///<param name="numBits">[Input]  0 and 2,147,483,647. A value of 0 will result in the bit data remaining unchanged. </param>
		 public IPC_BitData ShiftRightBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits)
			{
				// Like the whole-buffer shift, but limited to the given bit range. The handle may
				// change.
				_bitDataOperations.ShiftRightBitRange(ref bitData, bitOffset, bitSize, numBits);
				return bitData;
			}

				///<summary>
		///Rotates the bit values in a vector, encapsulated in a buffer, 
		///&lt;p&gt;from left to right. Bits shifted out beyond the left side of the buffer are rotated back into the right side of the buffer. 
		///&lt;p&gt;Hex values: Binary values:
		///&lt;p&gt;A (hex) = 1010 (binary)
		///&lt;p&gt;Rotated 3 bits left,
		///&lt;p&gt;pattern moves to 5 (hex) =
		///&lt;p&gt;0101 (binary)
		///</summary>
		///<param name="bitData">[Input/Output]  Operand and result buffer.</param>
		///<param name="numBits">[Input]  0 and 2,147,483,647. A value of 0 will result in the bit data remaining unchanged. </param>
		 public IPC_BitData RotateLeft (IPC_BitData bitData, Int32 numBits)
			{
				// Bits shifted out at one end come back at the other, so the bit count is kept. A
				// rotate of 0 leaves the data unchanged.
				_bitDataOperations.RotateLeft(ref bitData, numBits);
				return bitData;
			}

				///<summary>
		///Rotates the bit values in a vector, encapsulated in a buffer, 
		///&lt;p&gt;from left to right. Bits shifted out beyond the left side of the buffer are rotated back into the right side of the buffer. 
		///&lt;p&gt;Hex values: Binary values:
		///&lt;p&gt;A (hex) = 1010 (binary)
		///&lt;p&gt;Rotated 3 bits left,
		///&lt;p&gt;pattern moves to 5 (hex) =
		///&lt;p&gt;0101 (binary)
		///</summary>
		///<param name="bitData">[Input/Output]  Operand and result buffer.</param>
		///<param name="bitOffset">[Input]  Bit offset into the buffer to start rotating. </param>
		///<param name="bitSize">[Input]  Size of the range to be rotated. </param>
		///<param name="numBits">[Input]  0 and 2,147,483,647. </param>
		 public IPC_BitData RotateLeftBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits)
			{
				// Rotation stays inside the range from bitOffset to bitOffset + bitSize. Bits
				// outside the range are left alone.
				_bitDataOperations.RotateLeftBitRange(ref bitData, bitOffset, bitSize, numBits);
				return bitData;
			}

				///<summary>
		///Rotates the bit values in a vector, encapsulated in a buffer, 
		///&lt;p&gt;from right to left. Bits shifted out beyond the right side of the buffer are rotated back into the left side of the buffer. 
		///&lt;p&gt;Hex values: Binary values:
		///&lt;p&gt;A (hex) = 1010 (binary)
		///&lt;p&gt;Rotated 3 bits left,
		///&lt;p&gt;pattern moves to 
		///&lt;p&gt;5 (hex) = 0101
		///&lt;p&gt;(binary)
		///</summary>
		///<param name="bitData">[Input/Output]  Operand and result buffer. If the left operand isn't big enough to hold the result, the buffer is grown to fit the result. </param>
		///<param name="numBits">[Input]  0 and 2,147,483,647. A value of 0 will result in the bit data remaining unchanged. </param>
		 public IPC_BitData RotateRight (IPC_BitData bitData, Int32 numBits)
			{
				// The returned handle replaces the argument, because the native call receives
				// bitData by reference.
				_bitDataOperations.RotateRight(ref bitData, numBits);
				return bitData;
			}

				///<summary>
		///Rotates the bit values in a vector, encapsulated in a buffer, 
		///&lt;p&gt;from right to left. Bits shifted out beyond the right side of the buffer are rotated back into the left side of the buffer. 
		///&lt;p&gt;Hex values: Binary values:
		///&lt;p&gt;A (hex) = 1010 (binary)
		///&lt;p&gt;Rotated 3 bits left,
		///&lt;p&gt;pattern moves to 
		///&lt;p&gt;5 (hex) = 0101
		///&lt;p&gt;(binary)
		///</summary>
		///<param name="bitData">[Input/Output]  Operand and result buffer.</param>
		///<param name="bitOffset">[Input]  Bit offset into the buffer to start rotating. </param>
		///<param name="bitSize">[Input]  Size of the range to be rotated. </param>
		///<param name="numBits">[Input]  0 and 2,147,483,647. A value of 0 will result in the bit data remaining unchanged. </param>
		 public IPC_BitData RotateRightBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits)
			{
				// Rotates only the given range, and returns the handle as the native call left it.
				_bitDataOperations.RotateRightBitRange(ref bitData, bitOffset, bitSize, numBits);
				return bitData;
			}

				///<summary>
		///Determines whether a ways-to-count vector, encapsulated in a buffer, is a match of a bit pattern. 
		///</summary>
		///<param name="bitData">[Input]  Operand buffer. </param>
		///<param name="bitOffset">[Input]  Bit offset to the start of the vector within the bid operand. </param>
		///<param name="bitSize">[Input]  Length of the vector. </param>
		///<param name="pattern">[Input]  32-bit bit pattern. </param>
		 public bool IsValue (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, UInt32 pattern)
			{
				// pattern is 32 bits wide, so only ranges of up to 32 bits can match it in full.
				return (_bitDataOperations.IsValue(bitData, bitOffset, bitSize, pattern));
			}

				///<summary>
		///Determines the lexical relationship of two vectors of bits, encapsulated in buffers if their entire contents are considered. 
		///</summary>
		///<param name="left">[Input]  Left operand. </param>
		///<param name="right">[Input]  Right operand. </param>
		 public Int32 Compare (IPC_BitData left, IPC_BitData right)
			{
				// The sign of the result gives the ordering of the two operands, with their whole
				// contents considered.
				return (_bitDataOperations.Compare(left, right));
			}

				///<summary>
		///Determines the lexical relationship of two vectors of bits, encapsulated in buffers if the range between bitOffset and (bitOffset+bitSize) is considered. 
		///</summary>
		///<param name="left">[Input]  Left operand. </param>
		///<param name="leftBitOffset">[Input]  Left bit offset. </param>
		///<param name="leftBitSize">[Input]  Left bit size. </param>
		///<param name="right">[Input]  Right operand. </param>
		///<param name="rightBitOffset">[Input]  Right bit offset. </param>
		///<param name="rightBitSize">[Input]  Right bit size. </param>
		 public Int32 CompareBitRange (IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize, IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize)
			{
				// Each operand is compared over its own offset and size, so the two ranges need
				// not start at the same place.
				return (_bitDataOperations.CompareBitRange(left, leftBitOffset, leftBitSize, right, rightBitOffset, rightBitSize));
			}

				///<summary>
		///Finds the bit location of a nonzero bit starting at the lowest bit location. 
		///</summary>
		///<param name="bitData">[Input]  Operand. </param>
		 public UInt32 FindFirst (IPC_BitData bitData)
			{
				// The search runs from bit 0 upward.
				return (_bitDataOperations.FindFirst(bitData));
			}

				///<summary>
		///Finds the bit location of a nonzero bit within a specified range, starting from the lowest bit location. 
		///</summary>
		///<param name="bitData">[Input]  Operand. </param>
		///<param name="bitOffset">[Input]  Starting bit offset. The first bit in the operand bid has an offset of zero (0). </param>
		///<param name="bitSize">[Input]  Length to compare. </param>
		 public UInt32 FindFirstBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize)
			{
				return (_bitDataOperations.FindFirstBitRange(bitData, bitOffset, bitSize));
			}

				///<summary>
		///Finds the bit location of the nonzero bit starting at the highest bit location. 
		///</summary>
		///<param name="bitData">[Input]  Operand. </param>
		 public UInt32 FindLast (IPC_BitData bitData)
			{
				// The search runs from the highest bit downward.
				return (_bitDataOperations.FindLast(bitData));
			}

				///<summary>
		///Finds the bit location of the nonzero bit within a specified range, starting from the highest bit location. 
		///</summary>
		///<param name="bitData">[Input]  Operand. </param>
		///<param name="bitOffset">[Input]  Starting bit offset. The first bit in the operand bid has an offset of zero (0). </param>
		///<param name="bitSize">[Input]  Length to compare. </param>
		 public UInt32 FindLastBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize)
			{
				return (_bitDataOperations.FindLastBitRange(bitData, bitOffset, bitSize));
			}

				///<param name="bitData">[Input]  Left operand. </param>
		///<param name="value">[Input]  Right operand. </param>
		 public IPC_BitData Add (IPC_BitData bitData, long value)
			{
				// The result is returned from the native call. The value is a signed 64-bit right
				// operand.
				return (_bitDataOperations.Add(bitData, value));
			}

				///<summary>
		///Converts values in an output buffer to values that are equal to the sum of two buffers pointed to by a positional offset in the left buffer and a positional offset of the right buffer. 
		///</summary>
		///<param name="destBitOffset">[Input]  Destination bit offset. </param>
		///<param name="destBitSize">[Input]  Destination bit size. </param>
		///<param name="left">[Input]  Left operand. </param>
		///<param name="leftBitOffset">[Input]  Left bit offset. </param>
		///<param name="leftBitSize">[Input]  Left bit size. </param>
		///<param name="right">[Input]  Right operand. </param>
		///<param name="rightBitOffset">[Input]  Right bit offset. </param>
		///<param name="rightBitSize">[Input]  Right bit size. </param>
		 public unsafe IPC_BitData AddBitRange (UInt32 destBitOffset, UInt32 destBitSize, IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize, IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize)
			{
				// dest starts zero-filled, so bits outside destBitOffset to destBitOffset +
				// destBitSize stay zero unless the native call writes them.
				IPC_BitData dest = InitBitData();
				// The sum is written into the destination range. Each operand is read over its own
				// offset and size.
				_bitDataOperations.AddBitRange(ref dest, destBitOffset, destBitSize, left, leftBitOffset, leftBitSize, right, rightBitOffset, rightBitSize);
				return dest;
			}

				///<summary>
		///This function does the following:
		///<ul><li> 
		///
		///Zero-extends the value contained in &lt;code&gt;bitData&lt;/code&gt; to the size of the div parameter, which you set to the value stored in &lt;code&gt;bitData&lt;/code&gt;.
		///</li><li> 
		///
		///Converts values in &lt;code&gt;bitData&lt;/code&gt; to values that are equal to the value of subtracting one buffer from another, as viewed from the left.
		///</li><li> 
		///
		///Performs the subtraction starting at a specified positional offset in each of the two buffers the function is subtracting, and ending at a specified bit size.
		///
		///</ul>
		///</summary>
		///<param name="bitData">[Input/Output]  The buffer whose values you are passing to the function to zero-extend and then use to subtract from the div parameter value. When you exit the function, the bitData value will be the result of the subtraction. If the buffer contained in bitData is longer than the buffer contained in div, the buffer in bitData will be truncated (at its most significant end) to fit the size of div. That is, all of the bit values that correspond to positions starting from the most significant end of the bug parameter and extending as far as the size of div will be included in the buffer that gets subtracted from the value in div, and all of the bit values that correspond to positions starting from the most significant end of the bug parameter and extending to the size of &lt;code&gt;bitData&lt;/code&gt; minus the size of div will simply be disregarded. If the div parameter is 9-bit vector of 1s and &lt;code&gt;bitData&lt;/code&gt; is a 15-bit vector of zeros, the resulting &lt;code&gt;bitData&lt;/code&gt; will be a 15-bit vector of 9 consecutive 1s starting from the least significant end of the buffer, with the remaining 6 bits all set to zero. This resulting vector is derived by zero-extending the buffer in the div parameter to the size you inputted when you set div to 9 bits, or, div&lt;sup&gt;(15)&lt;/sup&gt;, and then subtracting that bit vector from bitData. Since div&lt;sup&gt;(15)&lt;/sup&gt; is 011111111000000 in binary, and 0-div&lt;sup&gt;(15)&lt;/sup&gt; is -11111111000000, the value of bitData at the end of the function will be 011111111000000. 
		///</param>
		///<param name="value">[Input]  The buffer that is zero-extended to the size you specify as the size of &lt;code&gt;bitData&lt;/code&gt;. After the function is complete, div will contain the same value that it contained when you entered the function. </param>
		 public IPC_BitData Subtract (IPC_BitData bitData, long value)
			{
				// The result buffer comes back from the native call.
				return (_bitDataOperations.Subtract(bitData, value));
			}

				///<summary>
		///This function does the following:
		///<ul><li> 
		///
		///Converts values in bitData to values that are equal to the value of subtracting one buffer from another, as viewed from the left.
		///</li><li> 
		///
		///Performs the subtraction starting at a specified positional offset in each of the two buffers the function is subtracting, and ending at a specified bit size.
		///
		///</ul>
		///
		///</summary>
		///<param name="destBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;desination&lt;/code&gt; parameter. </param>
		///<param name="destBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;destrination&lt;/code&gt; parameter. </param>
		///<param name="left">[Input]  The buffer from which to subtract the buffer then you designate as &lt;code&gt;right&lt;/code&gt;. For example, to subtract 000111 from 011101 you set up the function by placing 011101 in the buffer that you designate as the &lt;code&gt;left&lt;/code&gt; operand, and 000111 in the buffer that you designate as the &lt;code&gt;right&lt;/code&gt; operand. Then, if you set the &lt;code&gt;destBitSize&lt;/code&gt= to four, the function would start from the most significant end of each buffer, and perform the subtraction as far as 010110. If you set the &lt;code&gt;destBitSize&lt;/code&gt; equal to six, the function would perform the subtraction in its entirety and yield a value of 011110. 
		///</param>
		///<param name="leftBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;left&lt;/code&gt; parameter. </param>
		///<param name="leftBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;left&lt;/code&gt; parameter. </param>
		///<param name="right">[Input]  The buffer that you subtract out of the &lt;code&gt;left&lt;/code&gt; buffer. </param>
		///<param name="rightBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;right&lt;/code&gt; parameter. </param>
		///<param name="rightBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;right&lt;/code&gt; parameter. </param>
		 public unsafe IPC_BitData SubtractBitRange (UInt32 destBitOffset, UInt32 destBitSize, IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize, IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize)
			{
				// A new destination is allocated on every call. The caller owns it and must
				// Destroy it.
				IPC_BitData dest = InitBitData();
				// The difference left - right, each read over its own range, is written into the
				// destination range.
				_bitDataOperations.SubtractBitRange(ref dest, destBitOffset, destBitSize, left, leftBitOffset, leftBitSize, right, rightBitOffset, rightBitSize);
				return dest;
			}

				///<summary>
		///This function does the following:
		///<ul><li> 
		///
		///Zero-extends the value, you specify in the &lt;code&gt;bitSize&lt;/code&gt; parameter, contained in &lt;code&gt;bitData&lt;/code&gt; to the size of the &lt;code&gt;val&lt;/code&gt; parameter, which you set to the value stored in the &lt;code&gt;bitData&lt;/code&gt;.
		///</li><li> 
		///
		///Converts values in &lt;code&gt;bitData&lt;/code&gt; to values that are equal to the product of multiplying one buffer by another, as viewed from the left.
		///</li><li> 
		///
		///Performs the multiplication starting at a specified positional offset in each of the two buffers the function is multiplying, and ending at a specified bit size.
		///
		///</ul>
		///
		///</summary>
		///<param name="bitData">[Input/Output]  The buffer whose values you are passing to the function to zero-extend and then use to multiply with the val parameter value. When you exit the function, the &lt;code&gt;bitData&lt;/code&gt; value will be the result of the multiplication. If the buffer contained in &lt;code&gt;bitData&lt;/code&gt; is longer than the buffer contained in val, the buffer in &lt;code&gt;bitData&lt;/code&gt; will be truncated (at its most significant end) to fit the size of val. That is, all of the bit values that correspond to positions starting from the least significant end of the buffer and extending through the number of bits you entered in the &lt;code&gt;bitSize&lt;/code&gt; parameter will be included in the buffer that gets multiplied by the value in val, and all of the bit values that correspond to positions behind the specified bit size will simply be disregarded. If val is a 9-bit vector of 1s and &lt;code&gt;bitData&lt;/code&gt; is a 15-bit vector of 1s, the resulting &lt;code&gt;bitData&lt;/code&gt; could either be a 15-bit vector of 9 consecutive 1s starting from the least significant end of the buffer going towards the most significant end of the buffer, with the remaining 5 bits all set to zero, or one of the following resulting vector could be, in turn, derived:
		///<ul><li> a 24-bit vector of 9 consecutive 1s starting from the least significant end of the buffer, with the remaining 15 bits all set to zero </li><li> a 15-bit vector of 9 consecutive 1s starting from the most significant end of the buffer, with the remaining 14 bits all set to zero. </li></ul> Using the first example above (where resulting vector = 15-bit vector of 9 consecutive 1s starting from the least significant end of the buffer, with the remaining 5 bits all set to zero) as the example, you could zero-extend val by eight bits to 17 bits so that this vector becomes 0000123456789 in hex where 123456789 is the original 9-bit vector (a zero is prepended to the beginning of this vector) and 0 is the value of the extended bits (they are populated starting from the least significant end of the bug buffer going towards the most significant end of the buffer). So, as an example, if you enter 9 for the val parameter and 15 for the &lt;code&gt;bitSize&lt;/code&gt; parameter, you have directed the function to expect an operand that is 0000123456789 in hex. If the content of the buffer in whatever memory region you point this function is different when the function is called, you might get an unexpected &bitData result. 
		///</param>
		///<param name="value">[Input]  The buffer that is zero-extended to the size you specify as the &lt;code&gt;bitSize&lt;/code&gt; parameter. After the function is complete, val will contain the same value that it contained when you entered the function. </param>
		 public IPC_BitData Multiply (IPC_BitData bitData, long value)
			{
				// The result buffer comes back from the native call.
				return (_bitDataOperations.Multiply(bitData, value));
			}

				///<summary>
		///This function does the following:
		///<ul><li> 
		///
		///Converts values in the buffer you specify as the &lt;code&gt;destination&lt;/code&gt; operand to values that are equal to the value of multiplying one buffer by another, as viewed from the left.
		///</li><li> 
		///
		///Performs the multiplication starting at a specified positional offset in each of the two buffers the function is multiplying, and ending at a specified bit size.
		///
		///</ul>
		///
		///</summary>
		///<param name="destBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;destination&lt;/code&gt; parameter. You want to set this value to a bit offset equal to the left or right bit offset value, whichever one of the left or right operands is greater. This function will truncate any leading zeros of the operands you input, so that the actual left bit offset and right bit offset will be replaced by the number of leading zeros contained in the left or right operand, respectively. For example, if the left operand you entered was 0001101 and the right operand you inputted was 00101110, the function would interpret the two operands and their bit offsets as 1101 and 101110, respectively. The destBitOffset you enter is chosen irrespective of the actual left bit offset and right bit offset, so that if you entered a &lt;code&gt;leftBitOffset&lt;/code&gt; value of zero and a &lt;code&gt;destBitOffset&lt;/code&gt; value of 7, the &lt;code&gt;destBitOffset&lt;/code&gt; value you entered is chosen to replace the destination bit offset that the function calculates using the actual left and right bit offset values, and which the function finds to be zero in this example. </param>
		///<param name="destBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;destination&lt;/code&gt; parameter. The destBitSize parameter is equal to the left bit offset, plus the left bit size, plus the right bit offset, plus the right bit size. For example, if you are multiplying two two-bit buffers, the operands would be 0011 and 1011. The destination bit size would equal zero plus four (0+4), plus two plus two (0+4+2+2), which would equal 8. 
		///</param>
		///<param name="left">[Input]  The left operand that you want to multiply by the buffer you designate as the right operand. For example, to multiple 101 by 001 you set up the function by placing 101 in the buffer that you designate as the left operand, and 001 in the buffer that you designate as the right operand. </param>
		///<param name="leftBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;left&lt;/code&gt; parameter. You want to set this value to the correct bit offset of the operand you are using as the left operand, and two this function will truncate any leading zeros of the operand you input, so that the actual left bit offset will be replaced by the number of leading bits. For example, if the left operand you entered was 0001101, the actual left bit offset would be 4 and the function would interpret the two operands and their bit offsets as 1101. If you entered a left bit offset larger than zero, the function would zero-extend the left operand starting at the bit offset you entered. The actual left bit offset you inputted is chosen irrespective of the destination bit offset, so that if you entered a destination bit offset of zero and a left bit offset value of 7, the left bit offset you entered is chosen to replace the destination bit offset that the function calculates using the actual left and right bit offset values. 
		///</param>
		///<param name="leftBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;left&lt;/code&gt; parameter. This bit size you specify will be applied against the buffer you designate as the &lt;code&gt;left&lt;/code&gt; operand to limit the number of left operand bits that are used in multiplying the left operand by the right operand. </param>
		///<param name="right">[Input]  The buffer that you want to use to multiple the left operand by. </param>
		///<param name="rightBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;left&lt;/code&gt; parameter. </param>
		///<param name="rightBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;right&lt;/code&gt; parameter. </param>
		 public unsafe IPC_BitData MultiplyBitRange (UInt32 destBitOffset, UInt32 destBitSize, IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize, IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize)
			{
				// The destination starts as a zero-filled buffer. The native call may replace it
				// to fit destBitSize.
				IPC_BitData dest = InitBitData();
				// destBitSize should cover the full product. For example, a 4-bit operand times a
				// 2-bit operand needs 6 bits.
				_bitDataOperations.MultiplyBitRange(ref dest, destBitOffset, destBitSize, left, leftBitOffset, leftBitSize, right, rightBitOffset, rightBitSize);
				return dest;
			}

				///<summary>
		///This function does the following:
		///<ul><li> 
		///
		///Zero-extends the value, you specify in the &lt;code&gt;bitSize&lt;/code&gt; parameter, contained in &lt;code&gt;bitData&lt;/code&gt; to the size of the &lt;code&gt;val&lt;/code&gt; parameter, which you set to the value stored in the &lt;code&gt;bitData&lt;/code&gt;.
		///</li><li> 
		///
		///Converts values in &lt;code&gt;bitData&lt;/code&gt; to values that are equal to the product of dividing one buffer by another, as viewed from the left.
		///</li><li> 
		///
		///Performs the division starting at a specified positional offset in each of the two buffers the function is multiplying, and ending at a specified bit size.
		///
		///</ul>
		///
		///</summary>
		///<param name="bitData">[Input/Output]  The buffer whose values you are passing to the function to zero-extend and then use to divide by the val parameter value. When you exit the function, the &lt;code&gt;bitData&lt;/code&gt; value will be the result of the division. If the buffer contained in &lt;code&gt;bitData&lt;/code&gt; is longer than the buffer contained in val, the buffer in &lt;code&gt;bitData&lt;/code&gt; will be truncated (at its most significant end) to fit the size of val. That is, all of the bit values that correspond to positions starting from the least significant end of the buffer and extending through the number of bits you entered in the &lt;code&gt;bitSize&lt;/code&gt; parameter will be included in the buffer that gets divided by the value in val, and all of the bit values that correspond to positions behind the specified bit size will simply be disregarded. If val is a 9-bit vector of 1s and &lt;code&gt;bitData&lt;/code&gt; is a 15-bit vector of 1s, the resulting &lt;code&gt;bitData&lt;/code&gt; could either be a 15-bit vector of 9 consecutive 1s starting from the least significant end of the buffer going towards the most significant end of the buffer, with the remaining 5 bits all set to zero, or one of the following resulting vector could be, in turn, derived:
		///<ul><li> a 24-bit vector of 9 consecutive 1s starting from the least significant end of the buffer, with the remaining 15 bits all set to zero. </li><li> a 15-bit vector of 9 consecutive 1s starting from the most significant end of the buffer, with the remaining 14 bits all set to zero. </li></ul> Using the first example above (where resulting vector = 15-bit vector of 9 consecutive 1s starting from the least significant end of the buffer, with the remaining 5 bits all set to zero) as the example, you could zero-extend val by eight bits to 17 bits so that this vector becomes 0000123456789 in hex where 123456789 is the original 9-bit vector (a zero is prepended to the beginning of this vector) and 0 is the value of the extended bits (they are populated starting from the least significant end of the bug buffer going towards the most significant end of the buffer). So, as an example, if you enter 9 for the val parameter and 15 for the &lt;code&gt;bitSize&lt;/code&gt; parameter, you have directed the function to expect an operand that is 0000123456789 in hex. If the content of the buffer in whatever memory region you point this function is different when the function is called, you might get an unexpected &bitData result. 
		///</param>
		///<param name="value">[Input]  The buffer that is zero-extended to the size you specify as the &lt;code&gt;bitSize&lt;/code&gt; parameter. After the function is complete, val will contain the same value that it contained when you entered the function. </param>
		 public IPC_BitData Divide (IPC_BitData bitData, long value)
			{
				// The result buffer comes back from the native call.
				return (_bitDataOperations.Divide(bitData, value));
			}

				///<summary>
		///This function does the following:
		///<ul><li> 
		///
		///Converts values in the buffer you specify as the &lt;code&gt;destination&lt;/code&gt; operand to values that are equal to the value of dividing one buffer by another, as viewed from the left.
		///</li><li> 
		///
		///Performs the division starting at a specified positional offset in each of the two buffers the function is multiplying, and ending at a specified bit size.
		///
		///</ul>
		///
		///</summary>
		///<param name="destBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;destination&lt;/code&gt; parameter. You want to set this value to a bit offset equal to the left or right bit offset value, whichever one of the left or right operands is greater. This function will truncate any leading zeros of the operands you input, so that the actual left bit offset and right bit offset will be replaced by the number of leading zeros contained in the left or right operand, respectively. For example, if the left operand you entered was 0001101 and the right operand you inputted was 00101110, the function would interpret the two operands and their bit offsets as 1101 and 101110, respectively. The destBitOffset you enter is chosen irrespective of the actual left bit offset and right bit offset, so that if you entered a &lt;code&gt;leftBitOffset&lt;/code&gt; value of zero and a &lt;code&gt;destBitOffset&lt;/code&gt; value of 7, the &lt;code&gt;destBitOffset&lt;/code&gt; value you entered is chosen to replace the destination bit offset that the function calculates using the actual left and right bit offset values, and which the function finds to be zero in this example. </param>
		///<param name="destBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;destination&lt;/code&gt; parameter. The &lt;code&gt;destBitSize&lt;/code&gt; parameter is equal to the left bit offset, plus the left bit size, plus the right bit offset, plus the right bit size. For example, if you are dividing two two-bit buffers, the operands would be 0011 and 1011. The destination bit size would equal zero plus four (0+4), plus two plus two (0+4+2+2), which would equal 8. </param>
		///<param name="left">[Input]  The left operand that you want to divide by the buffer you designate as the right operand. For example, to place two ten-bit buffer in division, you set up the function by placing a ten-bit buffer in the buffer that you designate as the &lt;code&gt;left&lt;/code&gt; operand, and placing another ten-bit buffer in the buffer that you designate as the right operand. </param>
		///<param name="leftBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;left&lt;/code&gt; parameter. You want to set this value to the correct bit offset of the operand you are using as the left operand, and two this function will truncate any leading zeros of the operand you input, so that the actual left bit offset will be replaced by the number of leading bits. For example, if the left operand you entered was 0001101, the actual left bit offset would be 4 and the function would interpret the two operands and their bit offsets as 1101. If you entered a left bit offset larger than zero, the function would zero-extend the left operand starting at the bit offset you entered. The actual left bit offset you inputted is chosen irrespective of the destination bit offset, so that if you entered a destination bit offset of zero and a left bit offset value of 7, the left bit offset you entered is chosen to replace the destination bit offset that the function calculates using the actual left and right bit offset values. </param>
		///<param name="leftBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;left&lt;/code&gt; parameter. This bit size you specify will be applied against the buffer you designate as the &lt;code&gt;left&lt;/code&gt; operand to limit the number of left operand bits that are used in multiplying the left operand by the right operand. </param>
		///<param name="right">[Input]  The buffer that you want to use to divide the left operand by. </param>
		///<param name="rightBitOffset">[Input]  The starting bit offset of the buffer you designate as the &lt;code&gt;right&lt;/code&gt; parameter. </param>
		///<param name="rightBitSize">[Input]  The bit size of the buffer you designate as the &lt;code&gt;right&lt;/code&gt; parameter. </param>
		 public unsafe IPC_BitData DivideBitRange (UInt32 destBitOffset, UInt32 destBitSize, IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize, IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize)
			{
				// A fresh destination is made on every call, as in the other range operations.
				IPC_BitData dest = InitBitData();
				// The quotient of the left range by the right range is written into the
				// destination range.
				_bitDataOperations.DivideBitRange(ref dest, destBitOffset, destBitSize, left, leftBitOffset, leftBitSize, right, rightBitOffset, rightBitSize);
				return dest;
			}

				///<summary>
		///Converts values in a bit vector, encapsulated in a buffer, 
		///to values that are equal to the value of the left operand modulo divided by the right operand. Zero-extends the buffer to the size of the right operand before performing the modulo operation. 
		///</summary>
		///<param name="bitData">[Input/Output]  Left operand and result buffer. The result is equivalent to &lt;code&gt;*bid % val&lt;/code&gt;. </param>
		///<param name="value">[Input]  Right operand </param>
		 public IPC_BitData Modulo (IPC_BitData bitData, long value)
			{
				// Computes the remainder of bitData divided by value, after the buffer is
				// zero-extended.
				return (_bitDataOperations.Modulo(bitData, value));
			}

				///<summary>
		///Reduces a bit vector encapsulated in a buffer to a single bit that is set 1 if the number of bits set in the left operand is odd, and set to 0 if is the number of bits set is even. Preserves the original bit length of the parameter.
		///&lt;p&gt; 
		///
		///Binary 1010 reduces to 0.
		///&lt;p&gt; 
		///
		///Binary 1110 reduces to 1.
		///
		///</summary>
		///<param name="bitData">[Input/Output]  Left operand and result. </param>
		 public UInt32 Parity (IPC_BitData bitData)
			{
				// Returns 1 when an odd number of bits are set. For example, 1110 has three set
				// bits and gives 1, while 1010 has two and gives 0.
				return (_bitDataOperations.Parity(bitData));
			}

				///<summary>
		///Reduces a range of bits, encapsulated in a buffer, to a single bit that is set 1 if the number of bits set in the left operand is odd, and set to 0 if is the number of bits set is even.
		///&lt;p&gt; 
		///
		///Binary 1010 reduces to 0.
		///&lt;p&gt; 
		///
		///Binary 1110 reduces to 1.
		///</summary>
		///<param name="bitData">[Input/Output]  Left operand and result. </param>
		///<param name="bitOffset">[Input]  Bit offset to the start of range. </param>
		///<param name="bitSize">[Input]  Length of the range. </param>
		 public UInt32 ParityBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize)
			{
				// The parity counts only the bits from bitOffset to bitOffset + bitSize.
				return (_bitDataOperations.ParityBitRange(bitData, bitOffset, bitSize));
			}

				///<summary>
		///Converts a bit vector, encapsulated in a buffer, 
		///&lt;p&gt;to a value that is equal to the number of bits set in the 
		///&lt;p&gt;parameter bitData.
		///</summary>
		///<param name="bitData">[Input/Output]  Left operand and result. </param>
		 public UInt32 PopCount (IPC_BitData bitData)
			{
				// Returns the number of set bits. For example, 1011 gives 3.
				return (_bitDataOperations.PopCount(bitData));
			}

				///<summary>
		///Converts a range of bits, encapsulated in a buffer, 
		///&lt;p&gt;to a value that is equal to the number of bits set in the bit data.
		///</summary>
		///<param name="bitData">[Input/Output]  Left operand and result. </param>
		///<param name="bitOffset">[Input]  Offset where the range starts. </param>
		///<param name="bitSize">[Input]  Range length. </param>
		 public UInt32 PopCountBitRange (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize)
			{
				// Counts only the set bits inside the given range.
				return (_bitDataOperations.PopCountBitRange(bitData, bitOffset, bitSize));
			}

				///<summary>
		///Converts values in a bit vector, encapsulated in a buffer, to a pseudo-random value. This function uses a system 
		///<p&gt;call to obtain the time of day; do not use this function when testing high&lt;/p&gt;- performance designs. 
		///</summary>
		///<param name="bitData">[Input/Output]  Pointer to a buffer containing the length requirements for the random number. </param>
		 public IPC_BitData Randomize (IPC_BitData bitData)
			{
				// The size of bitData sets how many random bits are produced.
				return (_bitDataOperations.Randomize(bitData));
			}

				///<summary>
		///Converts values in a subrange of a bit vector, encapsulated in a buffer, 
		///&lt;p&gt;to values that are equal to bit vectors whose values are pseudo-random. This function uses a system call to obtain the time of day; do not use this function when testing high-performance designs. 
		///</summary>
		///<param name="bitData">[Input/Output]  Subrange buffer to output random values into. </param>
		///<param name="bitOffset">[Input]  Bit-offset into subrange to start of range. </param>
		///<param name="bitSize">[Input]  The number of bits within the buffer to be randomized. </param>
		 public IPC_BitData RandomizeBits (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize)
			{
				// Only the given range is randomized. The handle is returned as the native call
				// left it.
				_bitDataOperations.RandomizeBits(ref bitData, bitOffset, bitSize);
				return bitData;
			}

				///<summary>
		///Seeds the random generator. 
		///</summary>
		///<param name="bitData">[Input]  A value that seeds BitData_Randomize and BitData_RandomizeBits to use as the seed value. </param>
		///<param name="seedValue">[Input]  A pointer to a buffer that is to be used as the seed value. </param>
		 public IPC_BitData SetRandomSeed (IPC_BitData bitData, UInt32 seedValue)
			{
				// The handle is passed by reference, and the possibly updated handle is returned.
				_bitDataOperations.SetRandomSeed(ref bitData, seedValue);
				return bitData;
			}

				///<summary>
		///Increases the size of the bit range supported by the buffer. This operation increases the number of bits accessible by the existing buffer, but can cause the system to allocate a new buffer and return the new buffer pointer. Bits preceding the grown buffer are not guaranteed to be zero (0) in the new buffer. 
		///</summary>
		///<param name="bitData">[Input/Output]  Buffer whose size needs to grow. </param>
		///<param name="bitsToAdd">[Input]  The number of bits added to the buffer. </param>
		 public IPC_BitData GrowSize (IPC_BitData bitData, UInt32 bitsToAdd)
			{
				// Growing may allocate a new buffer. After this call the old handle must not be
				// used; use the returned one. The added bits are not guaranteed to be zero.
				_bitDataOperations.GrowSize(ref bitData, bitsToAdd);
				return bitData;
			}

				///<summary>
		///Sets the value of the specified bit range to the &lt;code&gt;value&lt;/code&gt; parameter. Sets the value of the specified bit range to the &lt;code&gt;value&lt;/code&gt; parameter. 
		///</summary>
		///<param name="bitData">[Input]  The buffer for which the value within the specified bit range is to be set. </param>
		///<param name="bitOffset">[Input]  The offset in bits from the beginning of the buffer. </param>
		///<param name="bitSize">[Input]  The number of bits within the buffer to set to the specified value. </param>
		///<param name="value">[Input]  The value to which the specified bit range is to be set. </param>
		 public IPC_BitData SetBitRangeToPattern (IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, UInt32 value)
			{
				// Fills the range from bitOffset to bitOffset + bitSize with value. The handle may
				// be updated.
				_bitDataOperations.SetBitRangeToPattern(ref bitData, bitOffset, bitSize, value);
				return bitData;
			}

		/// <summary>
		/// 
		/// Releases all resources used by this IPC_BitData service instance
		/// </summary>
    public void Dispose()
    {
			// Releases both levels before the singleton is cleared, so that a later GetInstance
			// builds a new wrapper over new services.
			_bitData.Dispose();
			_bitDataOperations.Dispose();
      // Clearing the field lets GetInstance build a new wrapper the next time it is asked.
      serviceInstance = null;
		}
	}
}
