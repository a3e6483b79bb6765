using System;

namespace Utils
{
    /// <summary>
    /// The name under which the agent serves a service contract.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class ContractServiceNameAttribute : Attribute
    {
        public string ServiceName { get; set; }
    }
}
