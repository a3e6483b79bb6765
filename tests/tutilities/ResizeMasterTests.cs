using tutilities;
using Xunit;

namespace Tests.Tutilities
{
    public class ResizeMasterTests
    {
        [Fact]
        public void EightBytesJoinIntoTwoLittleEndianWords()
        {
            int[] words = ResizeMaster.Resize(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 });

            Assert.Equal(new[] { 0x04030201, 0x08070605 }, words);
        }
    }
}
