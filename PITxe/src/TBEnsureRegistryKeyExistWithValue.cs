using System.Linq;
using ConfigCore.DataStructure;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using PowerDataStructure;
using Utils.RegistryHandler;
using RemoteUtils;
using Utils.ResultsLog;

namespace PITxe
{
    [TestBlock(Name = "EnsureRegistryKeyExistWithValue", Description = @"Check for a registry key, check it's value and set if needed" , Manual = false)]
    class TBEnsureRegistryKeyExistWithValue : ITestBlock
    {

        #region Public Properties

        /// <summary>
        /// Configuration
        /// </summary>
        [ConfigMember]
        public SystemEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// Full Path to the Registry Entry
        /// </summary>
        public string RegistryEntryPath { get; set; }

        /// <summary>
        /// The name of the key under the entry to check
        /// </summary>
        public string KeyNameUnderEntry { get; set; }

        /// <summary>
        /// The expected value of the key
        /// </summary>
        public int ExpectedValue { get; set; }

        /// <summary>
        /// Indicate rather test step should compare to expected value or not
        /// </summary>

        private bool _compareExpectedValue;

        public bool CompareExpectedValue
        {
            get { return _compareExpectedValue; }
            set { _compareExpectedValue = value; }
        }

        /// <summary>
        /// The value of the registry after the test step
        /// </summary>
        public string RegistryValue { get; set; }

        #endregion

        #region ITestBlock

        /// <summary>
        /// The execution method
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Reads the value first. If it differs and comparison is on, the value is written. A
            // write failure is the only way this step fails.
            logger.LogAction("Creating remote service in order to read from registry");
            var remoteProxy = new PETSServicesClient(ConfigMeEntity);
            string res = string.Empty, errorMessage = string.Empty;

            remoteProxy.Using((IRegistry proxy) =>
            {
                res = proxy.GetValueFromRegistry(RegistryEntryPath, KeyNameUnderEntry, out errorMessage);
            });

            // In the case we couldn't find the path\value in the registry we consider it as valid for next validations
            if (errorMessage != null)
            {
                logger.LogActionAndResult("Check if registry key exists", @"key does not exist");
                RegistryValue = "NotExist";

            }
            else
            {
                logger.LogActionAndResult("Check if registry key exists", @"key is existed");
                RegistryValue = res.ToString();
            }

            if (CompareExpectedValue)
            {
                // The comparison is an ordinal string match against the integer's text, so "010"
                // does not equal 10.
                if (res == ExpectedValue.ToString())
                {
                    logger.LogActionAndResult("Registry test passed successfuly",
                    @"The key " + KeyNameUnderEntry + @" found under the path " + RegistryEntryPath +
                    @"and it's value is as expected: " + ExpectedValue);
                }
                else
                {
                    bool setRes = false;

                    remoteProxy.Using((IRegistry proxy) =>
                    {
                        // Only this write's error message is logged on failure, and it replaces
                        // the message from the read.
                        setRes = proxy.SetValueAtRegistry(RegistryEntryPath, KeyNameUnderEntry, ExpectedValue, out errorMessage);
                    });

                    if (setRes)
                    {
                        logger.LogActionAndResult("Registry test passed successfully",
                        @"The key " + KeyNameUnderEntry + @" was created successfully under the path " + RegistryEntryPath +
                        @"and it's value was set to: " + ExpectedValue);
                    }
                    else
                    {
                        logger.LogActionAndResult("Registry test failed",
                        errorMessage);
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion
    }
}
