/*
 * Wraps the native bit-data operations table behind one shared instance, with one managed method
 * per native call. Each method passes its arguments through, sends the returned status to
 * Util.CheckError, and then returns the result. Methods taking a ref IPC_BitData let the native
 * side change the caller's value in place. And, Or, Xor, Reverse, Add, Subtract, Multiply, Divide,
 * Modulo and Randomize instead return a structure from CreateBitData that the native call fills.
 * The string conversions first ask for the text length with a null buffer, then fill a buffer of
 * that length plus one. Dispose clears the shared instance.
 */
using System;
using System.Text;

using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    internal class BitDataOperationsService : IDisposable
    {
        /// <summary>
        /// Table of native entry points; every public method forwards to one of its members.
        /// </summary>
        private Service_BitDataOperations _service;
        /// <summary>
        /// Shared across the process and volatile, so a write on one thread is seen by reads on
        /// another; set by GetInstance and cleared by Dispose.
        /// </summary>
        private static volatile BitDataOperationsService serviceInstance;


        private BitDataOperationsService(Service_BitDataOperations service)
        {
            this._service = service;
        }

        /// <summary>
        /// Creates the wrapper only when none exists; once one does, later calls ignore their
        /// service argument and get the existing wrapper until Dispose resets it to null.
        /// </summary>
        internal static BitDataOperationsService GetInstance(Service_BitDataOperations service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new BitDataOperationsService(service);
            }
            return serviceInstance;
        }

        /// <summary>
        /// Prepares an empty result whose structureSize holds the marshalled size of IPC_BitData;
        /// the methods below that return new bit data start from it before the native call writes
        /// their out parameter.
        /// </summary>
        private IPC_BitData CreateBitData()
        {
            IPC_BitData BLANK = new IPC_BitData();
            BLANK.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            return BLANK;
        }

        /// <summary>
        /// Size query: passing a null buffer of length 0 asks the native ToString only for how many
        /// characters the text needs, which comes back through result.
        /// </summary>
        private uint GetSizeOfNeededBufferForString(IPC_BitData bitData)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.ToString.Invoke(ref bitData, null, 0, out result);
            Util.CheckError(error);
            return result;
        }

        public string ToString(IPC_BitData bitData)
        {
            // The first call learns the length and the second fills a buffer sized from it; for
            // text of 8 characters, size is 8, bufferSize 9, and the StringBuilder gets capacity
            // 9.
            uint size = this.GetSizeOfNeededBufferForString(bitData);

            // One more spot for the null-terminating character of the string.
            uint bufferSize = size + 1;
            var strBuilder = new StringBuilder((int)bufferSize);

            // size is reused as the out argument, so the length reported here replaces the earlier
            // one; the returned text is read from strBuilder, not from size.
            IPC_Error_Codes error = this._service.ToString.Invoke(ref bitData, strBuilder, bufferSize, out size);
            Util.CheckError(error);

            return strBuilder.ToString();
        }

        /// <summary>
        /// Same null-buffer size query as GetSizeOfNeededBufferForString, against the native
        /// ToStringDecimal entry.
        /// </summary>
        private uint GetSizeOfNeededBufferForStringDecimal(IPC_BitData bitData)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.ToStringDecimal(ref bitData, null, 0, out result);
            Util.CheckError(error);
            return result;
        }

        /// <summary>
        /// Decimal text of the value, built with the same size-then-fill sequence as ToString.
        /// </summary>
        public string ToStringDecimal(IPC_BitData bitData)
        {
            uint size = this.GetSizeOfNeededBufferForStringDecimal(bitData);

            // One more spot for the null-terminating character of the string.
            uint bufferSize = size + 1;
            var strBuilder = new StringBuilder((int)bufferSize);

            IPC_Error_Codes error = this._service.ToStringDecimal(ref bitData, strBuilder, bufferSize, out size);
            Util.CheckError(error);

            return strBuilder.ToString();
        }

        /// <summary>
        /// Size query for the hexadecimal form, again with a null buffer and length 0.
        /// </summary>
        private uint GetSizeOfNeededBufferForStringHexadecimal(IPC_BitData bitData)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.ToStringHexadecimal(ref bitData, null, 0, out result);
            Util.CheckError(error);
            return result;
        }

        /// <summary>
        /// Hexadecimal text, using the size-then-fill sequence; the buffer is one character longer
        /// than the reported size.
        /// </summary>
        public string ToStringHexadecimal(IPC_BitData bitData)
        {
            uint size = this.GetSizeOfNeededBufferForStringHexadecimal(bitData);

            // One more spot for the null-terminating character of the string.
            uint bufferSize = size + 1;
            var strBuilder = new StringBuilder((int)bufferSize);

            IPC_Error_Codes error = this._service.ToStringHexadecimal(ref bitData, strBuilder, bufferSize, out size);
            Util.CheckError(error);

            return strBuilder.ToString();
        }

        /// <summary>
        /// Size query for the binary form, matching the other three string size helpers.
        /// </summary>
        private uint GetSizeOfNeededBufferForStringBinary(IPC_BitData bitData)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.ToStringBinary(ref bitData, null, 0, out result);
            Util.CheckError(error);
            return result;
        }

        /// <summary>
        /// Binary text, filled into a buffer sized from the preceding query plus one.
        /// </summary>
        public string ToStringBinary(IPC_BitData bitData)
        {
            uint size = this.GetSizeOfNeededBufferForStringBinary(bitData);

            // One more spot for the null-terminating character of the string.
            uint bufferSize = size + 1;
            var strBuilder = new StringBuilder((int)bufferSize);

            IPC_Error_Codes error = this._service.ToStringBinary(ref bitData, strBuilder, bufferSize, out size);
            Util.CheckError(error);

            return strBuilder.ToString();
        }

        /// <summary>
        /// Turns on the bit at bitOffset through the native SetBitOn; SetBitOff and InvertBit below
        /// follow the same path and return nothing.
        /// </summary>
        public void SetBitOn(IPC_BitData bitData, uint bitOffset)
        {
            IPC_Error_Codes error = this._service.SetBitOn(ref bitData, bitOffset);
            Util.CheckError(error);
        }

        public void SetBitOff(IPC_BitData bitData, uint bitOffset)
        {
            IPC_Error_Codes error = this._service.SetBitOff(ref bitData, bitOffset);
            Util.CheckError(error);
        }

        public void InvertBit(IPC_BitData bitData, uint bitOffset)
        {
            IPC_Error_Codes error = this._service.InvertBit(ref bitData, bitOffset);
            Util.CheckError(error);
        }

        /// <summary>
        /// Maps the native IPC_BOOL to bool: only IPC_TRUE gives true, and any other value, even
        /// one outside the two named constants, gives false.
        /// </summary>
        public bool IsBitOn(IPC_BitData bitData, uint bitOffset)
        {
            IPC_BOOL result = IPC_BOOL.IPC_FALSE;
            IPC_Error_Codes error = this._service.IsBitOn(ref bitData, bitOffset, out result);
            Util.CheckError(error);
            if (result != IPC_BOOL.IPC_TRUE)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The test here is reversed: only IPC_FALSE gives false, so any other answer from the
        /// native IsBitOff reports the bit as off.
        /// </summary>
        public bool IsBitOff(IPC_BitData bitData, uint bitOffset)
        {
            IPC_BOOL result = IPC_BOOL.IPC_FALSE;
            IPC_Error_Codes error = this._service.IsBitOff(ref bitData, bitOffset, out result);
            Util.CheckError(error);
            if (result != IPC_BOOL.IPC_FALSE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Combines two whole values into a new one: left and right go by ref to the native And,
        /// and the result arrives through the out parameter; Or and Xor below take the same path.
        /// </summary>
        public IPC_BitData And(IPC_BitData left, IPC_BitData right)
        {
            var bitDataInstance = this.CreateBitData();
            IPC_Error_Codes error = this._service.And(ref left, ref right, out bitDataInstance);
            Util.CheckError(error);
            return bitDataInstance;
        }

        public IPC_BitData Or(IPC_BitData left, IPC_BitData right)
        {
            var bitDataInstance = this.CreateBitData();
            IPC_Error_Codes error = this._service.Or(ref left, ref right, out bitDataInstance);
            Util.CheckError(error);
            return bitDataInstance;
        }

        public IPC_BitData Xor(IPC_BitData left, IPC_BitData right)
        {
            var bitDataInstance = this.CreateBitData();
            IPC_Error_Codes error = this._service.Xor(ref left, ref right, out bitDataInstance);
            Util.CheckError(error);
            return bitDataInstance;
        }

        /// <summary>
        /// Works in place on bitSize bits of bitData starting at bitOffset; value is forwarded
        /// unchanged to the native Invert.
        /// </summary>
        public void Invert(ref IPC_BitData bitData, uint bitOffset, uint bitSize, uint value)
        {
            IPC_Error_Codes error = this._service.Invert(ref bitData, bitOffset, bitSize, value);
            Util.CheckError(error);
        }

        /// <summary>
        /// Returns a new structure from the native Reverse, while ReverseBitRange below changes a
        /// slice of the caller's bitData in place.
        /// </summary>
        public IPC_BitData Reverse(IPC_BitData bitData)
        {
            var bitDataInstance = this.CreateBitData();
            IPC_Error_Codes error = this._service.Reverse(ref bitData, out bitDataInstance);
            Util.CheckError(error);
            return bitDataInstance;
        }

        public void ReverseBitRange(ref IPC_BitData bitData, uint bitOffset, uint bitSize)
        {
            IPC_Error_Codes error = this._service.ReverseBitRange(ref bitData, bitOffset, bitSize);
            Util.CheckError(error);
        }

        /// <summary>
        /// Each operand is a value plus an offset and size, so slices of three structures can take
        /// part; the native call applies operation and writes into dest, which is passed by ref so
        /// the caller's dest receives the change.
        /// </summary>
        public void BitwiseOp(ref IPC_BitData dest, uint destBitOffset, uint destBitSize, IPC_BitData left, uint leftBitOffset, uint leftBitSize, IPC_BitData right, uint rightBitOffset, uint rightBitSize, IPC_BitwiseOperation operation)
        {
            IPC_Error_Codes error = this._service.BitwiseOp(ref dest, destBitOffset, destBitSize, ref left, leftBitOffset, leftBitSize, ref right, rightBitOffset, rightBitSize, operation);
            Util.CheckError(error);
        }

        /// <summary>
        /// numBits is a signed int passed as is; the shift and rotate methods below share this
        /// form, and their BitRange variants confine the move to bitSize bits from bitOffset.
        /// </summary>
        public void ShiftLeft(ref IPC_BitData bitData, int numBits)
        {
            IPC_Error_Codes error = this._service.ShiftLeft(ref bitData, numBits);
            Util.CheckError(error);
        }

        public void ShiftLeftBitRange(ref IPC_BitData bitData, uint bitOffset, uint bitSize, int numBits)
        {
            IPC_Error_Codes error = this._service.ShiftLeftBitRange(ref bitData, bitOffset, bitSize, numBits);
            Util.CheckError(error);
        }

        public void ShiftRight(ref IPC_BitData bitData, int numBits)
        {
            IPC_Error_Codes error = this._service.ShiftRight(ref bitData, numBits);
            Util.CheckError(error);
        }

        public void ShiftRightBitRange(ref IPC_BitData bitData, uint bitOffset, uint bitSize, int numBits)
        {
            IPC_Error_Codes error = this._service.ShiftRightBitRange(ref bitData, bitOffset, bitSize, numBits);
            Util.CheckError(error);
        }

        public void RotateLeft(ref IPC_BitData bitData, int numBits)
        {
            IPC_Error_Codes error = this._service.RotateLeft(ref bitData, numBits);
            Util.CheckError(error);
        }

        public void RotateLeftBitRange(ref IPC_BitData bitData, uint bitOffset, uint bitSize, int numBits)
        {
            IPC_Error_Codes error = this._service.RotateLeftBitRange(ref bitData, bitOffset, bitSize, numBits);
            Util.CheckError(error);
        }

        public void RotateRight(ref IPC_BitData bitData, int numBits)
        {
            IPC_Error_Codes error = this._service.RotateRight(ref bitData, numBits);
            Util.CheckError(error);
        }

        public void RotateRightBitRange(ref IPC_BitData bitData, uint bitOffset, uint bitSize, int numBits)
        {
            IPC_Error_Codes error = this._service.RotateRightBitRange(ref bitData, bitOffset, bitSize, numBits);
            Util.CheckError(error);
        }

        /// <summary>
        /// Tests whether bitSize bits from bitOffset hold pattern; as in IsBitOn, only IPC_TRUE
        /// yields true.
        /// </summary>
        public bool IsValue(IPC_BitData bitData, uint bitOffset, uint bitSize, uint pattern)
        {
            IPC_BOOL result = IPC_BOOL.IPC_FALSE;
            IPC_Error_Codes error = this._service.IsValue(ref bitData, bitOffset, bitSize, pattern, out result);
            Util.CheckError(error);
            if (result != IPC_BOOL.IPC_TRUE)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the native comparison result unchanged; CompareBitRange does the same over a
        /// slice of each operand.
        /// </summary>
        public int Compare(IPC_BitData left, IPC_BitData right)
        {
            int result = 0;
            IPC_Error_Codes error = this._service.Compare(ref left, ref right, out result);
            Util.CheckError(error);
            return result;
        }

        public int CompareBitRange(IPC_BitData left, uint leftBitOffset, uint leftBitSize, IPC_BitData right, uint rightBitOffset, uint rightBitSize)
        {
            int result = 0;
            IPC_Error_Codes error = this._service.CompareBitRange(ref left, leftBitOffset, leftBitSize, ref right, rightBitOffset, rightBitSize, out result);
            Util.CheckError(error);
            return result;
        }

        /// <summary>
        /// FindFirst, FindLast and their BitRange forms start the local at uint.MaxValue before the
        /// native call writes the found offset through the out parameter.
        /// </summary>
        public uint FindFirst(IPC_BitData bitData)
        {
            uint bitOffset = uint.MaxValue;
            IPC_Error_Codes error = this._service.FindFirst(ref bitData, out bitOffset);
            Util.CheckError(error);
            return bitOffset;
        }

        public uint FindFirstBitRange(IPC_BitData bitData, uint bitOffset, uint bitSize)
        {
            uint result = uint.MaxValue;
            IPC_Error_Codes error = this._service.FindFirstBitRange(ref bitData, bitOffset, bitSize, out result);
            Util.CheckError(error);
            return result;
        }

        public uint FindLast(IPC_BitData bitData)
        {
            uint result = uint.MaxValue;
            IPC_Error_Codes error = this._service.FindLast(ref bitData, out result);
            Util.CheckError(error);
            return result;
        }

        public uint FindLastBitRange(IPC_BitData bitData, uint bitOffset, uint bitSize)
        {
            uint result = uint.MaxValue;
            IPC_Error_Codes error = this._service.FindLastBitRange(ref bitData, bitOffset, bitSize, out result);
            Util.CheckError(error);
            return result;
        }

        /// <summary>
        /// Arithmetic with a long operand returns a new structure from CreateBitData filled by the
        /// native call; the BitRange forms instead write dest in place from slices of left and
        /// right.
        /// </summary>
        public IPC_BitData Add(IPC_BitData bitData, long value)
        {
            var result = this.CreateBitData();
            IPC_Error_Codes error = this._service.Add(ref bitData, value, out result);
            Util.CheckError(error);
            return result;
        }

        public void AddBitRange(ref IPC_BitData dest, uint destBitOffset, uint destBitSize, IPC_BitData left, uint leftBitOffset, uint leftBitSize, IPC_BitData right, uint rightBitOffset, uint rightBitSize)
        {
            IPC_Error_Codes error = this._service.AddBitRange(ref dest, destBitOffset, destBitSize, ref left, leftBitOffset, leftBitSize, ref right, rightBitOffset, rightBitSize);
            Util.CheckError(error);
        }

        public IPC_BitData Subtract(IPC_BitData bitData, long value)
        {
            var result = this.CreateBitData();
            IPC_Error_Codes error = this._service.Subtract(ref bitData, value, out result);
            Util.CheckError(error);
            return result;
        }

        public void SubtractBitRange(ref IPC_BitData dest, uint destBitOffset, uint destBitSize, IPC_BitData left, uint leftBitOffset, uint leftBitSize, IPC_BitData right, uint rightBitOffset, uint rightBitSize)
        {
            IPC_Error_Codes error = this._service.SubtractBitRange(ref dest, destBitOffset, destBitSize, ref left, leftBitOffset, leftBitSize, ref right, rightBitOffset, rightBitSize);
            Util.CheckError(error);
        }

        public IPC_BitData Multiply(IPC_BitData bitData, long value)
        {
            var result = this.CreateBitData();
            IPC_Error_Codes error = this._service.Multiply(ref bitData, value, out result);
            Util.CheckError(error);
            return result;
        }

        public void MultiplyBitRange(ref IPC_BitData dest, uint destBitOffset, uint destBitSize, IPC_BitData left, uint leftBitOffset, uint leftBitSize, IPC_BitData right, uint rightBitOffset, uint rightBitSize)
        {
            IPC_Error_Codes error = this._service.MultiplyBitRange(ref dest, destBitOffset, destBitSize, ref left, leftBitOffset, leftBitSize, ref right, rightBitOffset, rightBitSize);
            Util.CheckError(error);
        }

        public IPC_BitData Divide(IPC_BitData bitData, long value)
        {
            var result = this.CreateBitData();
            IPC_Error_Codes error = this._service.Divide(ref bitData, value, out result);
            Util.CheckError(error);
            return result;
        }

        public void DivideBitRange(ref IPC_BitData dest, uint destBitOffset, uint destBitSize, IPC_BitData left, uint leftBitOffset, uint leftBitSize, IPC_BitData right, uint rightBitOffset, uint rightBitSize)
        {
            IPC_Error_Codes error = this._service.DivideBitRange(ref dest, destBitOffset, destBitSize, ref left, leftBitOffset, leftBitSize, ref right, rightBitOffset, rightBitSize);
            Util.CheckError(error);
        }
        /// <summary>
        /// Same shape as Divide: bitData and value go to the native Modulo and a new structure
        /// comes back.
        /// </summary>
        public IPC_BitData Modulo(IPC_BitData bitData, long value)
        {
            var result = this.CreateBitData();
            IPC_Error_Codes error = this._service.Modulo(ref bitData, value, out result);
            Util.CheckError(error);
            return result;
        }

        /// <summary>
        /// Parity and PopCount return the native count unchanged; their BitRange forms limit it to
        /// bitSize bits from bitOffset.
        /// </summary>
        public uint Parity(IPC_BitData bitData)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.Parity(ref bitData, out result);
            Util.CheckError(error);
            return result;
        }

        public uint ParityBitRange(IPC_BitData bitData, uint bitOffset, uint bitSize)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.ParityBitRange(ref bitData, bitOffset, bitSize, out result);
            Util.CheckError(error);
            return result;
        }

        public uint PopCount(IPC_BitData bitData)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.PopCount(ref bitData, out result);
            Util.CheckError(error);
            return result;
        }

        public uint PopCountBitRange(IPC_BitData bitData, uint bitOffset, uint bitSize)
        {
            uint result = 0;
            IPC_Error_Codes error = this._service.PopCountBitRange(ref bitData, bitOffset, bitSize, out result);
            Util.CheckError(error);
            return result;
        }

        /// <summary>
        /// Randomize returns a new structure, while RandomizeBits fills a slice in place and
        /// SetRandomSeed passes seedValue with bitData by ref.
        /// </summary>
        public IPC_BitData Randomize(IPC_BitData bitData)
        {
            var result = this.CreateBitData();
            IPC_Error_Codes error = this._service.Randomize(ref bitData, out result);
            Util.CheckError(error);
            return result;
        }

        public void RandomizeBits(ref IPC_BitData bitData, uint bitOffset, uint bitSize)
        {
            IPC_Error_Codes error = this._service.RandomizeBits(ref bitData, bitOffset, bitSize);
            Util.CheckError(error);
        }

        public void SetRandomSeed(ref IPC_BitData bitData, uint seedValue)
        {
            IPC_Error_Codes error = this._service.SetRandomSeed(ref bitData, seedValue);
            Util.CheckError(error);
        }

        /// <summary>
        /// Enlarges bitData in place by bitsToAdd bits through the native GrowSize.
        /// </summary>
        public void GrowSize(ref IPC_BitData bitData, uint bitsToAdd)
        {
            IPC_Error_Codes error = this._service.GrowSize(ref bitData, bitsToAdd);
            Util.CheckError(error);
        }

        /// <summary>
        /// Writes value into bitSize bits of bitData starting at bitOffset, in place.
        /// </summary>
        public void SetBitRangeToPattern(ref IPC_BitData bitData, uint bitOffset, uint bitSize, uint value)
        {
            IPC_Error_Codes error = this._service.SetBitRangeToPattern(ref bitData, bitOffset, bitSize, value);
            Util.CheckError(error);
        }

        /// <summary>
        /// Only clears the shared instance so a later GetInstance makes a new wrapper; _service and
        /// any bit data already handed out are left as they are.
        /// </summary>
        public void Dispose()
        {
            serviceInstance = null;
        }
    }
}
