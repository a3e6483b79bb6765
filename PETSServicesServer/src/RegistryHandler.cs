/*
 * Reads, writes and checks Windows registry entries for gRPC clients, using full paths that begin
 * with a hive name. Paths containing HKEY_USERS are first rewritten by updateRegistryEntryPath to
 * insert a user SID chosen by getHKEY_USER. SetValueAtRegistryWithValueKind writes a value, then
 * calls GetValueFromRegistry with the unrewritten path to read it back. It reports whether the
 * stored text equals the expected text.
 */
using System;
using log4net;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using Grpc.Core;
using PETSServicesCommon;

namespace PETSServicesServer
{
    public partial class RegistryHandler : RegistryService.RegistryServiceBase
    {

        static ILog _logger = LogManager.GetLogger(typeof(RegistryHandler));
        /// <summary>
        /// Registry.GetValue yields the supplied default, null, when the value name is missing.
        /// Because request.EntryPath is overwritten with the rewritten path, the error message
        /// shows the SID-qualified form.
        /// </summary>
        public override Task<GetValueFromRegistryResponse> GetValueFromRegistry(GetValueFromRegistryRequest request, ServerCallContext context)
        {
            GetValueFromRegistryResponse result = new GetValueFromRegistryResponse();

            if (request.EntryPath.Contains("HKEY_USERS"))
            {
                request.EntryPath = updateRegistryEntryPath(request.EntryPath);
            }

            object value = Registry.GetValue(request.EntryPath, request.StringKey, null);

            if (value != null)
            {
                result.ErrorMessage = string.Empty;
                // The value is reported through ToString, so a multi-string or binary value comes
                // back as its .NET type name rather than its contents.
                result.RegistryValue = value.ToString();
                return Task.FromResult(result);
            }

            result.ErrorMessage = "A key with the name: " + request.StringKey + " does not exist under the path " + request.EntryPath + " at registry.";
            return Task.FromResult(result);
        }

        /// <summary>
        /// Splits at the first backslash into hive and subkey: HKEY_LOCAL_MACHINE\SOFTWARE\X gives
        /// hive HKEY_LOCAL_MACHINE and subkey SOFTWARE\X. The hive match ignores case, and an
        /// unrecognised first segment opens the whole path under HKEY_LOCAL_MACHINE. OpenSubKey
        /// returns null for a missing key.
        /// </summary>
        private static RegistryKey openRegistryKey(string entryPath)
        {
            int separator = entryPath.IndexOf('\\');
            string hive = separator < 0 ? entryPath : entryPath.Substring(0, separator);
            string subKey = separator < 0 ? string.Empty : entryPath.Substring(separator + 1);
            switch (hive.ToUpperInvariant())
            {
                case "HKEY_USERS": return Registry.Users.OpenSubKey(subKey);
                case "HKEY_LOCAL_MACHINE": return Registry.LocalMachine.OpenSubKey(subKey);
                case "HKEY_CURRENT_USER": return Registry.CurrentUser.OpenSubKey(subKey);
                case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot.OpenSubKey(subKey);
                case "HKEY_CURRENT_CONFIG": return Registry.CurrentConfig.OpenSubKey(subKey);
                default: return Registry.LocalMachine.OpenSubKey(entryPath);
            }
        }

        /// <summary>
        /// Inserts the SID right after the hive name, so HKEY_USERS\Software\X becomes
        /// HKEY_USERS\&lt;sid&gt;\Software\X. A path that already holds that SID segment is
        /// returned as is, so a second rewrite changes nothing.
        /// </summary>
        private string updateRegistryEntryPath(string RegistryEntryPath)
        {
            string HKEY_USER = getHKEY_USER();
            if (RegistryEntryPath.Contains("HKEY_USERS\\" + HKEY_USER + "\\"))
            {
                return RegistryEntryPath;
            }
            return RegistryEntryPath.Replace("HKEY_USERS", "HKEY_USERS\\" + HKEY_USER);
        }

