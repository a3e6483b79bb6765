/*
 * Wraps a native USB-to-I2C adapter library through P/Invoke so callers can read and write byte
 * arrays at a device address. The constructor opens one device instance, and every transfer and
 * error lookup reuses that handle. The TransType and SubAddress values are copied into each packed
 * transaction struct, so set them before a transfer. When a transfer returns a byte count other
 * than the requested length, CheckError raises an exception. Dispose or the finalizer closes the
 * handle and zeroes it.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace IsoThermLibrary
{
    public class DevasysI2cProvider : II2cConnector, IDisposable
    {
        private I2C_TRANS_TYPE mTransType;
        private UInt16 mSubAddr;

        private IntPtr inst=new IntPtr(0);

        const int MAX_I2C_DATA_SIZE = 256;

        /// <summary>
        /// Pack = 1 lays out the fields with no padding, and Data is marshaled inline as a fixed
        /// 256-byte block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct I2C_TRANS
        {
            public byte TransType;
            public byte SecondLevelDevAddr;
            public UInt16 MemoryAddr;
            public UInt16 Count;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_I2C_DATA_SIZE)]
            public byte[] Data;
        };

        [DllImport("usbi2cio.dll", CharSet = CharSet.Auto)]
        extern static IntPtr DAPI_OpenDeviceInstance(string device, int i);

        [DllImport("usbi2cio.dll")]
        extern static void DAPI_CloseDeviceInstance(IntPtr device);

        [DllImport("usbi2cio.dll")]
        extern static int DAPI_ReadI2c(IntPtr hDevInstance, ref I2C_TRANS TransI2C);

        [DllImport("usbi2cio.dll")]
        extern static int DAPI_WriteI2c(IntPtr hDevInstance, ref I2C_TRANS TransI2C);

        [DllImport("usbi2cio.dll", CharSet = CharSet.Ansi)]
        extern static int DAPI_ReadDebugBuffer([Out] char[] debugString,IntPtr hDevInstance,int maxBytes);

        [DllImport("usbi2cio.dll", CharSet = CharSet.Auto)]
        extern static bool DAPI_WriteIoPorts(IntPtr hDevInstance, UInt32 ulIoPortData, UInt32 ulIoPortMask);
        
        public DevasysI2cProvider()
        {
            inst = DAPI_OpenDeviceInstance("UsbI2cIo",0);
        }

        /// <summary>
        /// Always throws. It uses the adapter's debug text when reading the buffer returns a
        /// non-negative value, and a generic message otherwise.
        /// </summary>
        private void CheckError()
        {
            char []debugstring = new char [MAX_I2C_DATA_SIZE];
            if (DAPI_ReadDebugBuffer(debugstring, inst, MAX_I2C_DATA_SIZE) >= 0)
            {
                throw new System.OperationCanceledException("Devasys I2C Error, debug message:"+new string(debugstring));
            }
            throw new System.OperationCanceledException("Devasys I2C Error, debug message unavaible");
        }

        public void WriteI2C(byte address, byte [] buffer)
        {
            I2C_TRANS trans = new I2C_TRANS();
            trans.TransType = (byte)mTransType;
            trans.SecondLevelDevAddr = address;
            trans.MemoryAddr = mSubAddr;
            // A buffer longer than 256 bytes makes CopyTo throw before any transfer starts.
            trans.Count = (UInt16)buffer.Length;
            trans.Data = new byte[MAX_I2C_DATA_SIZE];
            buffer.CopyTo(trans.Data, 0);
            int bytecount = DAPI_WriteI2c(inst, ref trans);
            if (bytecount != buffer.Length)
            {
                CheckError();
            }
        }

        public void ReadI2C(byte address, ref byte[]buffer)
        {
            I2C_TRANS trans = new I2C_TRANS();
            trans.TransType = (byte)mTransType;
            trans.SecondLevelDevAddr = address;
            trans.Count = (UInt16)buffer.Length;
            trans.MemoryAddr = mSubAddr;
            // Data is filled by the native call through ref marshaling. Because a count mismatch
            // throws, bytecount equals the requested length once execution reaches the trim below.
            int bytecount = DAPI_ReadI2c(inst, ref trans);
            if (bytecount != buffer.Length)
            {
                CheckError();
            }
            buffer = trans.Data;
            // The 256-byte Data array is trimmed to the bytes read; a 4-byte request returns a
            // 4-byte array. The caller's array is replaced, which is why buffer is passed by ref.
            Array.Resize(ref buffer, bytecount);
        }

        public I2C_TRANS_TYPE TransType
        {
            get { return mTransType;}
            set { mTransType=value;}
        }

        public UInt16 SubAddress
        {
            get { return mSubAddr; }
            set { mSubAddr = value; }
        }
        /// <summary>
        /// Zeroing the handle turns a repeated call into a no-op. Finalization is suppressed only
        /// on an explicit Dispose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (inst != IntPtr.Zero)
            {
                DAPI_CloseDeviceInstance(inst);
                inst = IntPtr.Zero;
            }
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Closes the handle if Dispose was never called.
        /// </summary>
        ~DevasysI2cProvider()
        {
            Dispose(false);
        }

    }
}
