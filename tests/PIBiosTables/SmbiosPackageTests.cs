using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Intel.PeTS.TDK;
using TestCasesLib;
using Tests.PIMeBios;
using Xunit;

namespace Tests.PIBiosTables
{
    /// <summary>
    /// The SMBIOS and ASF table steps (051) as a package run through TestCaseManager, the plug-in found in the
    /// plug-ins folder: SMBIOSGeneration writes the bin file from the table bytes the NAL stand-in's platform.img
    /// holds, the checks read it, GetHWAssetData reads the hardware assets from the AMT stand-in (stubs/HLAPI/amt.ini)
    /// and ValidateHwAssetInfo compares them field by field with the tables.
    /// </summary>
    [Collection("Platform")]
    public class SmbiosPackageTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SmbiosPackage-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        /// <summary>The package with the bin file in the test's folder and WMIOutput the table bytes, changed first by change.</summary>
        private string Package(Action<byte[]> change = null)
        {
            XDocument package = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PIBiosTables", "SmbiosAndAsf.pkg"));
            foreach (XElement parameter in package.Descendants("Parameter"))
            {
                string name = (string)parameter.Attribute("name");
                if (name == "FilePath" || name == "SutTestCaseShareName") parameter.SetAttributeValue("value", _dir);
                else if (name == "WMIOutput") parameter.SetAttributeValue("value", PIBiosTablesTests.WmiOutput(change));
                else if (name.StartsWith("Smbios")) parameter.SetAttributeValue("value", Path.Combine(_dir, "smbios.bin"));
            }
            Directory.CreateDirectory(_dir);
            string pkg = Path.Combine(_dir, "SmbiosAndAsf.pkg");
            package.Save(pkg);
            return pkg;
        }

        [Fact]
        public void SmbiosAndAsfChecksAndHardwareAssetReadPassOnTheSeededPlatform()
        {
            MeBiosPackageTests.RunAndPass(Package(), "PIBiosTables");
        }

        [Fact]
        public void HardwareAssetCheckFailsWhenTheSystemManufacturerDiffers()
        {
            // The first string of the type 1 table, its manufacturer: one letter changed.
            string pkg = Package(t => { int at = PIBiosTablesTests.Find(t, 1); t[at + t[at + 1]]++; });
            Assert.ThrowsAny<Exception>(() => MeBiosPackageTests.RunAndPass(pkg, "PIBiosTables"));
            foreach (ILogicTestBlock step in TestCaseManager.Instance.TestCases.Single().TestBlocks)
                Assert.Equal(step.Fullname.Contains("ValidateHwAssetInfo"), !step.IsPass);
        }
    }
}
