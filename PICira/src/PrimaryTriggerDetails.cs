/*
 * Holds a remote access policy rule instance and its MPS addresses.
 */
using System.Collections.Generic;
using Intel.Management.Wsman;

namespace PICira
{
    public struct PrimaryTriggerDetails
    {
        internal IManagedInstance remoteAccessPolicyRuleInstance;
        internal List<string> MPSsAddress;
    }
}
