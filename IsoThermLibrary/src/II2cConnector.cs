/*
 * Abstracts a disposable I2C link that reads and writes byte buffers.
 */
using System;

namespace IsoThermLibrary
{
    public interface II2cConnector : IDisposable
    {
        void WriteI2C(byte address, byte[] buffer);

        /// <summary>
        /// The buffer is passed by ref, so the array may be replaced.
        /// </summary>
        void ReadI2C(byte address, ref byte[] buffer);

        I2C_TRANS_TYPE TransType { get; set; }

        UInt16 SubAddress { get; set; }
    }
}
