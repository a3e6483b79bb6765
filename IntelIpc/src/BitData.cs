using System;
using Intel.Ipc.Interop;
using System.Runtime.InteropServices;
using System.IO;


namespace Intel.Ipc
{
    /// <summary>
    /// Class BitData encapsulate the C-structure IPC_BitData and provide user-friendly methods
    /// to handle IPC_BitData structure
    /// </summary>
    public class BitData
    {
        /// <summary>
        /// An instance of the bit data service
        /// </summary>
        private IpcBitDataService _serviceInstance; 

        /// <summary>
        /// Data structure encapsulate by the class
        /// </summary>
        private IPC_BitData _bitDataStruct; 
        /// <summary>
        /// Most operations replace this field with the struct the service returns. A value fetched
        /// here reflects the state at the time of the call, so fetch it again after each operation.
        /// </summary>
        public IPC_BitData GetIpcBitDataStruct()           
	    { 
		    return _bitDataStruct; 
	    }

        /// <summary>
        /// Default constructor
        /// </summary>
        public  BitData()
        {
            // Every other constructor chains to this one. That sets _serviceInstance before they
            // replace the initial struct with their own.
            _serviceInstance = IpcConnection.BitDataService;
            _bitDataStruct = _serviceInstance.InitBitData();
        }

        /// <summary>
        /// Constructor of BitData which initialize the bit data structure to the specified value  
        /// The value is put into the specified bit size bit-field within BitData
        /// </summary>
        /// <param name="bitSize">Number of bits</param>
        /// <param name="value">Value to be put into data structure</param>
        public BitData(Int32 bitSize, UInt64 value)
            : this()
        {
            // This replaces the struct from InitBitData that the chained constructor set up.
            _bitDataStruct = _serviceInstance.Create(bitSize, value);
        }

        /// <summary>
        /// Constructor of BitData bit data structure is initialized with raw bits converted
        /// from the value
        /// </summary>
        /// <param name="rawData">Raw bytes from where the bits will be take</param>
        /// <param name="numBits">Number of used bits</param>
        /// <param name="numBytes">Number of rowData</param>
        public BitData(Byte[] rawData, Int32 numBits, Int32 numBytes)
            : this()
        {
            _bitDataStruct = _serviceInstance.CreateFromRawBits(rawData, numBits, numBytes);

        }

        /// <summary>
        /// Constructor of BitData bit data structure is initialized with raw bit converted
        /// from the string
        /// </summary>
        /// <param name="str">Description of the status information for the presented result</param>
        public BitData(String str)
            : this()
        {
            _bitDataStruct = _serviceInstance.CreateFromString(str);         
        }

        /// <summary>
        /// Copy constructor of BitData which initialize bit data which is contructed from
        /// bitData
        /// </summary>
        /// <param name="bitData">Input of bit data</param>
        public BitData(BitData bitData)
            : this()
        {
            // The source struct goes through the service's Copy, so later operations on this
            // instance work on the copy. The operators rely on this to leave their left operand
            // unchanged.
            _bitDataStruct = _serviceInstance.Copy(bitData.GetIpcBitDataStruct());
        }

        /// <summary>
        /// Constructor of BitData which initialize bit data which is contructed from
        /// other Ressource(i.e. bitData)
        /// </summary>
        /// <param name="bitData">Input of bit data</param>
        public BitData(IPC_BitData bitData)
            : this()
        {
            // The given struct is stored as is, without calling Copy.
            _bitDataStruct = bitData;
        }

        /// <summary>
        /// Destroy all data structures that were allocated in support of
        /// BitData.
        /// </summary>
        public void Destroy()
        {
            // This releases the structure through the service. Use of this instance afterwards
            // goes through the same struct value.
            _serviceInstance.Destroy(_bitDataStruct);
        }

        /// <summary>
        /// Destroy all data structures of an array of BitData
        /// </summary>
        /// <param name="bitData">Input of bit data</param>
        public static void DestroyManyBitData(BitData[] bitData)
        {
            // A null array is ignored, and null entries are skipped. Every other entry is
            // destroyed in index order.
            if (bitData != null)
            {
                for (int i = 0; i < bitData.Length; i++)
                {
                    if (!ReferenceEquals(bitData[i], null))
                    {
                        bitData[i].Destroy();
                    }
                }
            }
        }

        /// <summary>
        /// Extract the value of the specified bit field as an unsigned integer
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <param name="bitSize">Number of bits</param>
        /// <returns>The value that takes the number of bytes indicated by bitSize</returns>
        public UInt64 Extract(Int32 bitOffset, Int32 bitSize)
        {
            // The valid range of bitOffset and bitSize is decided by the service.
            return _serviceInstance.Extract(_bitDataStruct, bitOffset, bitSize);
        }

