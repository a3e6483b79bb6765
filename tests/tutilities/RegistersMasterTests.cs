using System.Collections.Generic;
using tutilities;
using Xunit;

namespace Tests.Tutilities
{
    public class RegistersMasterTests
    {
        [Fact]
        public void AllOnesSignedRegisterIsFlagged()
        {
            var m = new ixvotec.ixvotec();
            var errors = new List<string>();
            m.Wterror += errors.Add;

            bool isError = RegistersMaster.ValidateRegistersZeroF(m, unchecked((int)0xFFFFFFFF), "PCICMD");

            Assert.True(isError);
            Assert.Single(errors);
        }
    }
}
