// Stand-in for the AMT High Level API (HLAPI): one management presence server: its address
// (name or IP), port, the credentials the AMT gives it and the name its certificate carries.
namespace Intel.Manageability.RemoteAccess
{
    public class MPS
    {
        public MPS(string accessInfo, ushort port, string userName, string password, string commonName)
        {
            AccessInfo = accessInfo;
            Port = port;
            UserName = userName;
            Password = password;
            CommonName = commonName;
        }

        public string AccessInfo { get; }
        public ushort Port { get; }
        public string UserName { get; }
        public string Password { get; }
        public string CommonName { get; }
    }
}
