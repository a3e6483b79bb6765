/*
 * Manages the life of IPC_BitData values through a shared wrapper around the native bit-data
 * table: creating them from a number, raw bytes or text, copying, extracting slices and integers,
 * and destroying them. Before each native call, structureSize is set to the marshalled size of
 * IPC_BitData, either on a new structure or on an argument that still holds 0 there. Raw-byte
 * transfers stage data in unmanaged memory from AllocHGlobal, and a finally block releases it once
 * the call returns. GetInstance creates the shared instance once and Dispose clears it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    internal class BitDataService : IDisposable
    {
        private Service_BitData _service;
        private static volatile BitDataService serviceInstance;


        private BitDataService(Service_BitData service)
        {
            _service = service;
        }

        /// <summary>
        /// Later calls return the existing instance and ignore their argument until Dispose resets
        /// it.
        /// </summary>
        internal static BitDataService GetInstance(Service_BitData service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new BitDataService(service);
            }
            return serviceInstance;
        }

        /// <summary>
        /// bitSize is cast to uint, so -1 reaches the native side as 4294967295; the structure from
        /// InitBitData is handed over as the out parameter the native Create fills.
        /// </summary>
        public IPC_BitData Create(int bitSize, ulong value)
        {
            IPC_BitData bitData = InitBitData();
            IPC_Error_Codes error = this._service.Create(out bitData, (uint)bitSize, value);
            Util.CheckError(error);
            return bitData;
        }

        /// <summary>
        /// Copies rawData into unmanaged memory of rawData.Length bytes and passes that pointer
        /// with numBits and numBytes; numBytes is forwarded as given, so callers keep it within
        /// rawData.Length. A null rawData fails at rawData.Length before memory is taken, leaving
        /// nothing to free.
        /// </summary>
        public IPC_BitData CreateFromRawBits(byte[] rawData, int numBits, int numBytes)
        {
            IntPtr ptrBuf = IntPtr.Zero;
            IPC_BitData bitData = new IPC_BitData();
            bitData.bitSize = (uint)numBits;
            bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            try
            {
                ptrBuf = Marshal.AllocHGlobal(rawData.Length);
                Marshal.Copy(rawData, 0, ptrBuf, rawData.Length);

                IPC_Error_Codes error = this._service.CreateFromRawBits(ref bitData, (uint)numBits, ptrBuf, (uint)numBytes);
                Util.CheckError(error);
            }
            finally
            {
                // Runs even when the native call or CheckError fails, so the staging buffer lives
                // only for this one call.
                if (ptrBuf != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrBuf);
                }
            }

            return bitData;
        }

        public IPC_BitData CreateFromString(string str)
        {
            IPC_BitData bitData = new IPC_BitData();
            bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            // The text is wrapped in a StringBuilder, which marshals to the native side as a
            // character buffer.
            IPC_Error_Codes error = this._service.CreateFromString(ref bitData, new StringBuilder(str));
            Util.CheckError(error);
            return bitData;
        }

        public IPC_BitData Copy(IPC_BitData bitData)
        {
            IPC_BitData bitDataCopy = new IPC_BitData();
            bitDataCopy.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            // A structure built with new has structureSize 0, so it gets the marshalled size
            // before the native call; every method below that hands an existing IPC_BitData to the
            // native side repeats this guard.
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.Copy(ref bitData, ref bitDataCopy);
            Util.CheckError(error);
            return bitDataCopy;
        }

        public void Destroy(IPC_BitData bitData)
        {
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.Destroy(ref bitData);
            Util.CheckError(error);
        }

        /// <summary>
        /// Patches every element of the array, but numItems, not bitData.Length, is what tells the
        /// native side how many to destroy.
        /// </summary>
        public void DestroyManyBitData(IPC_BitData[] bitData, uint numItems)
        {
            for (var i = 0; i < bitData.Length; i++)
            {
                if (bitData[i].structureSize == 0)
                {
                    bitData[i].structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
                }
            }
            IPC_Error_Codes error = this._service.DestroyManyBitData(bitData, numItems);
            Util.CheckError(error);
        }

        public ulong Extract(IPC_BitData bitData, int bitOffset, int bitSize)
        {
            ulong value = 0;
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.Extract(ref bitData, (uint)bitOffset, (uint)bitSize, ref value);
            Util.CheckError(error);
            return value;
        }

        public IPC_BitData ExtractAsBitData(IPC_BitData bitData, int bitOffset, int bitSize)
        {
            IPC_BitData resultBitData = new IPC_BitData();
            resultBitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.ExtractAsBitData(ref bitData, (uint)bitOffset, (uint)bitSize, out resultBitData);
            Util.CheckError(error);
            return resultBitData;
        }

        public byte[] ExtractAsRawBits(IPC_BitData bitData, int bitOffset, int bitSize)
        {
            // Rounds bits up to whole bytes: 12 bits give 12 / 8 = 1 plus 1 for the remainder, so
            // 2 bytes, while 16 bits give exactly 2.
            int numBytesNeeded = bitSize % 8 == 0 ? bitSize / 8 : bitSize / 8 + 1;
            IntPtr ptrResult = IntPtr.Zero;
            byte[] rawData = null;
            try
            {
                ptrResult = System.Runtime.InteropServices.Marshal.AllocHGlobal(numBytesNeeded);
                if (bitData.structureSize == 0)
                {
                    bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
                }
                IPC_Error_Codes error = this._service.ExtractAsRawBits(ref bitData, (uint)bitOffset, (uint)bitSize, ptrResult, numBytesNeeded);
                Util.CheckError(error);

                // The bytes are copied into a managed array before returning; the finally block
                // frees the unmanaged buffer afterwards.
                rawData = new byte[numBytesNeeded];
                Marshal.Copy(ptrResult, rawData, 0, rawData.Length);
                return rawData;
            }
            finally
            {
                if (ptrResult != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrResult);
                }
            }
        }

        /// <summary>
        /// Reads the value starting at bitOffset; ToUInt32, ToUInt16 and ToUInt8 take the same path
        /// with narrower out types.
        /// </summary>
        public ulong ToUInt64(IPC_BitData bitData, int bitOffset)
        {
            ulong value = 0;
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.ToUInt64(ref bitData, (uint)bitOffset, out value);
            Util.CheckError(error);
            return value;
        }

        public uint ToUInt32(IPC_BitData bitData, int bitOffset)
        {
            uint value = 0;
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.ToUInt32(ref bitData, (uint)bitOffset, out value);
            Util.CheckError(error);
            return value;
        }

        public ushort ToUInt16(IPC_BitData bitData, int bitOffset)
        {
            UInt16 value = 0;
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.ToUInt16(ref bitData, (uint)bitOffset, out value);
            Util.CheckError(error);
            return value;
        }

        public byte ToUInt8(IPC_BitData bitData, int bitOffset)
        {
            byte value = 0;
            if (bitData.structureSize == 0)
            {
                bitData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            }
            IPC_Error_Codes error = this._service.ToUInt8(ref bitData, (uint)bitOffset, out value);
            Util.CheckError(error);
            return value;
        }

        /// <summary>
        /// The marshalled size is both stored in the structure and passed as a separate argument to
        /// the native InitBitData; Create starts from the result.
        /// </summary>
        public IPC_BitData InitBitData()
        {
            var tmpData = new IPC_BitData();
            tmpData.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData));
            IPC_Error_Codes error = this._service.InitBitData(ref tmpData, (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(IPC_BitData)));
            Util.CheckError(error);
            return tmpData;
        }

        /// <summary>
        /// Clears the shared instance only; no bit data or native table is released.
        /// </summary>
        public void Dispose()
        {
            serviceInstance = null;
        }
    }
}
