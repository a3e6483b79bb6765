// Stand-in for the AMT High Level API (HLAPI): the state of the AMT's remote access connection.
namespace Intel.Manageability.RemoteAccess
{
    public class RemoteAccessConnectionSettings
    {
        public RemoteAccessConnectionStatus ConnectionStatus { get; set; }
    }
}
