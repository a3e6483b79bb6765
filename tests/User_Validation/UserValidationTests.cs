using Xunit;

namespace Tests.Accounts
{
    // User_Validation <user> <password>: 0 for valid credentials, 1 for invalid ones or a wrong argument count.
    public class UserValidationTests
    {
        [Theory]
        [InlineData(0, "pat", "s3cret")]
        [InlineData(1, "pat", "wrong")]
        [InlineData(1, "pat")]
        public void ExitCodeTellsWhetherCredentialsAreValid(int exitCode, params string[] args)
        {
            using (var check = new AccountCheck())
                Assert.Equal(exitCode, check.Run("User_Validation.exe", args));
        }
    }
}