        /// <summary>
        /// Extract the specified bit field as a BitData object.
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <param name="bitSize">Number of bits</param>
        /// <returns>The extracted bit field</returns>
        public IPC_BitData ExtractAsBitData(Int32 bitOffset, Int32 bitSize)
        {
            return _serviceInstance.ExtractAsBitData(_bitDataStruct, bitOffset, bitSize);
        }

        /// <summary>
        /// Extract the specified bit field and return the data as an array of bytes in
        /// "raw bit" format.
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <param name="bitSize">Number of bits</param>
        /// <returns>Raw bit point on allocated space of bytes</returns>
        public Byte[] ExtractAsRawBits(Int32 bitOffset, Int32 bitSize)
        {
            return _serviceInstance.ExtractAsRawBits(_bitDataStruct, bitOffset, bitSize);
        }

        /// <summary>
        /// Treat the specified bit offset as the start of an unisgned integer and
        /// retrieve the value as UInt64
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <returns>Retrieve value as an UInt64</returns>
        public UInt64 ToUInt64(Int32 bitOffset)
        {
            return _serviceInstance.ToUInt64(_bitDataStruct,bitOffset);
        }

        /// <summary>
        /// Treat the specified bit offset as the start of an unisgned integer and
        /// retrieve the value as UInt32
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <returns>Retrieve value as a UInt32</returns>
        public UInt32 ToUInt32(Int32 bitOffset)
        {
            return _serviceInstance.ToUInt32(_bitDataStruct, bitOffset);
        }

        /// <summary>
        /// Treat the specified bit offset as the start of an unisgned integer and
        /// retrieve the value as UInt16
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <returns>Retrieve value as a UInt16</returns>
        public UInt16 ToUInt16(Int32 bitOffset)
        {
            return _serviceInstance.ToUInt16(_bitDataStruct, bitOffset);
        }

        /// <summary>
        /// Treat the specified bit offset as the start of an unisgned integer and
        /// retrieve the value as UInt8
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <returns>Retrieve value as a UInt8</returns>
        public Byte ToUInt8(Int32 bitOffset)
        {
            return _serviceInstance.ToUInt8(_bitDataStruct, bitOffset);
        }

        /// <summary>
        /// Method to call public InitBitData
        /// </summary>
        private void InitBitData()
        {
            _bitDataStruct = _serviceInstance.InitBitData();
        }
        
        ///<summary>
        ///Convert BitData to a String
        /// </summary>
        ///<returns>A string representation of the BitData structure</returns>
        public override String ToString()
        {
            return _serviceInstance.ToString(_bitDataStruct);
        }

        /// <summary>
        /// Converts BitData to a string displaying values as decimal integers
        /// </summary>
        /// <returns>A string of decimal representation of the BitData structure</returns>
        public String ToStringDecimal()
        {
            return _serviceInstance.ToStringDecimal(_bitDataStruct);
        }

        /// <summary>
        /// Converts BitData to a string displaying values as hexadecimal integers
        /// </summary>
        /// <returns>A string of hexadecimal representation of the BitData structure</returns>
        public String ToStringHexadecimal()
        {
            return _serviceInstance.ToStringHexadecimal(_bitDataStruct);
        }

        /// <summary>
        /// Converts BitData to a string displaying values as binary integers
        /// </summary>
        /// <returns>A string of binary representation of the BitData structure</returns>
        public String ToStringBinary()
        {
            return _serviceInstance.ToStringBinary(_bitDataStruct);
        }

        /// <summary>
        /// Set the single specified bit to one 
        /// </summary>
        /// <param name="bitOffset">Offset of bit to be set to one</param>
        public void SetBitOn(Int32 bitOffset)
        {
            // Casting to uint turns a negative offset into a large one. For example, -1 becomes
            // 4294967295. The same cast is used by every method below that takes an offset or
            // size.
            _serviceInstance.SetBitOn(_bitDataStruct, (uint)bitOffset);
        }

        /// <summary>
        /// Set the single specified bit to zero 
        /// </summary>
        /// <param name="bitOffset">Offset of bit to be set to zero</param>
        public void SetBitOff(Int32 bitOffset)
        {
           // Only the bit at bitOffset changes.
           _serviceInstance.SetBitOff(_bitDataStruct, (uint)bitOffset);
        }

