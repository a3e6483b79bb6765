using System;
using Xunit;

namespace Tests.Accounts
{
    // ValidateUser [/V] [/U user] [/P password] [/NoLogo] against the account store.
    public class ValidateUserTests
    {
        [Fact]
        public void ValidCredentialsOfThisMachine()
        {
            using (var check = new AccountCheck())
            {
                Assert.Equal(0, check.Run("ValidateUser.exe", "/U", "pat", "/P", "s3cret"));
                Assert.Contains("User is valid.", check.Output);
                Assert.Equal(0, check.Run("ValidateUser.exe", "/NoLogo", "-user", Environment.MachineName + "\\pat", "-p", "s3cret"));
            }
        }

        [Fact]
        public void BadPasswordFailsAndVerboseTellsWhy()
        {
            using (var check = new AccountCheck())
            {
                Assert.Equal(1, check.Run("ValidateUser.exe", "/V", "/NoLogo", "/U", "pat", "/P", "wrong"));
                Assert.StartsWith("Unable to validate user.", check.Output);
                Assert.Contains("bad password", check.Output);
            }
        }

        [Fact]
        public void MissingUserIsAnArgumentError()
        {
            using (var check = new AccountCheck())
            {
                Assert.Equal(1, check.Run("ValidateUser.exe", "/NoLogo", "/U", "/P", "s3cret"));
                Assert.Equal("Argument Error: '-user parameter entered with no user specified.'", check.Output.Trim());
            }
        }
    }
}
