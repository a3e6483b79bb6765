using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Utils.Configuration;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// The SUT file jobs: load, change, save and read back; import; and the rules behind them.
    /// Each test works on its own copy of the SUT file in a temporary folder, on a repository that starts
    /// empty: the program's own SUTs file, which other areas' tests write, is removed first.
    /// </summary>
    public class ConfigRepositoryTests : IDisposable
    {
        private const string SUT = "ConfigTestSut";
        private const string CONSOLE = "ConfigTestConsole";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid());

        public ConfigRepositoryTests()
        {
            Directory.CreateDirectory(_dir);
            File.Delete(AppConfig.SutsFile);
            ConfigRepository.Instance.UpdateSingleton();
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string CopyOfSutFile()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "ConfigCoreDataStructure", "Suts.xml");
            string copy = Path.Combine(_dir, "Suts.xml");
            File.Copy(source, copy);
            return copy;
        }

        private static ConfigRepository Load(string file)
        {
            ConfigRepository rep = ConfigRepository.Instance;
            rep.LoadConfiguration(file);
            return rep;
        }

        [Fact]
        public void ChangedMeUsersAndNetworksAreSavedAndReadBack()
        {
            ConfigRepository rep = Load(CopyOfSutFile());
            var me = (MeEntity)rep.GetEntityByName(SUT);
            Assert.Equal("P@ssw0rd", me.MeBlock.MeUsers.DefaultUser.Password);
            Assert.Equal(NetworkInterface.LAN, me.SystemBlock.NetworkSkuData.DefaultNetworkInterface);

            me.MeBlock.MeUsers.Add(new UserInfo { UserName = "operator", Password = "Secret12", Authentication = UserInfo.AuthenticationType.KERBEROS });
            me.MeBlock.MeUsers.SetDefaultUser(1);
            var wireless = new NetworkDetails(NetworkInterface.WLAN, "localhost", null, null);
            me.MeBlock.Networks.List.Add(wireless);
            me.MeBlock.Networks.SetDefault(wireless);
            string saved = Path.Combine(_dir, "Saved.xml");
            rep.SaveConfiguration(saved);

            // Passwords are encrypted in the file only; the repository keeps them in clear.
            string text = File.ReadAllText(saved);
            Assert.DoesNotContain("Secret12", text);
            Assert.DoesNotContain("P@ssw0rd", text);
            Assert.Equal("Secret12", me.MeBlock.MeUsers[1].Password);

            var back = (MeEntity)Load(saved).GetEntityByName(SUT);
            Assert.True(back.Encrypted);
            Assert.Equal(new[] { "admin", "operator" }, back.MeBlock.MeUsers.Select(u => u.UserName));
            Assert.Equal(new[] { "P@ssw0rd", "Secret12" }, back.MeBlock.MeUsers.Select(u => u.Password));
            Assert.Equal("operator", back.MeBlock.MeUsers.DefaultUser.UserName);
            Assert.Equal(UserInfo.AuthenticationType.KERBEROS, back.MeBlock.MeUsers[1].Authentication);
            Assert.Equal("OsPass01", back.SystemBlock.OsData.Users.DefaultUser.Password);
            Assert.Equal("localhost", back.MeBlock.Networks.Wireless.Address);
            Assert.Equal(NetworkInterface.WLAN, back.MeBlock.Networks.Default.NetworkInterface);
        }

        [Fact]
        public void ASaveThatFailsLeavesThePasswordsInClear()
        {
            ConfigRepository rep = Load(CopyOfSutFile());
            var me = (MeEntity)rep.GetEntityByName(SUT);

            Assert.ThrowsAny<IOException>(() => rep.SaveConfiguration(Path.Combine(_dir, "NoSuchFolder", "Saved.xml")));
            Assert.Equal("P@ssw0rd", me.MeBlock.MeUsers.DefaultUser.Password);

            string saved = Path.Combine(_dir, "Saved.xml");
            rep.SaveConfiguration(saved);
            Assert.Equal("P@ssw0rd", ((MeEntity)Load(saved).GetEntityByName(SUT)).MeBlock.MeUsers.DefaultUser.Password);
        }

        [Fact]
        public void TheOsBitnessIsSavedAndReadBack()
        {
            ConfigRepository rep = Load(CopyOfSutFile());
            rep.GetEntityByName(SUT).SystemBlock.OsData.OsBits = "64";
            string saved = Path.Combine(_dir, "Saved.xml");
            rep.SaveConfiguration(saved);

            Assert.Equal("x64", Load(saved).GetEntityByName(SUT).SystemBlock.OsData.OsBits);
        }

        [Fact]
        public void ReselectingByRoleLeavesEntitiesOfOtherRoles()
        {
            ConfigRepository rep = Load(CopyOfSutFile());
            GenericEntity sut = rep.GetSelectedOrFirstEntity();
            GenericEntity console = rep.GetEntityByName(CONSOLE);
            Assert.Equal(SUT, sut.UniqueName);

            rep.ChangeSelectedEntity(EntityRole.SUT, sut);
            Assert.True(sut.Selected);
            Assert.True(console.Selected);
            Assert.True(rep.SetActiveSut(SUT));
            Assert.False(rep.SetActiveSut(CONSOLE));
        }

        [Fact]
        public void AConsoleThatIsAlsoTheSutIsRejected()
        {
            ConfigRepository rep = Load(CopyOfSutFile());
            rep.GetEntityByName(SUT).Role |= EntityRole.CONSOLE;

            var error = Assert.Throws<ConfigException>(() => rep.SetProperties());
            Assert.Equal("Entity Cannot have Role type CONSOLE and SUT at the same time", error.Message);
        }

        [Fact]
        public void ImportAddsTheSutsOnceAndReportsAMissingFile()
        {
            string file = CopyOfSutFile();
            ConfigRepository.Instance.UpdateSingleton();
            ConfigRepository rep = ConfigRepository.Instance;
            rep.Import(file);
            Assert.NotNull(rep.GetEntityByName(SUT) as MeEntity);
            Assert.NotNull(rep.GetEntityByName(CONSOLE));

            Exception again = Assert.Throws<Exception>(() => rep.Import(file));
            Assert.StartsWith("You already have defined SUT(s) with name(s) ‘ConfigTestSut, ConfigTestConsole’", again.Message);

            var missing = Assert.Throws<FileNotFoundException>(() => rep.Import(Path.Combine(_dir, "Missing.xml")));
            Assert.StartsWith("Could not find SUTs file", missing.Message);
        }
    }
}