        /// <summary>
        /// Replace a single specified bit with its inverse (0->1 and 1->0). 
        /// </summary>
        /// <param name="bitOffset">Offset of bit to be reversed</param>
        public void InvertBit(Int32 bitOffset)
        {
            _serviceInstance.InvertBit(_bitDataStruct, (uint)bitOffset);
        }

        /// <summary>
        /// Determine if the specified bit is set to one 
        /// </summary>
        /// <param name="bitOffset">Offset of bit to be tested</param>
        /// <returns>TRUE if the specified bit set to one</returns>
        public Boolean IsBitOn(Int32 bitOffset)
        {
           // The service returns the result directly. The struct is not reassigned here.
           return _serviceInstance.IsBitOn(_bitDataStruct, (uint)bitOffset);
        }

        /// <summary>
        /// Determine if the specified bit is set to zero 
        /// </summary>
        /// <param name="bitOffset">Offset of bit to be tested</param>
        /// <returns>TRUE if the specified bit set to zero</returns>
        public Boolean IsBitOff(Int32 bitOffset)
        {
            return _serviceInstance.IsBitOff(_bitDataStruct, (uint)bitOffset);
        }

        /// <summary>
        ///  Bitwise AND between this instance of BitData and right,
        ///  This instance of BitData containes the result
        /// </summary>
        /// <param name="right">Right operand</param>
        public void And(BitData right)
        {
            // The result replaces this instance's struct. The right operand is only read.
            _bitDataStruct = _serviceInstance.And(_bitDataStruct, right.GetIpcBitDataStruct());
        }

        /// <summary>
        /// Bitwise OR between this instance of BitData and right,
        /// This instance of BitData containes the result
        /// </summary>
        /// <param name="right">Right operand</param>
        public void Or(BitData right)
        {
             _bitDataStruct = _serviceInstance.Or(_bitDataStruct, right.GetIpcBitDataStruct());
        }
        
        /// <summary>
        /// Bitwise XOR between this instance of BitData and right,
        /// This instance of BitData containes the result
        /// </summary>
        /// <param name="right">Right operand</param>
        public void Xor(BitData right)
        {
            _bitDataStruct = _serviceInstance.Xor(_bitDataStruct, right.GetIpcBitDataStruct());
        }
        
        /// <summary>
        ///  Bitwise XOR between this instance of BitData and specified value treated as a single
        ///  32-bits. This instance of BitData containes the result
        /// </summary>
        /// <param name="bitOffset">Start bit to invert</param>
        /// <param name="bitSize">Number of bits to invert</param>
        /// <param name="value">Right operand</param>
        public void Invert(Int32 bitOffset, Int32 bitSize, UInt32 value)
        {
            // Per the summary, value is XORed into the bitSize bits starting at bitOffset.
            _bitDataStruct = _serviceInstance.Invert(_bitDataStruct, (uint)bitOffset, (uint)bitSize, value);
        }

        /// <summary>
        /// Reverse this instance of BitData so that the high and low bits are flipped, and the
        /// value is effectively switched from big-endian to little-endian or vice-versa
        /// </summary>
        public void Reverse()
        {
            _bitDataStruct = _serviceInstance.Reverse(_bitDataStruct);
        }

        /// <summary>
        /// Reverse the specified bit range so that the low and high bits are flipped
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <param name="bitSize">Number of bits</param>
        public void ReverseBitRange(Int32 bitOffset, Int32 bitSize)
        {
            // Only the bits in the range are reordered. Bits outside it are passed through to the
            // service unchanged.
            _bitDataStruct = _serviceInstance.ReverseBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize);
        }

        /// <summary>
        /// Combine this instance of BitData of up to 64-bits with a value of up to 64-bits.
        /// The bitwise operation performed is based upon operation, the operands are offset and sized 
        /// based on leftBitOffset/leftBitSize and rightBitOffset/rightBitSize.
        /// The result of the operation is put into this instance of BitData of destBitOffset
        /// and destBitSize.
        /// </summary>
        /// <param name="destBitOffset">Offset into destination bit data</param>
        /// <param name="destBitSize">The size of output</param> 
        /// <param name="leftBitOffset">The offset of the left value</param>
        /// <param name="leftBitSize">The size of the left value</param>
        /// <param name="right">Right operand</param>
        /// <param name="rightBitOffset">The offset of the right value</param>
        /// <param name="rightBitSize">The size of the right value</param>
        public void BitwiseOp(Int32 destBitOffset, Int32 destBitSize, Int32 leftBitOffset, Int32 leftBitSize,
                           BitData right, Int32 rightBitOffset, Int32 rightBitSize, IPC_BitwiseOperation operation)
        {
             // The destination range comes first. The left operand is always this instance's
             // struct, and the result replaces it.
             _bitDataStruct = _serviceInstance.BitwiseOp((uint)destBitOffset, (uint)destBitSize,
                                                _bitDataStruct,
                                                (uint)leftBitOffset, (uint)leftBitSize,
                                                right.GetIpcBitDataStruct(),
                                                (uint)rightBitOffset, (uint)rightBitSize,
                                                operation);
        }

