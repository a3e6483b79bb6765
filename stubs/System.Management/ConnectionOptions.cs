// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    /// <summary>Credentials for a remote machine; the stand-in has only this machine's repository.</summary>
    public class ConnectionOptions
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
