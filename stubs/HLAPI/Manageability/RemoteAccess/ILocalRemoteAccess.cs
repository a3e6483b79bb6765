// Stand-in for the AMT High Level API (HLAPI): what the host itself asks of remote access: a
// user-initiated connection to the MPS, and the state of the connection.
namespace Intel.Manageability.RemoteAccess
{
    public interface ILocalRemoteAccess
    {
        void OpenUserInitiatedConnection();
        void CloseUserInitiatedConnection();
        RemoteAccessConnectionSettings GetRemoteAccessConnectionSettings();
    }
}
