/*
 * Reads one registry value through the remote registry service and then, depending on three flags,
 * stops, compares it with an expected string, or writes the expected value. Exec first reads the
 * value through a PETSServicesClient proxy built from ConfigMeEntity and stores the outcome in
 * RegistryValue. A non-empty error message from the read counts as a missing key. When
 * CompareExpectedValue is true the comparison decides the result and the write step is skipped.
 * Otherwise, when SetExpectedValue is true, the value is written with the kind given in ValueKind.
 */
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils.RegistryHandler;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    [TestBlock(Name = "EnsureRegistryKeyExistWithValue", Description = "Check for a registry key, check it's value and set if needed")]
    class EnsureRegistryKeyExistwithValue : ITestBlock
    {
        /// <summary>
        /// Defaults are compare off, set on and stop off, so a block with no flags configured
        /// writes ExpectedValue without comparing it first.
        /// </summary>
        private bool _compareExpectedValue = false;
        private bool _setExpectedValue = true;
        private bool _stopIfNotExist = false;
        private string _registryValueKind = string.Empty;

        [ConfigMember]
        public SystemEntity ConfigMeEntity { set; get; }

        public string RegistryEntryPath { get; set; }
        public string KeyNameUnderEntry { get; set; }
        public string ExpectedValue { get; set; }
        /// <summary>
        /// Set by Exec to the value that was read, or to "NotExist" when the read reported an
        /// error.
        /// </summary>
        public string RegistryValue { get; set; }

        public bool SetExpectedValue
        {
            get
            {
                return this._setExpectedValue;
            }
            set
            {
                this._setExpectedValue = value;
            }
        }
        public bool CompareExpectedValue
        {
            get
            {
                return this._compareExpectedValue;
            }
            set
            {
                this._compareExpectedValue = value;
            }
        }
        public bool StopIfNotExist
        {
            get
            {
                return this._stopIfNotExist;
            }
            set
            {
                this._stopIfNotExist = value;
            }
        }
        public string ValueKind
        {
            get
            {
                return _registryValueKind;
            }
            set
            {
                this._registryValueKind = value;
            }
        }

        /// <summary>
        /// Returns false when the key is missing and StopIfNotExist is set, when a comparison does
        /// not match, when the write fails, or on any exception. It returns true otherwise,
        /// including when both CompareExpectedValue and SetExpectedValue are false.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            string res;
            string errorMessage;
            PETSServicesClient client = new PETSServicesClient(ConfigMeEntity);
            try
            {
                // check that the registry key exists
                errorMessage = string.Empty;
                res = string.Empty;
                client.Using<IRegistry>((proxy) => 
                {
                    res = proxy.GetValueFromRegistry(RegistryEntryPath, KeyNameUnderEntry, out errorMessage);
                });

                // Missing-key detection depends only on errorMessage, not on res. With
                // StopIfNotExist false, execution carries on to the compare or set step.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    logger.LogActionAndResult("Check if registry key exists", "key is not existed");
                    RegistryValue = "NotExist";
                    if (this._stopIfNotExist)
                    {
                        return false;
                    }
                }
                else
                {
                    logger.LogActionAndResult("Check if registry key exists", "key is existed");
                    RegistryValue = res.ToString();
                }

                // The comparison takes precedence. This branch always returns, so SetExpectedValue
                // has no effect whenever CompareExpectedValue is true.
                if (this.CompareExpectedValue)
                {
                    if (res == ExpectedValue.ToString())
                    {
                        logger.LogActionAndResult("Check if registry key value equals expected value", string.Format("registry key value equals the expected value"));
                        return true;
                    }

                    logger.LogActionAndResult("Check if registry key value equals expected value", string.Format("registry key value does not equals the expected value"));
                    return false;
                }

                // SET the expected value
                if (this.SetExpectedValue)
                {
                    bool setRes = true;
                    // The write reuses errorMessage, so on failure the logged text comes from this
                    // call and not from the earlier read.
                    client.Using<IRegistry>((proxy) => 
                    {
                        setRes = proxy.SetValueAtRegistryWithValueKind(RegistryEntryPath, KeyNameUnderEntry, ExpectedValue, ValueKind, out errorMessage);
                    });
                    
                    if (setRes)
                    {
                        logger.LogActionAndResult("Set Registry value to the Expected Value", string.Format(
                            "The key {0} was created successfully under the path {1}and it's value was set to: {2}", KeyNameUnderEntry, RegistryEntryPath, ExpectedValue));
                        return true;
                    }

                    logger.LogActionAndResult("Set Registry value to the Expected Value",errorMessage);
                    return false;
                }
            }
            catch
            {
                // Any exception, including one from either remote call, yields false without being
                // logged.
                return false;
            }

            return true;
        }
    }
}