        /// <summary>
        /// Shift this instance of BitData left by the specified number of bits.
        /// Bit shifted off end are dropped and cleared bits are zero-filled 
        /// </summary>
        /// <param name="numBits">Number of bits to shift</param>
        public void ShiftLeft(Int32 numBits)
        {
            // Unlike the range variants, numBits is passed as a signed Int32 without a cast.
            _bitDataStruct = _serviceInstance.ShiftLeft(_bitDataStruct, numBits);
        }

        /// <summary>
        /// Shift a specified bit range in a instance of BitData left
        /// by the specified number of bits.
        /// Bits shifted off end are dropped and cleared bits are zero-filled.
        /// </summary>
        /// <param name="bitOffset">The starting bit</param>
        /// <param name="bitSize">The number of bits</param>
        /// <param name="numBits">Number of bits to shift</param>
        public void ShiftLeftBitRange(Int32 bitOffset, Int32 bitSize, Int32 numBits)
        {
            _bitDataStruct = _serviceInstance.ShiftLeftBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize, numBits);
        }

        /// <summary>
        /// Shift this instance of BitData right by the specified number of bits.
        /// Bit shifted off end are dropped and cleared bits are zero-filled 
        /// </summary>
        /// <param name="numBits">Number of bits to shift</param>
        public void ShiftRight(Int32 numBits)
        {
            _bitDataStruct = _serviceInstance.ShiftRight(_bitDataStruct, numBits);
        }

        /// <summary>
        /// Shift a specified bit range in a instance of BitData right
        /// by the specified number of bits.
        /// Bits shifted off end are dropped and cleared bits are zero-filled.
        /// </summary>
        /// <param name="bitOffset">The starting bit</param>
        /// <param name="bitSize">The number of bits</param>
        /// <param name="numBits">Number of bits to shift</param>
        public void ShiftRightBitRange(Int32 bitOffset, Int32 bitSize, Int32 numBits)
        {
            _bitDataStruct = _serviceInstance.ShiftRightBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize, numBits);
        }

        /// <summary>
        /// Shift the bits of this instance of BitData left by the specified number of bits.
        /// Bits shifted off the end roll over to the beginning of the result. 
        /// </summary>
        /// <param name="numBits">Number of bits to shift</param>
        public void RotateLeft(Int32 numBits)
        {
            // Bits rotated out of one end come back in at the other, so the number of one bits
            // stays the same.
            _bitDataStruct = _serviceInstance.RotateLeft(_bitDataStruct, numBits);
        }

        /// <summary>
        /// Shift a specified bit range in a instance of BitData left
        /// by the specified number of bits.
        /// Bits shifted off the end roll over to the beginning of the result. 
        /// </summary>
        /// <param name="bitOffset">The starting bit</param>
        /// <param name="bitSize">The number of bits</param>
        /// <param name="numBits">Number of bits to shift</param>
        public void RotateLeftBitRange(Int32 bitOffset, Int32 bitSize, Int32 numBits)
        {
            _bitDataStruct = _serviceInstance.RotateLeftBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize, numBits);
        }

        /// <summary>
        /// Shift the bits of this instance of BitData right by the specified number of bits.
        /// Bits shifted off the end roll over to the beginning of the result 
        /// </summary>
        /// <param name="numBits">Number of bits to shift</param>
        public void RotateRight(Int32 numBits)
        {
            _bitDataStruct = _serviceInstance.RotateRight(_bitDataStruct, numBits);
        }

        /// <summary>
        /// Shift a specified bit range in a instance of BitData right
        /// by the specified number of bits.
        /// Bits shifted off the end roll over to the beginning of the result. 
        /// </summary>
        /// <param name="bitOffset">The starting bit</param>
        /// <param name="bitSize">The number of bits</param>
        /// <param name="numBits">Number of bits to shift</param>
        public void RotateRightBitRange(Int32 bitOffset, Int32 bitSize, Int32 numBits)
        {
            _bitDataStruct = _serviceInstance.RotateRightBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize, numBits);
        }


        /// <summary>
        /// Determine if the bit instance of BitData matches a 32-bit pattern on the specified bit boundaries
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <param name="bitSize">Number of bits(<=32) to compare</param>
        /// <param name="pattern">Single 32-bit value</param>
        /// <returns>TRUE if match</returns>
        public Boolean IsValue(Int32 bitOffset, Int32 bitSize, UInt32 pattern)
        {
            // Per the summary, at most 32 bits can be compared because the pattern is a single
            // UInt32.
            return _serviceInstance.IsValue(_bitDataStruct, (uint)bitOffset, (uint)bitSize, pattern);
        }

        /// <summary>
        /// Compare this instance of BitData with right. 
        /// </summary>
        /// <param name="right">Right operand</param> 
        /// <returns>Zero if both are equal</returns>
        public Int32 Compare(BitData right)
        {
            // A result of zero means equal. Per the summary, only zero has a documented meaning.
            return _serviceInstance.Compare(_bitDataStruct, right.GetIpcBitDataStruct());
        }

        /// <summary>
        /// Compare this instance of BitData with right. 
        /// </summary>
        ///<param name="leftBitOffset">Starting bit offset for left compare value</param>
        ///<param name="leftBitSize">Number of bits to use for left compare value</param>
        /// <param name="right">Right operand</param> 
        ///<param name="rightBitOffset">Starting bit offset for right compare value</param>
        ///<param name="rightBitSize">Number of bits to use for right compare value</param>
        /// <returns>Zero if both bit ranges are equal</returns>
        public Int32 CompareBitRange(Int32 leftBitOffset, Int32 leftBitSize, BitData right, Int32 rightBitOffset, Int32 rightBitSize)
        {
            return _serviceInstance.CompareBitRange(_bitDataStruct, (uint)leftBitOffset, (uint)leftBitSize, right.GetIpcBitDataStruct(), 
                                                    (uint)rightBitOffset, (uint)rightBitSize);
        }

        /// <summary>
        /// Find first bit set to 1 observing bit pattern
        /// </summary>
        /// <returns>Bit or -1 if not found</returns>
        public Int32 FindFirst() 
        {
            // The service result is cast to int. Per the summary, -1 means no bit was found.
            return (int)_serviceInstance.FindFirst(_bitDataStruct);
        }


        /// <summary>
        /// Find first bit value matching pattern on bit boundaries
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <param name="bitSize">Number of bits to compare</param>
        /// <returns>Bit or -1 if not found</returns>
        public Int32 FindFirstBitRange(Int32 bitOffset, Int32 bitSize)
        {
            return (int)_serviceInstance.FindFirstBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize);
        }

        /// <summary>
        /// Find last bit set to 1 observing bit pattern
        /// </summary>
        /// <returns>Bit or -1 if not found</returns>
        public Int32 FindLast()
        {
            return (int)_serviceInstance.FindLast(_bitDataStruct);
        }

        /// <summary>
        /// Find last bit value macthing pattern on bit boundaries
        /// </summary>
        /// <param name="bitOffset">Starting offset</param>
        /// <param name="bitSize">Number of bits to compare</param>
        /// <returns>Bit or -1 if not found</returns>
        public Int32 FindLastBitRange(Int32 bitOffset, Int32 bitSize)
        { 
            return (int)_serviceInstance.FindLastBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize);
        }

        /// <summary>
        /// Add a value to this instance, using the bit size in the object.  Signed values should be resized, first.
        /// RESULT = THIS + VALUE.
        /// </summary>
        /// <param name="value">Right operand</param>
        public void Add(Int64 value)
        {
            // The width of the result comes from the bit size already stored in the struct.
            _bitDataStruct = _serviceInstance.Add(_bitDataStruct, value);
        }

        /// <summary>
        /// Add a value to this instance, using a bit range for this and the value.  Signed values should be resized, first.
        /// RESULT = THIS + VALUE.
        /// </summary>
        /// <param name="destBitOffset">Offset into destination bit data</param>
        /// <param name="destBitSize">The size of output</param> 
        /// <param name="leftBitOffset">The offset of the left value</param>
        /// <param name="leftBitSize">The size of the left value</param>
        /// <param name="right">Right operand</param>
        /// <param name="rightBitOffset">The offset of the right value</param>
        /// <param name="rightBitSize">The size of the right value</param>
        public void AddBitRange(Int32 destBitOffset, Int32 destBitSize, Int32 leftBitOffset, Int32 leftBitSize,
                                 BitData right, Int32 rightBitOffset, Int32 rightBitSize)
        {
            // The parameters follow the same order as BitwiseOp: destination, then this instance
            // as the left operand, then right.
            _bitDataStruct = _serviceInstance.AddBitRange((uint)destBitOffset, (uint)destBitSize,
                                                _bitDataStruct,
                                                (uint)leftBitOffset, (uint)leftBitSize,
                                                right.GetIpcBitDataStruct(),
                                                (uint)rightBitOffset, (uint)rightBitSize);
        }

        /// <summary>
        /// Subtract a value from this instance, using the bit size in the object.  Signed values should be resized, first.
        /// RESULT = THIS - VALUE.
        /// </summary>
        /// <param name="value">Right operand</param>
        public void Subtract(Int64 value)
        {
            _bitDataStruct = _serviceInstance.Subtract(_bitDataStruct, value);
        }

        /// <summary>
        /// Subtract a value from this instance, using a bit range for this and the value.  Signed values should be resized, first.
        /// RESULT = THIS - VALUE.
        /// </summary>
        /// <param name="destBitOffset">Offset into destination bit data</param>
        /// <param name="destBitSize">The size of output</param> 
        /// <param name="leftBitOffset">The offset of the left value</param>
        /// <param name="leftBitSize">The size of the left value</param>
        /// <param name="right">Right operand</param>
        /// <param name="rightBitOffset">The offset of the right value</param>
        /// <param name="rightBitSize">The size of the right value</param>
        public void SubtractBitRange(Int32 destBitOffset, Int32 destBitSize, Int32 leftBitOffset, Int32 leftBitSize,
                                 BitData right, Int32 rightBitOffset, Int32 rightBitSize)
        {
            _bitDataStruct = _serviceInstance.SubtractBitRange((uint)destBitOffset, (uint)destBitSize,
                                 _bitDataStruct,
                                 (uint)leftBitOffset, (uint)leftBitSize,
                                 right.GetIpcBitDataStruct(),
                                 (uint)rightBitOffset, (uint)rightBitSize);
        }

        /// <summary>
        /// Multiply this instance by a value, using the bit size in the object.  Signed values should be resized, first.
        /// RESULT = THIS * VALUE.
        /// </summary>
        /// <param name="value">Right operand</param>
        public void Multiply(Int64 value)
        {
            _bitDataStruct = _serviceInstance.Multiply(_bitDataStruct, value);
        }

        /// <summary>
        /// Multiply this instance by a value, using a bit range for this and the value.  Signed values should be resized, first.
        /// RESULT = THIS * VALUE.
        /// </summary>
        /// <param name="destBitOffset">Offset into destination bit data</param>
        /// <param name="destBitSize">The size of output</param> 
        /// <param name="leftBitOffset">The offset of the left value</param>
        /// <param name="leftBitSize">The size of the left value</param>
        /// <param name="right">Right operand</param>
        /// <param name="rightBitOffset">The offset of the right value</param>
        /// <param name="rightBitSize">The size of the right value</param>
        public void MultiplyBitRange(Int32 destBitOffset, Int32 destBitSize, Int32 leftBitOffset, Int32 leftBitSize,
                                 BitData right, Int32 rightBitOffset, Int32 rightBitSize)
        {
            _bitDataStruct = _serviceInstance.MultiplyBitRange((uint)destBitOffset, (uint)destBitSize,
                                 _bitDataStruct,
                                 (uint)leftBitOffset, (uint)leftBitSize,
                                 right.GetIpcBitDataStruct(),
                                 (uint)rightBitOffset, (uint)rightBitSize);
        }

        /// <summary>
        /// Divide this instance by a value, using the bit size in the object.  Signed values should be resized, first.
        /// RESULT = THIS / VALUE.
        /// </summary>
        /// <param name="value">Right operand</param>
        public void Divide(Int64 value)
        {
            // Divide by zero is handled, or not, by the service.
            _bitDataStruct = _serviceInstance.Divide(_bitDataStruct, value);
        }

        /// <summary>
        /// Divide this instance by a value, using a bit range for this and the value.  Signed values should be resized, first.
        /// RESULT = THIS / VALUE.
        /// </summary>
        /// <param name="destBitOffset">Offset into destination bit data</param>
        /// <param name="destBitSize">The size of output</param> 
        /// <param name="leftBitOffset">The offset of the left value</param>
        /// <param name="leftBitSize">The size of the left value</param>
        /// <param name="right">Right operand</param>
        /// <param name="rightBitOffset">The offset of the right value</param>
        /// <param name="rightBitSize">The size of the right value</param>
        public void DivideBitRange(Int32 destBitOffset, Int32 destBitSize, Int32 leftBitOffset, Int32 leftBitSize,
                         BitData right, Int32 rightBitOffset, Int32 rightBitSize)
        {
            _bitDataStruct = _serviceInstance.DivideBitRange((uint)destBitOffset, (uint)destBitSize,
                                 _bitDataStruct,
                                 (uint)leftBitOffset, (uint)leftBitSize,
                                 right.GetIpcBitDataStruct(),
                                 (uint)rightBitOffset, (uint)rightBitSize);
        }

        /// <summary>
        /// Use THIS instance modulo the given VALUE and put the modulo value back into THIS instance
        /// The VALUE is specifically treated as a 64-bit value
        /// </summary>
        /// <param name="value">The VALUE to use</param>
        public void Modulo(UInt64 value)
        {
            // The cast to long keeps the bit pattern. Values above Int64.MaxValue become negative;
            // for example, 2^63 becomes -2^63.
            _bitDataStruct = _serviceInstance.Modulo(_bitDataStruct, (long)value);
        }

        /// <summary>
        /// Find the sum of all bits in this instance and return the value of that sum % 2.
        /// The result is 0 (even) or 1 (odd) depending on the number of one bits in this instance.
        /// </summary>
        /// <returns>The Parity</returns>
        public UInt32 Parity()
        {
            // The result is 0 for an even number of one bits and 1 for an odd number. For example,
            // 0b1011 gives 1.
            return _serviceInstance.Parity(_bitDataStruct);
        }

        /// <summary>
        /// Find the sum of the specified bit range in this instance and return the value of that sum % 2.
        /// The result is 0 (even) or 1 (odd) depending on the number of one bits in that bit range.
        /// </summary>
        /// <param name="bitOffset">Starting bit</param>
        /// <param name="bitSize">Number of bits</param>
        /// <returns>The Parity</returns>
        public UInt32 ParityBitRange(Int32 bitOffset, Int32 bitSize)
        {
            return _serviceInstance.ParityBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize);
        }

        /// <summary>
        /// Find the sum of all ones bits in this instance and return the value of that sum.
        /// </summary>
        /// <returns>The Popcount</returns>
        public Int32 PopCount()
        {
            // The unsigned count is cast to int here, while PopCountBitRange returns it unsigned.
            return (int)_serviceInstance.PopCount(_bitDataStruct);
        }

        /// <summary>
        /// Find the sum of one bits in this instance in the specified bit range and return the value of that sum.
        /// </summary>
        /// <param name="bitOffset">Starting bit</param>
        /// <param name="bitSize">Number of bits</param>
        /// <returns>The POPCOUNT</returns>
        public UInt32 PopCountBitRange(Int32 bitOffset, Int32 bitSize)
        {
            return _serviceInstance.PopCountBitRange(_bitDataStruct, (uint)bitOffset, (uint)bitSize);
        }

        /// <summary>
        /// Fill the entire size of this instance with a random pattern.  NOTE:  RANDSEED_DEFAULT (srandom(1U))
        /// is used if RANDSEED was never explicitly initialized prior to this call.
        /// </summary>
        public void Randomize()
        {
            // Per the summary, the service uses a default seed unless SetRandomSeed was called
            // first.
            _bitDataStruct = _serviceInstance.Randomize(_bitDataStruct);
        }

        /// <summary>
        /// Fill the specified bit range with a random pattern.  NOTE:  RANDSEED_DEFAULT (srandom(1U))
        /// is used if RANDSEED was never explicitly initialized prior to this call.
        /// </summary>
        /// <param name="bitOffset"> Starting bit</param>
        /// <param name="bitSize">>Number of bits</param>
        public void RandomizeBits(Int32 bitOffset, Int32 bitSize)
        {
            _bitDataStruct = _serviceInstance.RandomizeBits(_bitDataStruct, (uint)bitOffset, (uint)bitSize);
        }

        /// <summary>
        /// Seed the pseudo-random number generator prior to use by BitDataRandomize() or RandomizeBits().
        /// </summary>
        /// <param name="seedValue">Value used to seed the pseudo-random algorithm</param>
        public void SetRandomSeed(UInt32 seedValue)
        {
            // The seed call returns a struct, and that struct replaces this instance's struct like
            // every other operation.
            _bitDataStruct = _serviceInstance.SetRandomSeed(_bitDataStruct, seedValue);

        }

        /// <summary>
        /// Expand this instance by 'bitsToAdd' (may internally be rounded up to bytes).  The contents of the
        /// new bits can be undefined but are likely zero.
        /// </summary>
        /// <param name="bitsToAdd">Number of bits to be added</param>
        public void GrowSize(UInt32 bitsToAdd)
        {
            // Per the summary, the size may be rounded up to whole bytes, and the added bits are
            // not guaranteed to be zero.
            _bitDataStruct = _serviceInstance.GrowSize(_bitDataStruct, bitsToAdd);

        }

        /// <summary>
        /// Set a bit range in this instance to a given byte, cycling the value as needed for ranges that are not
        /// evenly divisible by bytes.  For example, setting bits [0..6) (6 bits) to value 0xF6 will result in
        /// the value 0x36.
        /// </summary>
        /// <param name="bitOffset">Bit offset of the start bit to set.</param>
        /// <param name="bitSize">Bit size.</param>
        /// <param name="value">Pattern value.</param>
        public void SetBitRangeToPattern(Int32 bitOffset, Int32 bitSize, UInt32 value)
        {
            _bitDataStruct = _serviceInstance.SetBitRangeToPattern(_bitDataStruct, (uint)bitOffset, (uint)bitSize, value);
        }

        public static implicit operator UInt64(BitData bitData)
        {
            // Each implicit numeric conversion reads from bit offset 0.
            return bitData.ToUInt64(0);
        }

        public static implicit operator UInt32(BitData bitData)
        {
            return bitData.ToUInt32(0);
        }

        public static implicit operator UInt16(BitData bitData)
        {
            return bitData.ToUInt16(0);
        }

        public static implicit operator Byte(BitData bitData)
        {
            return bitData.ToUInt8(0);
        }

        public static implicit operator BitData(IPC_BitData bitData)
        {
            return new BitData(bitData);

        }

        public static implicit operator BitData(String str)
        {
            return new BitData(str);
        }

        public static implicit operator BitData(Int64 value)
        {
            return new BitData(sizeof(Int64) * 8, (ulong)value);
        }

        public static implicit operator BitData(Byte[] rawData)
        {
            // The bit count is the byte count times 8. For example, 3 bytes give 24 bits.
            return new BitData(rawData, rawData.Length * 8, rawData.Length);
        }

        public static Boolean operator ==(BitData left, BitData right)
        {
            // Equality is defined through Compare. Both operators call Compare on the left
            // operand.
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return ReferenceEquals(left, right);
            }
            return (left.Compare(right) == 0) ? true : false;
        }

        public static Boolean operator !=(BitData left, BitData right)
        {
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return !ReferenceEquals(left, right);
            }
            return (left.Compare(right) == 0) ? false : true;
        }

        public static BitData operator &(BitData left, BitData right)
        {
            // The left operand is copied first so that neither operand is modified.
            BitData retBitData = new BitData(left);
                       
            retBitData.And(right);
            return retBitData;
        }


        public static BitData operator |(BitData left, BitData right)
        {
            BitData retBitData = new BitData(left);

            retBitData.Or(right);
            return retBitData;
        }

        public static BitData operator +(BitData left, BitData right)
        {
            BitData bitData = new BitData(left);
            // The right operand goes through the implicit UInt64 conversion and is then cast to
            // long, so all 64 bits are added.
            bitData.Add((long)(ulong)right);
            return bitData;
        }

        public static BitData operator -(BitData left, BitData right)
        {
            BitData bitData = new BitData(left);
            bitData.Subtract((long)(ulong)right);
            return bitData;
        }
   
        public static BitData operator *(BitData left, BitData right)
        {
            BitData bitData = new BitData(left);
            bitData.Multiply((long)(ulong)right);
            return bitData;
        }
        public static BitData operator /(BitData left, BitData right)
        {
            BitData bitData = new BitData(left);
            bitData.Divide((long)(ulong)right);
            return bitData;
        }
        public static BitData operator %(BitData left, BitData right)
        {
            BitData bitData = new BitData(left);
            // Here the right operand is converted through UInt64, so all 64 bits are kept.
            bitData.Modulo((ulong)right);
            return bitData;
        }
        public static BitData operator >>(BitData bitData, Int32 numOfBits)
        {
            // The source is copied before shifting, so the operand keeps its value.
            BitData retBitData = new BitData(bitData);
            
            retBitData.ShiftRight(numOfBits);
            
            return retBitData;
        }
 
        public static BitData operator <<(BitData bitData, Int32 numOfBits)
        {
             BitData retBitData = new BitData(bitData);

             retBitData.ShiftLeft(numOfBits);

             return retBitData;
        }
        public static BitData operator ++(BitData bitData)
        {
            // Unlike the binary operators, this changes the operand itself and returns the same
            // object.
            bitData.Add(1);
            return bitData;
        }
        public static BitData operator --(BitData bitData)
        {
            bitData.Subtract(1);
            return bitData;
        }
        public void Dispose()
        {
            // The service reference is cleared after Destroy, so any later call on this instance
            // throws NullReferenceException.
            Destroy();
            _serviceInstance = null;
        }

        
    }
}
