/*
 * Checks whether the firmware version mapped to the configured SUT platform is equal to, above or
 * below a configured version, and logs the outcome. Exec looks up the version from
 * ConfigSystemBlock, trims CompareVersion, then calls ComparePlatforms once. Both Over and Below
 * use that single greater-than answer, while Equal ignores it and compares strings. CompareVersion
 * is shared state: Exec rewrites it before ComparePlatforms reads it, so a direct call to
 * ComparePlatforms sees the untrimmed value.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Xml.Serialization;
using ConfigCore.DataStructure.Blocks;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "CheckSUTPlatform", Description = "Check the platform of the selected SUT")]
    class CheckSUTPlatform : ITestBlock
    {

        #region Properties
        /// <summary>
        /// Its PlatformData.Platform is the key for the firmware version lookup; Exec dereferences
        /// both without a null check.
        /// </summary>
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// Over and Below are decided by ComparePlatforms, so an equal version counts as Below.
        /// </summary>
        public enum Compare { Equal, Over, Below}
        public Compare CompareType { get; set; }
        public string CompareVersion { get; set; }
        #endregion

        public bool Exec(ref IResultLogger logger)
        {
            // CompareType picks the switch branch. A value outside the three names matches no
            // case, so Exec returns this initial true.
            bool result = true;
            logger.LogActionAndResult("Checking the current SUT platform", "Compare operation is: " + CompareType.ToString());

            // A null version means no mapping for this platform, so the step fails before any
            // compare.
            Version fwVersion = RemoteSutInformation.GetFwVersionByPlatformVersion(ConfigSystemBlock.PlatformData.Platform);
            if (fwVersion == null)
            {
                logger.LogActionAndResult("Unable to retrieve FW version for platform {0}", "Failed", ConfigSystemBlock.PlatformData.Platform);
                return false;
            }


            // Version.ToString writes only the components the Version holds, so a two-part version
            // gives "1.2", and Equal against "1.2.0" fails.
            string sutPlatformVersion = fwVersion.ToString();
            // Drops the first two characters of CompareVersion, so the setting must carry a
            // two-character prefix. The property itself is changed, so running the step again
            // strips two more characters.
            CompareVersion = CompareVersion.Substring(2);
            // Runs before the switch, so even an Equal compare throws if either version string
            // does not parse as a double.
            bool validatePlatform = ComparePlatforms(sutPlatformVersion);

            switch (CompareType)
            {
                case Compare.Equal:

                    // Equal is an exact string match on Version.ToString(), not a numeric compare.
                    if (sutPlatformVersion == CompareVersion)
                    {
                        logger.LogActionAndResult("Check if the current SUT platform is " + CompareVersion
                                                  ,"The current SUT is " + CompareVersion);
                        result = true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Check if the current SUT platform is " + CompareVersion
                                                  , "The current SUT is not " + CompareVersion);
                        result = false;
                    }
                                  
                    break;
                case Compare.Over:

                    if (validatePlatform)
                    {
                        logger.LogActionAndResult("Check if the current SUT platform is higher than " + CompareVersion
                                              , "The current SUT is higher than " + CompareVersion);
                        result = true;
                    }
                        
                    else
                    {
                        logger.LogActionAndResult("Check if the current SUT platform is higher than " + CompareVersion
                                                  , "The current SUT is not higher than " + CompareVersion);
                        result = false;
                    }
                       
                    break;
                case Compare.Below:

                    if(!validatePlatform)
                    {
                        logger.LogActionAndResult("Check if the current SUT platform is less than " + CompareVersion
                                                  , "The current SUT is less than " + CompareVersion);
                        result = true;
                    }
                       
                    else
                    {
                        logger.LogActionAndResult("Check if the current SUT platform is less than " + CompareVersion
                                                  , "The current SUT is not less than " + CompareVersion);
                        result = false;
                    }
                        
                    break;
            }

            return result;
                
        }


        public bool ComparePlatforms(string PlatformName)
        {
            bool validatePlatform = true;
            Version currentVer, compareVer;
            if (Version.TryParse(PlatformName, out currentVer) && Version.TryParse(CompareVersion, out compareVer))
            {
                return currentVer > compareVer;
            }
            double currentVersion = Convert.ToDouble(PlatformName);
            double compareVersion = Convert.ToDouble(CompareVersion);
            // Equal values give false here, the same as the Version path, where > is false for
            // equal versions.
            if (currentVersion <= compareVersion)
            {
                validatePlatform = false;
            }
            return validatePlatform;
        }
    }
}
