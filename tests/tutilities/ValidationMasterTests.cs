using System.Collections.Generic;
using tutilities;
using Xunit;

namespace Tests.Tutilities
{
    public class ValidationMasterTests
    {
        [Fact]
        public void NegativeReadingWithinTheBandPasses()
        {
            var m = new ixvotec.ixvotec();
            var errors = new List<string>();
            m.Wterror += errors.Add;

            bool failed = ValidationMaster.ValidateRegistersDeviation(m, -12.0, -12.3, 5.0, "-12V rail", false);

            Assert.False(failed);
            Assert.Empty(errors);
        }
    }
}
