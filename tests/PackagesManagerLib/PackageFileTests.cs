using System.IO;
using System.Linq;
using PackagesManagerLib;
using Xunit;

namespace Tests.PackagesManager
{
    public class PackageFileTests
    {
        private static readonly string Sample = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "TestData", "PackagesManagerLib", "UfsLuns.pkg");

        [Fact]
        public void PackageLoadsValidatesSavesAndReadsBack()
        {
            var pm = PackagesManagerLib.PackagesManager.Instance;
            pm.Load(Sample);
            Package pkg = pm.Package;

            Assert.Equal(TestItemFailureBehavior.Stop, pkg.FailureBehavior);
            Assert.True(pm.CheckPackageParameters(Sample));
            Assert.Equal(string.Empty, pm.CheckIfTestBlockPackageParametersIsValid(pkg));
            TestCase tc = pkg.TestCases.Single();
            Assert.Equal(string.Empty, pm.CheckIfTestBlockStepCommunicationIsValid(tc.TestBlocks, tc.Name));

            string copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pkg");
            try
            {
                pm.Save(copy, true);
                pm.Load(copy);
                TestBlock step = pm.Package.TestCases.Single().TestBlocks[1];
                Assert.Equal("GetLunParamValue", step.Name);
                Assert.Equal("!GetValue(ReadCardInfo,LunsInfo)!", step.Parameters[0].Value);
                Assert.Equal("LunId", pm.Package.Macros.Single().Name);
            }
            finally
            {
                File.Delete(copy);
            }
        }

        [Fact]
        public void ReferencesToMissingMacrosOrLaterStepsAreRejected()
        {
            var pm = PackagesManagerLib.PackagesManager.Instance;
            pm.Load(Sample);
            Package pkg = pm.Package;
            TestCase tc = pkg.TestCases.Single();

            tc.TestBlocks.Reverse();
            Assert.Contains("No Test Step with name ReadCardInfo", pm.CheckIfTestBlockStepCommunicationIsValid(tc.TestBlocks, tc.Name));

            pkg.Macros.Clear();
            Assert.Contains("LunId doesn't exist", pm.CheckIfTestBlockPackageParametersIsValid(pkg));
        }
    }
}
