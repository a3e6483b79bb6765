using Intel.PeTS.TDK;
using Microsoft.Win32;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// Writes the value only when it differs, so repeated runs leave the registry unchanged.
    /// </summary>
    [TestBlock(Name = "SetRegistryKey")]
    public class TBSetRegistryKey : ITestBlock
    {
        public string RegistryEntryPath { get; set; }
        public string KeyNameUnderEntry { get; set; }
        public string RegistryValue { get; set; }

        /// <summary>
        /// This method is used to execute the Test Block.
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Setting registry value");
                // Null covers both a missing key and a missing value; GetValue returns null for
                // those cases.
                object registryValue = Registry.GetValue(RegistryEntryPath, KeyNameUnderEntry, null);
                // if registry is null, or is not equal to what expected, then set the registry key
                if (registryValue == null || !registryValue.ToString().Equals(RegistryValue))
                {
                    // Always stored as a string value, whatever type the existing value has.
                    Registry.SetValue(RegistryEntryPath, KeyNameUnderEntry, RegistryValue);
                    logger.LogResult("Success. Registry key value has been set.");
                }
                else
                {
                    logger.LogResult("Success. Registry value matches the given one. No need to update the registry.");
                }
            }
            catch (System.Exception ex)
            {
                logger.LogResult("Error {0}", ex.Message);
                return false;
            }
            return true;
        }
    }
}
