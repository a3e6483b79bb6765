using IsoThermLibrary;
using Xunit;

namespace Tests.IsoTherm
{
    /// <summary>
    /// The IsoTherm board's I2C link (DevasysI2cProvider) over the adapter: what is written at a
    /// sub-address reads back, and a transfer the adapter refuses ends in the provider's error.
    /// </summary>
    public class I2cProviderTests
    {
        [Fact]
        public void WrittenBytesReadBackAndARefusedTransferThrows()
        {
            using (var i2c = new DevasysI2cProvider { TransType = I2C_TRANS_TYPE.I2C_TRANS_16ADR, SubAddress = 0x0120 })
            {
                i2c.WriteI2C(0x48, new byte[] { 0x5A, 0x3C, 0x01 });
                var read = new byte[3];
                i2c.ReadI2C(0x48, ref read);
                Assert.Equal(new byte[] { 0x5A, 0x3C, 0x01 }, read);

                var tooLong = new byte[300];
                Assert.ThrowsAny<System.Exception>(() => i2c.ReadI2C(0x48, ref tooLong));
            }
        }
    }
}
