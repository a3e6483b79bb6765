/*
 * Reads one registry value named Key from a key path chosen by operating system bitness: Path64OS
 * on a 64-bit OS, Path otherwise. The value's string form is stored in Value. An empty Key or an
 * empty chosen path fails before the registry is touched. A missing value or any exception is
 * logged and returns false.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Xml.Serialization;
using Intel.PeTS.TDK;
using Microsoft.Win32;
using Utils;
using Utils.ResultsLog;


namespace PIGeneral
{
    [TestBlock(Name = "CheckRegistry", Description = "Check if Registry key exists in path and return it is value")]
    public class TBCheckRegistry : ITestBlock
    {
        /// <summary>
        /// Registry.GetValue expects a full key name that begins with a root such as
        /// "HKEY_LOCAL_MACHINE"; any other start throws and is caught below.
        /// </summary>
        [Important]  public string Path { get; set; }
        [Important]  public string Path64OS { get; set; }
        [Important]  public string Key { get; set; }
        [PrepareDataAtRuntimeAttribute, Important]
        public string Value { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            string realPath = string.Empty; 

            if (string.IsNullOrEmpty(Key))
            {
                logger.LogActionAndResult("Check Registry key fail", "Key value is empty");
                return false;
            }

            // The choice follows the operating system, not the bitness of the running process.
            if (Environment.Is64BitOperatingSystem)
            {
                if (string.IsNullOrEmpty(Path64OS))
                {
                    logger.LogActionAndResult("Check Registry path fail", "Path64OS value is empty");
                    return false;
                }

                realPath = Path64OS;

            }
            else
            {
                if (string.IsNullOrEmpty(Path))
                {
                    logger.LogActionAndResult("Check Registry path fail", "Path value is empty");
                    return false;
                }

                realPath = Path;
            }


            try
            {
                // GetValue returns null both when the key is missing and, because of the null
                // default passed here, when the value name is missing.
                object val = Registry.GetValue(realPath, Key, null);

                if (val == null)
                {
                    logger.LogActionAndResult("Get Registry key Fail", "Key:{0} under path {1} not exists", Key, realPath);
                    return false;
                }

                // Strings and numbers come through as text, while array-typed values such as
                // multi-string or binary give their .NET type name.
                Value = val.ToString();
                logger.LogActionAndResult("Get Registry key success", "Value of {0}: {1}", Key, Value);

            }
            catch(Exception e)
            {
                logger.LogActionAndResult("Get Registry key Fail", "Error: {0}", e.Message);
                return false;
            }

            return true;
        }
    }

      
}
