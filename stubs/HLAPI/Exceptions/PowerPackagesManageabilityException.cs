// Stand-in for the AMT High Level API (HLAPI): a power-package request the AMT refused.
namespace Intel.Manageability.Exceptions
{
    public class PowerPackagesManageabilityException : ManageabilityException
    {
        public PowerPackagesManageabilityException(string message) : base(message) { }
    }
}
