// Stand-in for the AMT High Level API (HLAPI): the error its remote access raises.
namespace Intel.Manageability.Exceptions
{
    public class RemoteAccessManageabiltyException : ManageabilityException
    {
        public RemoteAccessManageabiltyException(string message) : base(message) { }
    }
}
