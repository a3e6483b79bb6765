// Stand-in for the AMT High Level API (HLAPI): the error its network administration raises.
namespace Intel.Manageability.Exceptions
{
    public class NetworkAdminManageabilityException : ManageabilityException
    {
        public NetworkAdminManageabilityException(string message) : base(message) { }
    }
}
