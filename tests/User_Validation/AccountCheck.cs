using System;
using System.Diagnostics;
using System.IO;

namespace Tests.Accounts
{
    // Runs a credential-checking program of bin/ as its own process (it reads its own command line),
    // against an account store of one account, pat / s3cret.
    public sealed class AccountCheck : IDisposable
    {
        private readonly string _store = Path.Combine(Path.GetTempPath(), "accounts-" + Guid.NewGuid().ToString("N"));

        public AccountCheck()
        {
            File.WriteAllText(_store, "pat s3cret\n");
        }

        public string Output { get; private set; }

        public int Run(string program, params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" \"" + string.Join("\" \"", args) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["ACCOUNT_STORE"] = _store;
            using (var process = Process.Start(start))
            {
                Output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public void Dispose()
        {
            File.Delete(_store);
        }
    }
}
