// Stand-in for the AMT High Level API (HLAPI): a user consent request the AMT refused, with why.
using Intel.Manageability.UserConsent;

namespace Intel.Manageability.Exceptions
{
    public class UserConsentManageabilityException : ManageabilityException
    {
        public UserConsentManageabilityException(UserConsentFailure failure, string message) : base(message)
        {
            Failure = failure;
        }

        public UserConsentFailure Failure { get; }
    }
}
