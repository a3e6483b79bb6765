/*
 * Checks that the AMT wireless configuration agrees with the Wi-Fi connection Windows is using.
 * Exec opens a local AMT connection, retrying until WaitTimeOut runs out, and passes at once if
 * AMT reports an active wireless profile. Otherwise it reads AMT's stored profiles, runs netsh to
 * fill the host* fields, and picks the first AMT profile whose SSID equals the host SSID to
 * compare authentication and encryption. CompareAMTWindowsWirelessProfile reads the host* fields,
 * so GetOSProfileInfo must run first; mismatch text collects in testResultMessage and is logged on
 * failure. The connection is disposed in a finally block on every exit.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net;
using HLAPI.Wireless;
using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Amt;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "VerifyAMTWirelessProfile", Description = "Test the wireless profile data by verifying the authentication profile between web UI settings (AMT settings) and WIFI settings")]
    class TBVerifyAMTWirelessProfile : ITestBlock
    {
        #region user parameters

        /// <summary>
        /// Supplies the ME user and default network settings; Exec overwrites its default user's
        /// authentication type and its default network address before connecting.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        #endregion
        #region private parameters
       
        //OS connect Wi-Fi
        public void GetOSProfileInfo()
        {
            // Runs "netsh wlan show interfaces" and copies values from its output into hostSSID,
            // hostProfile, hostState, hostAuthentication and hostEncryption. A field whose line is
            // not found keeps its previous value, which is null on a fresh instance. Any
            // exception, including a failure to start netsh, is appended to testErrorMessage
            // instead of thrown, so Exec detects failure through an empty hostSSID.
            try
            {
                var netShProcess = new Process();
                netShProcess.StartInfo.FileName = "netsh.exe";
                netShProcess.StartInfo.Arguments = "wlan show interfaces";
                netShProcess.StartInfo.UseShellExecute = false;
                netShProcess.StartInfo.RedirectStandardOutput = true;
                netShProcess.StartInfo.CreateNoWindow = true;

                using (var process = netShProcess)
                {
                    process.Start();
                    string outputData = process.StandardOutput.ReadToEnd();

                    // Each value comes from the first output line holding its key; the SSID search
                    // excludes "BSSID" so the access point's address line is not taken. With "SSID
                    // : Lab" split on ":" the second piece " Lab" trims to "Lab"; because the
                    // split is on every colon, only the text up to a second colon is kept.
                    string lineData = outputData.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(l => l.Contains("SSID") && !l.Contains("BSSID"));
                    if (!string.IsNullOrEmpty(lineData))
                    {
                        hostSSID = lineData.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[1].TrimStart();
                    }
                    // Matching is an ordinal, case-sensitive Contains on each line, so the first
                    // line anywhere in the output holding the key wins; a line with nothing after
                    // its colon leaves one piece, so [1] throws and the catch below records it.
                    lineData = outputData.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(l => l.Contains("Profile"));
                    if (!string.IsNullOrEmpty(lineData))
                    {
                        hostProfile = lineData.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[1].TrimStart();
                    }
                    lineData = outputData.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(l => l.Contains("State"));
                    if (!string.IsNullOrEmpty(lineData))
                    {
                        hostState = lineData.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[1].TrimStart();
                    }
                    lineData = outputData.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(l => l.Contains("Authentication"));
                    if (!string.IsNullOrEmpty(lineData))
                    {
                        hostAuthentication = lineData.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[1].TrimStart();
                    }
                    // netsh reports encryption as "Cipher", so that line feeds hostEncryption,
                    // which CompareAMTWindowsWirelessProfile tests against the name of the AMT
                    // EncryptionMethod.
                    lineData = outputData.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(l => l.Contains("Cipher"));
                    if (!string.IsNullOrEmpty(lineData))
                    {
                        hostEncryption = lineData.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[1].TrimStart();
                    }
                }
            }
            catch (Exception ex)
            {
                testErrorMessage.Append(
                    "Problem in getting the Host OS WLAN Profile , please check your WLAN connection, Exception : " +
                    ex.Message.ToString());
            }
        }

        public Profile GetActiveAMTWirelessProfile(IAMTInstance amt)
        {
            // Returns null when AMT reports no active profile; any exception from the AMT call
            // passes straight to the caller, and Exec catches only ManageabilityException around
            // it.
            Profile activeProfile =    amt.Config.Wireless.GetActiveProfile();

            if (activeProfile != null)
            {
                return activeProfile;
            }
            else
                return null;
        }
        /// <summary>
        /// Checks SSID, authentication and encryption in turn with ordinal, case-sensitive string
        /// equality and does not stop at the first mismatch, so testResultMessage gets one line per
        /// differing field. The AMT enum values are compared by their ToString names against the
        /// netsh text, so it returns true only if those names read exactly as netsh prints them.
        /// </summary>
        public bool CompareAMTWindowsWirelessProfile(AdminProfile amtWLANProfile)
        {
            bool result = true;
            if (amtWLANProfile.SSID != hostSSID)
            {
                result = false;
                testResultMessage.AppendLine(
                    string.Format(
                        "Current AMT wireless profile SSID:'{0}' does not match current OS wireless profile SSID:'{1}'",
                        amtWLANProfile.SSID.ToString(), hostSSID));
            }
            if (amtWLANProfile.AuthenticationMethod.ToString() != hostAuthentication)
            {
                result = false;
                testResultMessage.AppendLine(
                    string.Format(
                        "Current AMT wireless profile authentication method:'{0}' does not match current OS wireless profile authentication method:'{1}'",
                        amtWLANProfile.AuthenticationMethod.ToString(), hostAuthentication));
            }
            if (amtWLANProfile.EncryptionMethod.ToString() != hostEncryption)
            {
                result = false;
                testResultMessage.AppendLine(
                    string.Format(
                        "Current AMT wireless profile encryption method:'{0}' does not match current OS wireless profile encryption method:'{1}'",
                        amtWLANProfile.EncryptionMethod.ToString(), hostEncryption));
            }

            return result;
        }
        /// <summary>
        /// GetProfiles fills the list through its out parameter, replacing the empty list created
        /// here. Any exception is swallowed and turned into null, which Exec treats the same as an
        /// empty list: a failure reporting no AMT wireless profile.
        /// </summary>
        public List<AdminProfile> GetAMTWirelessProfile(IAMTInstance amt)
        {
            List<AdminProfile> profilesAMTLocal = new List<AdminProfile>();
            try
            {
                amt.Config.Wireless.GetProfiles(out profilesAMTLocal);
                return profilesAMTLocal;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Entered in seconds: Exec multiplies a nonzero value by 1000 in place and compares it
        /// with elapsed milliseconds. Zero means a single connection attempt; a negative value
        /// keeps retrying with no time limit.
        /// </summary>
        public double WaitTimeOut
        {
            get
            {
                return _waitTimeOut;
            }
            set
            {
                _waitTimeOut = value;
            }
        }
        /// <summary>
        /// Mismatch lines from CompareAMTWindowsWirelessProfile; it is never cleared, so it
        /// accumulates if the same instance compares more than once.
        /// </summary>
        private StringBuilder testResultMessage = new StringBuilder();
        /// <summary>
        /// Collects netsh failures from GetOSProfileInfo.
        /// </summary>
        private StringBuilder testErrorMessage = new StringBuilder();
        double _waitTimeOut = 0;
        /// <summary>
        /// Filled from netsh output by GetOSProfileInfo; each stays null until that runs and finds
        /// its line.
        /// </summary>
        string hostSSID;
        string hostProfile;
        string hostAuthentication;
        string hostEncryption;
        string hostState;
        #region Interface Functions

        public bool Exec(ref IResultLogger logger)
        {
            // Returns true when AMT has an active profile or when the AMT profile with the host
            // SSID matches the host connection; every other outcome is logged and returns false.
            bool isConnected = false;
            DateTime dt = DateTime.Now;
            // Compares string forms, so any value not printing as "0" counts as a set timeout; for
            // example 30 becomes 30000 ms, the unit of ts.TotalMilliseconds below.
            if (_waitTimeOut.ToString() != 0.ToString())
            {
                _waitTimeOut = _waitTimeOut * 1000;
            }
            TimeSpan ts = new TimeSpan();
            IAMTInstance rempte = null;
            try
            {
                // Retries CreateEX until it succeeds. Only ManageabilityException is caught: with
                // no timeout the first one fails the step, otherwise the loop tries again at once
                // with no pause. Any other exception leaves Exec, and the finally still runs.
                while (!isConnected)
                {                    
                    try
                    {
                        // OpenAnyway and the loopback address aim the connection at the AMT of the
                        // local machine; a missing default network leaves its address unchanged.
                        ConfigMeEntity.MeBlock.MeUsers.DefaultUser.Authentication =
                            ConfigCore.DataStructure.Info.UserInfo.AuthenticationType.OpenAnyway;
                        var netInfo = ConfigMeEntity.MeBlock.Networks.Default;
                        if (netInfo != null)
                        {
                            
                            netInfo.Address = IPAddress.Loopback.ToString();
                        }
                        rempte = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx());
                        isConnected = true;
                        break;
                    }
                    catch (ManageabilityException ex)
                    {
                        if (_waitTimeOut.ToString() == 0.ToString())
                        {                           
                            logger.LogActionAndResult("Connection initialization", "An exception is occurred " + ex.Message);
                            return false;
                        }
                    }

                    // Elapsed time is measured from dt, taken before the first attempt; with a
                    // 30000 ms limit the loop gives up once attempts have run 30 s, leaving
                    // isConnected false.
                    ts = DateTime.Now - dt;
                    if (_waitTimeOut.ToString() != 0.ToString() && _waitTimeOut >= 0 && (ts.TotalMilliseconds >= _waitTimeOut))
                    {
                        break;

                    }
                }
                if (isConnected)
                {
                    logger.LogActionAndResult("Connection initialization", "The connection is initialized");
                }
                else
                {
                    logger.LogActionAndResult("Connection initialization", "An exception is occurred ");
                    return false;
                }
                // Starts empty, so a ManageabilityException from the active-profile query leaves
                // it empty and the step ends with the no-profile failure.
                List<AdminProfile> profilesAMT = new List<AdminProfile>();
                try
                {
                    #region Get active wifi profile from AMT
                    // An active AMT profile is taken as proof of a match and ends the step with
                    // success without reading the host side.
                    if (GetActiveAMTWirelessProfile(rempte) != null)
                    {

                        logger.LogActionAndResult("Check wireless profile", "There is an active WLAN profile so the AMT WLAN profile and the Host OS WLAN profile are matched");
                        return true;
                    }
                    #endregion
                    #region Get total Wi-fi profiles from AMT
                    else
                    {
                        try
                        {
                            profilesAMT = GetAMTWirelessProfile(rempte);
                        }
                        catch
                        {
                            logger.LogActionAndResult("Check wireless profile", "There is no AMT WLAN profiles");

                        }
                    }
                    #endregion
                }
                catch (ManageabilityException ex)
                {
                    logger.LogActionAndResult("Initialization for the user profile", "An exception is Occurred " + ex.Message);
                }
                #region check the Host OS and AMT Wi-FI profile
                if (profilesAMT != null && profilesAMT.Count > 0)
                {

                    GetOSProfileInfo();
                    // An empty SSID means netsh failed or reported no connected network, so the
                    // step fails before any comparison.
                    if (string.IsNullOrEmpty(hostSSID))
                    {
                        logger.LogActionAndResult("Check wireless profile", "Problem in getting the Host OS WLAN Profile , please check your WLAN connection, No host SSID");
                        return false;
                    }
                    logger.LogActionAndResult("Check wireless profile", "The host SSID is: " + hostSSID);
                    AdminProfile amtWLANProfile = null;
                    if (!string.IsNullOrEmpty(hostSSID))
                    {
                        try
                        {
                            // First throws when no profile has the host SSID; the catch logs it
                            // and amtWLANProfile stays null, which leads to the failure branch
                            // below. The SSID match is ordinal and case-sensitive.
                            amtWLANProfile = profilesAMT.Where(p => p.SSID == hostSSID).First();
                        }
                        catch
                        {
                            logger.LogActionAndResult("Check wireless profile", "There is no AMT WLAN profile have the same Host OS wireless profile SSID");
                        }
                    }
                    else
                    {
                        logger.LogActionAndResult("Check wireless profile", "There is no Host OS wireless profile");
                    }
                    if (amtWLANProfile != null)
                    {
                        try
                        {
                            logger.LogActionAndResult("Current AMT wireless profile",
                                "SSID:{0} \nProfile Name:{1} \nAuthentication:{2} \nEncryption:{3} \nIs Primary:{4}",
                                amtWLANProfile.SSID, amtWLANProfile.ProfileName.ToString(),
                                amtWLANProfile.AuthenticationMethod.ToString(), amtWLANProfile.EncryptionMethod.ToString(), amtWLANProfile.IsPrimary.ToString());
                            logger.LogActionAndResult("Current OS wireless profile",
                                "SSID:{0} \nProfile Name:{1} \nAuthentication:{2} \nEncryption:{3} \nState:{4}",
                                hostSSID, hostProfile, hostAuthentication, hostEncryption,hostState);
                            // Reduces each side to a coarse family: any value containing "2" is
                            // WPA2, anything else, an open network included, is WPA. For example
                            // netsh "WPA2-Personal" gives WPA2 and "WPA-Personal" gives WPA. A
                            // null hostAuthentication throws here, and the catch below fails the
                            // step.
                            var hostAuthnticationType = hostAuthentication.Contains("2") ? "WPA2" : "WPA";
                            logger.LogActionAndResult("Host authenticationType", hostAuthnticationType);
                            var amtAuthntactiontype = amtWLANProfile.AuthenticationMethod.ToString().Contains("2")
                                ? "WPA2"
                                : "WPA";
                            logger.LogActionAndResult("AMT authenticationType", amtAuthntactiontype);
                            // The step passes if all three fields match exactly or if only the
                            // coarse families agree; the SSIDs already match here, so once the
                            // families agree an encryption difference alone does not fail it.
                            // CompareAMTWindowsWirelessProfile runs first, so its mismatch lines
                            // are written even when the family check passes.
                            if (CompareAMTWindowsWirelessProfile(amtWLANProfile) ||amtAuthntactiontype.ToString().Equals(hostAuthnticationType))
                            {
                                logger.LogActionAndResult("Check OS and AMT profiles",
                                    "The AMT wireless profile and OS wireless profile are matched");
                            }
                            else
                            {
                                // testResultMessage holds the field mismatches found by the
                                // comparison.
                                logger.LogActionAndResult("Check OS and AMT profiles",
                                    "The AMT wireless profile and OS wireless profile are not matched" + Environment.NewLine + testResultMessage?.ToString());
                                return false;
                            }
                        }
                        catch (Exception e)
                        {
                            logger.LogActionAndResult(
                                "Compare the Host OS and AMT WLAN profile", "An excpetion is Occured " + e.Message);
                            return false;
                        }
                    }
                    else
                    {
                        logger.LogActionAndResult("Check wireless profile", "There is no match AMT wireless profile");
                        return false;
                    }
                }
                else
                {
                    logger.LogActionAndResult("Check wireless profile", "There is no AMT wireless profile");
                    return false;
                }
                #endregion
                // Reached only after a successful comparison; every other path has already
                // returned.
                return true;

            }
            finally
            {
                // Runs on every return, including the early success and failure paths, so the
                // connection is released; rempte is null only when no connection was made.
                if (rempte != null)
                {
                    rempte.Dispose();
                }
            }
            
            
        }
        #endregion
    }
}
