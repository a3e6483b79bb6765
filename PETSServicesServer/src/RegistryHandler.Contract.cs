using System;
using PETSServicesCommon;
using Utils.RegistryHandler;

namespace PETSServicesServer
{
    /// <summary>
    /// The registry service as the console's WCF contract (IRegistry) asks it.
    /// </summary>
    public partial class RegistryHandler : IRegistry
    {
        string IRegistry.GetValueFromRegistry(string entryPath, string key, out string errorMessage)
        {
            var response = GetValueFromRegistry(new GetValueFromRegistryRequest { EntryPath = entryPath, StringKey = key }, null).Result;
            // gRPC strings are never null; the contract's callers tell a found value by a null message.
            errorMessage = string.IsNullOrEmpty(response.ErrorMessage) ? null : response.ErrorMessage;
            return response.RegistryValue;
        }

        bool IRegistry.SetValueAtRegistry(string entryPath, string keyNameUnderEntry, object expectedValue, out string errorMessage)
        {
            return ((IRegistry)this).SetValueAtRegistryWithValueKind(entryPath, keyNameUnderEntry, expectedValue, string.Empty, out errorMessage);
        }

        bool IRegistry.SetValueAtRegistryWithValueKind(string entryPath, string keyNameUnderEntry, object expectedValue, string valueKind, out string errorMessage)
        {
            var response = SetValueAtRegistryWithValueKind(new SetValueAtRegistryRequest
            {
                RegistryEntryPath = entryPath,
                KeyNameUnderEntry = keyNameUnderEntry,
                ExpectedValue = Convert.ToString(expectedValue),
                RegistryValueKind = valueKind ?? string.Empty
            }, null).Result;
            errorMessage = response.ErrorMessage;
            return response.AsExpected;
        }

        bool IRegistry.CheckIfEntryExistAtRegistry(string entryPath)
        {
            return CheckIfEntryExistAtRegistry(new CheckIfEntryExistAtRegistryRequest { EntryPath = entryPath }, null).Result.IsExist;
        }
    }
}
