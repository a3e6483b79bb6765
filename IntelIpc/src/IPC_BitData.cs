/*
 * Declares two internal contracts over arbitrary-width bit values of type IPC_BitData. IBitData
 * covers creating, copying, destroying and extracting fields, while IBitDataOperations covers
 * formatting, single-bit edits, bitwise, shift, rotate, compare, search and arithmetic work, both
 * on whole values and on ranges. Most operations take existing values and return an IPC_BitData,
 * and the BitRange variants address a window by a bit offset plus a bit size. Offsets are signed
 * Int32 in IBitData but unsigned UInt32 in IBitDataOperations, so an offset only carries over
 * unchanged when it is non-negative.
 */
using Intel.Ipc.Interop;
using System;

namespace Intel.Ipc
{
    interface IBitData
    {
        IPC_BitData Create(Int32 bitSize, UInt64 value);

        /// <summary>
        /// numBits and numBytes are passed independently rather than derived from each other, so
        /// the caller keeps them consistent; for example 12 bits need at least 2 bytes.
        /// </summary>
        IPC_BitData CreateFromRawBits(byte[] rawData, Int32 numBits, Int32 numBytes);

        IPC_BitData CreateFromString(string str);

        IPC_BitData Copy(IPC_BitData bitData);

        void Destroy(IPC_BitData bitData);

        /// <summary>
        /// numItems travels beside the array instead of being read from it, so the two have to
        /// agree.
        /// </summary>
        void DestroyManyBitData(IPC_BitData[] bitData, UInt32 numItems);

        /// <summary>
        /// The UInt64 return type caps one call at 64 bits; the two siblings below return a bit
        /// value or a byte array instead.
        /// </summary>
        UInt64 Extract(IPC_BitData bitData, Int32 bitOffset, Int32 bitSize);

        IPC_BitData ExtractAsBitData(IPC_BitData bitData, Int32 bitOffset, Int32 bitSize);

        byte[] ExtractAsRawBits(IPC_BitData bitData, Int32 bitOffset, Int32 bitSize);

        /// <summary>
        /// These readers take only an offset, so the width comes from the return type (64, 32, 16
        /// or 8 bits) rather than from an argument.
        /// </summary>
        UInt64 ToUInt64(IPC_BitData bitData, Int32 bitOffset);

        UInt32 ToUInt32(IPC_BitData bitData, Int32 bitOffset);

        UInt16 ToUInt16(IPC_BitData bitData, Int32 bitOffset);

        byte ToUInt8(IPC_BitData bitData, Int32 bitOffset);

        IPC_BitData InitBitData();
    }

    interface IBitDataOperations
    {
        String ToString(IPC_BitData bitData);

        String ToStringDecimal(IPC_BitData bitData);

        String ToStringHexadecimal(IPC_BitData bitData);

        String ToStringBinary(IPC_BitData bitData);

        /// <summary>
        /// Single-bit edits return nothing, unlike the whole-value operations further down, which
        /// hand back an IPC_BitData.
        /// </summary>
        void SetBitOn(IPC_BitData bitData, UInt32 bitOffset);

        void SetBitOff(IPC_BitData bitData, UInt32 bitOffset);

        void InvertBit(IPC_BitData bitData, UInt32 bitOffset);

        Boolean IsBitOn(IPC_BitData bitData, UInt32 bitOffset);

        Boolean IsBitOff(IPC_BitData bitData, UInt32 bitOffset);

        IPC_BitData And(IPC_BitData left, IPC_BitData right);

        IPC_BitData Or(IPC_BitData left, IPC_BitData right);

        IPC_BitData Xor(IPC_BitData left, IPC_BitData right);

        IPC_BitData Invert(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, UInt32 value);

        IPC_BitData Reverse(IPC_BitData bitData);

        IPC_BitData ReverseBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize);

        /// <summary>
        /// Names a destination window and two source windows, each as offset and size, plus the
        /// IPC_BitwiseOperation to apply; AddBitRange, SubtractBitRange, MultiplyBitRange and
        /// DivideBitRange use this same shape.
        /// </summary>
        IPC_BitData BitwiseOp(UInt32 destBitOffset, UInt32 destBitSize,
            IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize,
            IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize,
            IPC_BitwiseOperation operation);

        /// <summary>
        /// Shift and rotate counts are signed Int32, while offsets and sizes in this interface are
        /// UInt32.
        /// </summary>
        IPC_BitData ShiftLeft(IPC_BitData bitData, Int32 numBits);

        IPC_BitData ShiftLeftBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits);

        IPC_BitData ShiftRight(IPC_BitData bitData, Int32 numBits);

        IPC_BitData ShiftRightBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits);

        IPC_BitData RotateLeft(IPC_BitData bitData, Int32 numBits);

        IPC_BitData RotateLeftBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits);

        IPC_BitData RotateRight(IPC_BitData bitData, Int32 numBits);

        IPC_BitData RotateRightBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, Int32 numBits);

        Boolean IsValue(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, UInt32 pattern);

        Int32 Compare(IPC_BitData left, IPC_BitData right);

        Int32 CompareBitRange(IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize,
            IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize);

        UInt32 FindFirst(IPC_BitData bitData);

        UInt32 FindFirstBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize);

        UInt32 FindLast(IPC_BitData bitData);

        UInt32 FindLastBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize);

        /// <summary>
        /// The scalar arithmetic forms take a signed Int64 operand; Modulo exists only in this
        /// scalar form.
        /// </summary>
        IPC_BitData Add(IPC_BitData bitData, Int64 value);

        IPC_BitData AddBitRange(UInt32 destBitOffset, UInt32 destBitSize,
            IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize,
            IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize);

        IPC_BitData Subtract(IPC_BitData bitData, Int64 value);

        IPC_BitData SubtractBitRange(UInt32 destBitOffset, UInt32 destBitSize,
            IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize,
            IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize);

        IPC_BitData Multiply(IPC_BitData bitData, Int64 value);

        IPC_BitData MultiplyBitRange(UInt32 destBitOffset, UInt32 destBitSize,
            IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize,
            IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize);

        IPC_BitData Divide(IPC_BitData bitData, Int64 value);

        IPC_BitData DivideBitRange(UInt32 destBitOffset, UInt32 destBitSize,
            IPC_BitData left, UInt32 leftBitOffset, UInt32 leftBitSize,
            IPC_BitData right, UInt32 rightBitOffset, UInt32 rightBitSize);

        IPC_BitData Modulo(IPC_BitData bitData, Int64 value);

        UInt32 Parity(IPC_BitData bitData);

        UInt32 ParityBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize);

        UInt32 PopCount(IPC_BitData bitData);

        UInt32 PopCountBitRange(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize);

        IPC_BitData Randomize(IPC_BitData bitData);

        IPC_BitData RandomizeBits(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize);

        IPC_BitData SetRandomSeed(IPC_BitData bitData, UInt32 seedValue);

        /// <summary>
        /// Widens by bitsToAdd rather than setting a new absolute width.
        /// </summary>
        IPC_BitData GrowSize(IPC_BitData bitData, UInt32 bitsToAdd);

        IPC_BitData SetBitRangeToPattern(IPC_BitData bitData, UInt32 bitOffset, UInt32 bitSize, UInt32 value);
    }
}
