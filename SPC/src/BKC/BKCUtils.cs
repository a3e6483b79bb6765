/*
 * Checks one installed driver or software version on a remote system under test against an
 * expected version read from an XML list. GetBKCDriverValue picks a source for each driver kind:
 * remote WMI, the remote registry, refreshed platform data or refreshed ME data. Every helper
 * reports failure by returning the string "Not found" and leaves a reason in the static
 * logMessage. A found version goes to CompareVersion, which loads the XML into the static
 * _bkcDrivers before GetExpectedVersion reads it, then logs and returns the outcome. logMessage,
 * _bkcDrivers and ME_STACK_GENERAL_ERROR are static fields that each call overwrites.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;
using System;
using System.Collections.Generic;
using Utils.Wmi;
using Utils.RegistryHandler;
using Utils.ResultsLog;
using Utils;

namespace SPC.BKC
{
    public static class BKCUtils
    {
        /// <summary>
        /// Registry keys read for the CHIPSET and ME versions. The WOW6432Node variant is used for
        /// ME on 64-bit systems, where Windows redirects 32-bit software keys.
        /// </summary>
        private const string CHIPSETRegistryEntryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Intel\InfInst";
        private const string MERegistryEntryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Intel\ME";
        private const string MERegistryEntryPathx64 = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Intel\ME";
        /// <summary>
        /// Sentinel returned by the version helpers on failure; GetBKCDriverValue compares against
        /// it to choose between comparing and failing.
        /// </summary>
        private const string NOT_FOUND_STRING = "Not found";
        /// <summary>
        /// Marker that GetVersionFromWMI returns for a graphics driver whose name lacks "Intel",
        /// turning the check into a WARNING.
        /// </summary>
        private const string Gfx_NonIntel = "nonintel";
        private const string Version = "Version";
        
        /// <summary>
        /// Refilled by CompareVersion on each call and read by GetExpectedVersion, so
        /// GetExpectedVersion only has data after that load.
        /// </summary>
        private static List<BKCDriver> _bkcDrivers;
        
        /// <summary>
        /// Returns PASS when the installed and expected versions are equal, and WARNING when they
        /// differ or the graphics is not Intel. Returns FAIL when the installed version or the
        /// expected entry can't be obtained, or the installed version can't be parsed. The logger
        /// is passed by ref but is never reassigned here.
        /// </summary>
        public static BKCResults GetBKCDriverValue(ref IResultLogger logger, string bkcFile, BKCDriverType driver, SystemEntity systemEntity)
        {
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));
            
            // Bitness is asked of the SUT over WMI up front for every driver, though only the ME
            // case uses it, to pick the registry key.
            WinBits systemWinBits = Is64OperatingSystem(systemEntity) ? WinBits.win64 : WinBits.win32;
            
            if (driver == BKCDriverType.ME)
                logger.LogAction("The installed {0} SW version on the SUT ", driver);
            else
                logger.LogAction("The installed {0} driver version on the SUT ", driver);
            
            // Starts empty rather than "Not found". Only the default branch leaves it empty; an
            // empty value then reaches CompareVersion and ends as FAIL there.
            string version = string.Empty;
            
            switch (driver)
            {
                case BKCDriverType.LAN:
                    version = GetVersionFromWMI(driver, systemEntity);
                    break;
                
                case BKCDriverType.WLAN:
                    version = GetVersionFromSystemEntity(systemEntity, driver);
                    break;
                
                case BKCDriverType.CHIPSET:
                    version = GetVersionFromRegistry(driver, CHIPSETRegistryEntryPath, Version, systemEntity);
                    break;
                
                case BKCDriverType.ME:
                    // 32-bit Windows reads the native ME key; 64-bit Windows reads the WOW6432Node
                    // key.
                    if (systemWinBits == WinBits.win32)
                        version = GetVersionFromRegistry(driver, MERegistryEntryPath, Version, systemEntity);
                    else
                        version = GetVersionFromRegistry(driver, MERegistryEntryPathx64, Version, systemEntity);
                    break;
                
                case BKCDriverType.GFX:
                    version = GetVersionFromWMI(driver, systemEntity);
                    break;
                
                case BKCDriverType.SOL:
                    version = GetVersionFromWMI(driver, systemEntity);
                    break;
                
                case BKCDriverType.MEI:
                    version = GetVersionFromMEBlock(systemEntity, BKCDriverType.MEI);
                    break;
                
                case BKCDriverType.LMS:
                    version = GetVersionFromMEBlock(systemEntity, BKCDriverType.LMS);
                    break;
                
                default:
                    logger.LogResult("The specified BKC driver is not supported");
                    break;
            }
            
            // Checked before the not-found test because "nonintel" is neither a real version nor
            // the sentinel.
            if (driver == BKCDriverType.GFX && version == Gfx_NonIntel)
            {
                logger.LogResult("A non-intel graphics has been detected, skipping the BKC check ");
                return BKCResults.WARNING;
            }
            
            // Any value other than the sentinel, even an empty one, is logged and compared. On the
            // sentinel, the reason the helper left in logMessage is logged instead.
            if (!version.Equals(NOT_FOUND_STRING))
            {
                logger.LogResult(version);
                return CompareVersion(driver, version, bkcFile, logger);
            }
            
            logger.LogResult(logMessage);
            return BKCResults.FAIL;
        }
        
        /// <summary>
        /// Asks the SUT's WMI for its OS bitness text and treats any text containing "64", such as
        /// "64-bit", as 64-bit. Empty or other text counts as 32-bit. Errors from the remote call
        /// are not caught here.
        /// </summary>
        private static bool Is64OperatingSystem(SystemEntity systemEntity)
        {
            PETSServicesClient servicesClient = new PETSServicesClient(systemEntity, null, null);
            string osBits = string.Empty;
            
            servicesClient.Using<IWmi>(proxy =>
            {
                WMIInfoParser wmiParser = new WMIInfoParser(proxy);
                osBits = wmiParser.OsBits;
            });
            
            return osBits.Contains("64");
        }
        
        /// <summary>
        /// Reads one named value under registryEntryPath on the SUT through the remote registry
        /// service. A failed connection, or a non-blank error message, yields the sentinel with a
        /// reason in logMessage. A successful read is returned as is, even when empty. The driver
        /// argument is not read.
        /// </summary>
        private static string GetVersionFromRegistry(BKCDriverType driver, string registryEntryPath, string version, SystemEntity systemEntity)
        {
            string versionFromRegistry;
            
            try
            {
                string errorMessage = string.Empty;
                versionFromRegistry = string.Empty;
                PETSServicesClient servicesClient = new PETSServicesClient(systemEntity, null, null);
                
                try
                {
                    // The lambda writes the outer variables, so their values are only read after
                    // Using returns.
                    servicesClient.Using<IRegistry>(proxy =>
                    {
                        versionFromRegistry = proxy.GetValueFromRegistry(registryEntryPath, version, out errorMessage);
                    });
                }
                catch
                {
                    logMessage = "The remote service failed to establish";
                    return NOT_FOUND_STRING;
                }
                
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    logMessage = "Version cannot be retrieved";
                    return NOT_FOUND_STRING;
                }
                
                return versionFromRegistry;
            }
            catch (Exception exception)
            {
                logMessage = $"Exception: {exception.Message}";
                return NOT_FOUND_STRING;
            }
        }
        
        /// <summary>
        /// Reads the version for GFX, LAN or SOL from WMI on the SUT. Driver kinds missing from the
        /// switch keep the empty string, and WLAN yields "N/A". Neither of these is the sentinel,
        /// so the caller compares them and they fail TryParse.
        /// </summary>
        private static string GetVersionFromWMI(BKCDriverType driver, SystemEntity systemEntity)
        {
            string version;
            
            try
            {
                version = string.Empty;
                PETSServicesClient servicesClient = new PETSServicesClient(systemEntity, null, null);
                
                try
                {
                    servicesClient.Using<IWmi>(proxy =>
                    {
                        WMIInfoParser wmiParser = new WMIInfoParser(proxy);
                        
                        switch (driver)
                        {
                            case BKCDriverType.GFX:
                                // The name check is case-sensitive. The return exits only the
                                // lambda, leaving version as the non-Intel marker for the caller.
                                if (!wmiParser.GfxDriverName.Contains("Intel"))
                                {
                                    version = Gfx_NonIntel;
                                    return;
                                }
                                
                                version = wmiParser.GfxDriverVersion;
                                break;
                            
                            case BKCDriverType.LAN:
                                version = wmiParser.LanVersion;
                                break;
                            
                            case BKCDriverType.WLAN:
                                version = "N/A";
                                break;
                            
                            case BKCDriverType.SOL:
                                version = wmiParser.SOLDriverVersion;
                                break;
                        }
                    });
                }
                catch
                {
                    logMessage = "The remote service failed to establish";
                    return NOT_FOUND_STRING;
                }
                
                // Only a parser value equal to the sentinel sets a reason; other values, including
                // empty ones, are returned unchanged.
                if (version.Equals(NOT_FOUND_STRING))
                    logMessage = "Version cannot be retrieved";
                
                return version;
            }
            catch (Exception exception)
            {
                logMessage = $"Exception: {exception.Message}";
                return NOT_FOUND_STRING;
            }
        }
        
        /// <summary>
        /// Refreshes ME information on the SUT and reads the MEI or LMS version from the entity's
        /// ME block. An entity that isn't an MeEntity, an empty value or "N/A" all become the
        /// sentinel. Unlike the other helpers, this one does not catch exceptions.
        /// </summary>
        private static string GetVersionFromMEBlock(SystemEntity configMeEntity, BKCDriverType driver)
        {
            string version = string.Empty;
            
            if (configMeEntity is MeEntity me)
            {
                RemoteSutInformation.UpdateMeInformation(me);
                
                if (driver == BKCDriverType.MEI)
                {
                    version = me.MeBlock.MeInfo.MeiVersion;
                }
                else if (driver == BKCDriverType.LMS)
                {
                    version = me.MeBlock.MeInfo.LmsVersion;
                }
            }
            
            if (string.IsNullOrEmpty(version) || version.Equals("N/A"))
                version = NOT_FOUND_STRING;
            
            if (version.Equals(NOT_FOUND_STRING))
                logMessage = "Version cannot be retrieved";
            
            return version;
        }
        
        /// <summary>
        /// Refreshes platform information on the SUT and reads the wireless network version for
        /// WLAN. An empty value or "N/A" becomes the sentinel, and any exception becomes the
        /// sentinel with its message in logMessage.
        /// </summary>
        private static string GetVersionFromSystemEntity(SystemEntity entity, BKCDriverType driver)
        {
            string version = string.Empty;
            
            try
            {
                var systemEntity = entity;
                RemoteSutInformation.UpdatePlatformInfomation(systemEntity);
                
                if (systemEntity != null && driver == BKCDriverType.WLAN)
                {
                    version = systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Version;
                }
                
                if (string.IsNullOrEmpty(version) || version.Equals("N/A"))
                    version = NOT_FOUND_STRING;
                
                if (version.Equals(NOT_FOUND_STRING))
                    logMessage = "Version cannot be retrieved";
                
                return version;
            }
            catch (Exception exception)
            {
                logMessage = $"Exception: {exception.Message}";
                return NOT_FOUND_STRING;
            }
        }
        
        /// <summary>
        /// Reloads the XML list from bkcFile on every call and looks up the expected versions for
        /// this driver and for ME. It logs them, then compares the installed and expected values as
        /// System.Version objects.
        /// </summary>
        private static BKCResults CompareVersion(BKCDriverType driver, string version, string bkcFile, IResultLogger logger)
        {
            _bkcDrivers = XmlUtils.Deserialize<BKCDrivers>(bkcFile);
            
            string expectedVersion = GetExpectedVersion(driver);
            // The ME entry is fetched for every driver because the ME, MEI, LMS and SOL messages
            // cite the ME software version. If no ME entry exists, it shows up as empty quotes.
            string Me_StackExpectedVersion = GetExpectedVersion(BKCDriverType.ME);
            
            if (driver == BKCDriverType.ME)
                logger.LogAction("The expected BKC {0} SW version", driver);
            else
                logger.LogAction("The expected BKC {0} driver version", driver);
            
            // A driver absent from the list, or listed with an empty version, fails here before
            // any parsing.
            if (string.IsNullOrEmpty(expectedVersion))
            {
                logger.LogResult("Can't get the expected BKC version");
                return BKCResults.FAIL;
            }
            
            logger.LogResult(expectedVersion);
            
            if (driver == BKCDriverType.ME || driver == BKCDriverType.MEI || driver == BKCDriverType.LMS || driver == BKCDriverType.SOL)
                ME_STACK_GENERAL_ERROR = $". Please install the expected BKC ME Software version '{Me_StackExpectedVersion}' ";
            else
                ME_STACK_GENERAL_ERROR = $". Please install the expected {driver} driver version '{expectedVersion}' ";
            
            if (!System.Version.TryParse(version, out System.Version versionFromConfig))
            {
                logger.LogResult("Version cannot be retrieved");
                return BKCResults.FAIL;
            }
            System.Version versionFromWmi = new System.Version(expectedVersion);
            logger.LogAction("Compare Versions");
            // Compares expected against installed, component by component. Example: expected 1.2.3
            // and installed 1.2.10 compare 3 with 10, giving a negative result, so the installed
            // version is newer and the check is a WARNING. As plain strings, "1.2.10" would sort
            // before "1.2.3".
            var result = versionFromWmi.CompareTo(versionFromConfig);
            
            // A positive result means the expected version is higher, so the installed one is
            // older.
            if (result > 0)
            {
                if (driver == BKCDriverType.ME)
                    logger.LogResult($" The installed {driver} SW version on the SUT is older than the expected BKC version {ME_STACK_GENERAL_ERROR} ");
                else
                    logger.LogResult($" The installed {driver} driver version on the SUT is older than the expected BKC version {ME_STACK_GENERAL_ERROR} ");
                
                return BKCResults.WARNING;
            }
            
            if (result < 0)
            {
                if (driver == BKCDriverType.ME)
                    logger.LogResult($" The installed {driver} SW version on the SUT is newer than the expected BKC version {ME_STACK_GENERAL_ERROR} ");
                else
                    logger.LogResult($" The installed {driver} driver version on the SUT is newer than the expected BKC version {ME_STACK_GENERAL_ERROR} ");
                
                return BKCResults.WARNING;
            }
            
            logger.LogResult("Versions are equal");
            
            return BKCResults.PASS;
        }
        
        /// <summary>
        /// Suffix appended to mismatch messages, rebuilt by each CompareVersion call before it is
        /// used.
        /// </summary>
        private static string ME_STACK_GENERAL_ERROR = "";
        /// <summary>
        /// Scans the whole list without stopping, so when one driver has duplicate entries the last
        /// one wins. No match returns an empty string.
        /// </summary>
        private static string GetExpectedVersion(BKCDriverType driver)
        {
            string expectedVersion = string.Empty;
            
            foreach (BKCDriver bkcDriver in _bkcDrivers)
            {
                if (bkcDriver.Name == driver)
                {
                    expectedVersion = bkcDriver.ExpectedVersion;
                }
            }
            
            return expectedVersion;
        }
        
        /// <summary>
        /// Reason for the latest sentinel result, written by the helpers and read by
        /// GetBKCDriverValue. It keeps its value across calls until overwritten.
        /// </summary>
        private static string logMessage = string.Empty;
    }
}