        /// <summary>
        /// Returns the first HKEY_USERS subkey, in GetSubKeyNames order, whose name contains
        /// S-1-5-21- but neither S-1-5-21-12 nor S-1-5-21-13. Returns an empty string if none
        /// matches.
        /// </summary>
        private string getHKEY_USER()
        {
            string[] userSids = Microsoft.Win32.Registry.Users.GetSubKeyNames();
            for (int i = 0; i < userSids.Length; i++)
            {
                if (userSids[i].Contains("S-1-5-21-") && !userSids[i].Contains("S-1-5-21-12") && !userSids[i].Contains("S-1-5-21-13"))
                {

                    return userSids[i];
                }
            }
            return "";
        }

        public override Task<SetValueAtRegistryResponse> SetValueAtRegistry(SetValueAtRegistryRequest request, ServerCallContext context)
        {
            SetValueAtRegistryResponse response = new SetValueAtRegistryResponse();
            // Delegates entirely to the value-kind variant, where an empty RegistryValueKind means
            // a plain SetValue.
            return SetValueAtRegistryWithValueKind(request, context);
        }

        public override Task<SetValueAtRegistryResponse> SetValueAtRegistryWithValueKind(SetValueAtRegistryRequest request, ServerCallContext context)
        {
            SetValueAtRegistryResponse response = new SetValueAtRegistryResponse();
            // The path is saved before rewriting because the read-back below passes through
            // GetValueFromRegistry, which applies the rewrite itself.
            string originalEntryPath = request.RegistryEntryPath;

            if (request.RegistryEntryPath.Contains("HKEY_USERS"))
            {
                request.RegistryEntryPath = updateRegistryEntryPath(request.RegistryEntryPath);
            }

            if (string.IsNullOrEmpty(request.RegistryValueKind))
            {
                // Without a kind, SetValue picks the registry type from the .NET type, so the
                // string is stored as REG_SZ; the key is created if it does not exist.
                Registry.SetValue(request.RegistryEntryPath, request.KeyNameUnderEntry,
                    request.ExpectedValue);
            }
            else
            {
                RegistryValueKind kind;
                // TryParse matches RegistryValueKind names case-sensitively and also accepts
                // numeric strings. An unknown name returns an error before anything is written.
                if (!Enum.TryParse(request.RegistryValueKind, out kind))
                {
                    response.ErrorMessage = string.Format("Invalid registry Value Kind {0}", request.RegistryValueKind);
                    return Task.FromResult(response);
                }
                Registry.SetValue(request.RegistryEntryPath, request.KeyNameUnderEntry,
                    request.ExpectedValue, kind);
            }

            if (request.RegistryEntryPath.Contains("Current_User"))
            {
                Registry.CurrentUser.Flush();
            }
            if (request.RegistryEntryPath.Contains("Local_Machine"))
            {
                Registry.LocalMachine.Flush();
            }
            if (request.RegistryEntryPath.Contains("Users"))
            {
                Registry.Users.Flush();
            }
            if (request.RegistryEntryPath.Contains("Current_Config"))
            {
                Registry.CurrentConfig.Flush();
            }
            if (request.RegistryEntryPath.Contains("Classes_Root"))
            {
                Registry.ClassesRoot.Flush();
            }

            // The stored text is compared with ExpectedValue: writing 1 as DWord reads back "1"
            // and sets AsExpected. ErrorMessage comes from the read, so it is empty when the value
            // exists.
            GetValueFromRegistryRequest entry = new GetValueFromRegistryRequest { EntryPath = originalEntryPath, StringKey = request.KeyNameUnderEntry };
            Task<GetValueFromRegistryResponse> textReceived = GetValueFromRegistry(entry, context);
            response.AsExpected = textReceived.Result.RegistryValue == request.ExpectedValue;
            response.ErrorMessage = textReceived.Result.ErrorMessage;

            return Task.FromResult(response);

        }

        public override Task<CheckIfEntryExistAtRegistryResponse> CheckIfEntryExistAtRegistry(CheckIfEntryExistAtRegistryRequest request, ServerCallContext context)
        {
            CheckIfEntryExistAtRegistryResponse response = new CheckIfEntryExistAtRegistryResponse();



            if (request.EntryPath.Contains("HKEY_USERS"))
            {
                request.EntryPath = updateRegistryEntryPath(request.EntryPath);
            }

            // Existence depends only on whether the key opens; value names are not checked.
            var key = openRegistryKey(request.EntryPath);
            if (key == null)
            {
                response.IsExist = false;
            }
            else
            {
                response.IsExist = true;
            }
            return Task.FromResult(response);
        }
    }
}
