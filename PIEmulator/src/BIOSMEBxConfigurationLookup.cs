/*
 * Works out, for one named BIOS or MEBx setting, whether the system under test still needs a
 * change. Each public check returns true when the current state differs from the requested one,
 * and false when it already matches. The configuration entity given to the constructor is the only
 * shared state. Checks build their own service client, AMT instance or WS-Man connection from it.
 * Values come from remote command output, ME memory bits, firmware messages or AMT redirection
 * calls, and most checks map them through the same Enabled/Disabled switch. Callers pick a check
 * by method name through reflection, passing either the logger alone or the logger and a menu
 * value.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.Manageability;
using Intel.Manageability.Redirection;
using RemoteUtils;
using System;
using System.Linq;
using Utils;
using Utils.MeInfo;
using Utils.ResultsLog;
using static lanmeNia.AMTHIMessages;
using static lanmeNia.MKHIMessages;
using Amt;
using PowerDataStructure;
using Utils.Configuration;

namespace PIEmulator
{
    public class BIOSMEBxConfigurationLookup
    {
        /// <summary>
        /// Source of every client and connection built here; the ME checks read it either as a
        /// MeEntity or through its MeBlock block.
        /// </summary>
        private GenericEntity _configEntity;

        public BIOSMEBxConfigurationLookup(GenericEntity configEntity)
        {
            _configEntity = configEntity;
        }
        /// <summary>
        /// Checks ME FW provisioning state
        /// un-provision in case ME in ClientMode
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool ProvisioningRequired(ref IResultLogger logger)
        {
            try
            {
                
                // The lambda writes the firmware reply into res, which starts as an empty response
                // object.
                PETSServicesClient client = new PETSServicesClient(_configEntity, null, null);
                GET_CONFIGURATION_INFO_RESPONSE res = new GET_CONFIGURATION_INFO_RESPONSE();
                client.Using<IMeInfo>((proxy) =>
                {
                    res = proxy.GetConfigurationInfo();
                });
        
                // The raw state is cast to the enum, and any value other than Completed makes the
                // result true at once.
                ProvisioningState provisioningState = (ProvisioningState)res.ProvisioningState;         

               bool provisioningRequired = provisioningState != ProvisioningState.Completed;

                if (provisioningRequired)
                {
                    logger.LogActionAndResult("Checking current Provisioning state", "Current Provisioning state is {0} while it should be {1}", provisioningState, ProvisioningState.Completed.ToString());
                }
                else
                {
                    // Only a MeEntity carries the MeBlock needed to unprovision; with any other
                    // entity type a completed state gives false.
                    MeEntity meConfigEntity = _configEntity as MeEntity;
                    if (meConfigEntity != null)
                    {
                        GET_CONTROL_MODE_RESPONSE getControlModeResponse = new GET_CONTROL_MODE_RESPONSE();
                        client.Using<IMeInfo>((proxy) =>
                        {
                            getControlModeResponse = proxy.GetControlMode();
                        });
                        // The control mode is converted through its string form; if that string is
                        // not a plain number, uint.Parse throws and the outer catch returns true.
                        uint currentControlMode = uint.Parse(getControlModeResponse.ControlMode.ToString());

                        // Admin mode keeps the result false, and a mode that is neither admin nor
                        // client also leaves it false, without a log entry.
                        if (currentControlMode == (uint)ControlMode.AdminControlMode)
                        {
                            logger.LogActionAndResult("Checking current Provisioning mode", "Current Provisioning mode is admin control mode as expected");
                        }

                        else if (currentControlMode == (uint)ControlMode.ClientControlMode)
                        {
                            logger.LogActionAndResult("Checking current Provisioning mode", "Current Provisioning mode is client control mode, un-provisioning is required");
                            // Client control mode is undone with a full unprovision over a fresh
                            // AMT connection, disposed after the call. The result is then forced
                            // to true so the caller provisions again.
                            using (IAMTInstance instance = AMTInstanceFactory.CreateEX(meConfigEntity.MeBlock.GetConnectionEx()))
                            {
                                instance.Config.Unprovision(UnprovisionMode.Full);
                                logger.LogActionAndResult("Un-provisioning AMT", "Done");
                            }
                            provisioningRequired = true;
                        }
                    }
                }

                return provisioningRequired;
            }
            catch
            {
                // Any failure, whether in the service call, the parse or the unprovision, is
                // reported as provisioning required.
                return true;
            }
        }
        /// <summary>
        /// Reads the BIOS state after G3 setting from ME memory
        /// </summary>
        /// <returns> true when the BIOS is configured to go to S5 after G3 </returns>
        private bool StateAfterG3()
        {
            bool res;

            // These three values are passed unchanged to GetStateAfterG3, whose true result means
            // the BIOS goes to S5 after G3.
            uint regesterValue = 0XFE000000;
            uint offset = 4128;
            uint bit = 0;

            try
            {
                PETSServicesClient client = new PETSServicesClient(_configEntity, null, null);
                res = false;
                client.Using<IMeInfo>(proxy => res = proxy.GetStateAfterG3(regesterValue, offset, bit));

                return res;
            }
            catch
            {
                // A failed read returns false, the same as S0. S5AfterG3 then reports a change
                // needed, while S0AfterG3 reports none.
                return false;
            }
        }
        /// <summary>
        /// Returns true when a change to S5 is needed; a true StateAfterG3, meaning S5 is already
        /// configured, gives false.
        /// </summary>
        public bool S5AfterG3(ref IResultLogger logger)
        {

            if (StateAfterG3())
            {
                logger.LogActionAndResult("Check that state after G3 in bios is configured to S5", "Succeeded, bios is configured to go to S5 after G3");
                return false;
            }
            else
            {
                logger.LogActionAndResult("Check that state after G3 in bios is configured to S5", "Failed, bios is configured to go to S0 after G3");
                return true; 
            }
        }

        /// <summary>
        /// Mirror of S5AfterG3: a false StateAfterG3, meaning S0 is configured, gives false,
        /// otherwise true.
        /// </summary>
        public bool S0AfterG3(ref IResultLogger logger)
        {
            if (!StateAfterG3())
            {
                logger.LogActionAndResult("Check that state after G3 in bios is configured to S0", "Succeeded, bios is configured to go to S0 after G3");
                return false;
            }
            else
            {
                logger.LogActionAndResult("Check that state after G3 in bios is configured to S0", "Failed, bios is configured to go to S5 after G3");
                return true; 
            }
        }
        /// <summary>
        /// Check if secure boot is enabled or disabled
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool SecureBoot(ref IResultLogger logger, string menuValue)
        {
            // Confirm-SecureBootUEFI runs on the target through the remote command proxy, and its
            // standard output is expected to read True or False.
            string filePath = @"C:\Windows\System32\WindowsPowerShell\v1.0";
            string fileName = "PowerShell.exe";
            string arguments = "Confirm-SecureBootUEFI";
            string output = string.Empty;
            string Erroroutput = string.Empty;

            logger.LogAction("Checking if Secure Boot is enabled or disabled");
            PETSServicesClient client = new PETSServicesClient(_configEntity, null, null);
            bool res = false;

            client.Using<ICMD>(proxy => res = proxy.RunCommandLine(filePath, fileName, arguments, null,out output, out Erroroutput));

            // bool.TryParse accepts surrounding whitespace, so a trailing newline in the command
            // output still parses.
            if (bool.TryParse(output, out bool enabled))
            {
                string state = (enabled) ? "Secure boot is enabled" : "Secure boot is disabled";
                logger.LogResult(state);
                // Check if secure boot as expected
                if (menuValue != null)
                {
                    // An expected Enabled with secure boot on gives false, meaning no change; any
                    // mismatch gives true. A null menu value, or one other than these two cases,
                    // falls through to false.
                    switch (menuValue)
                    {
                        case "Enabled":
                            if (enabled)
                            {
                                return false;
                            }
                            return true;

                        case "Disabled":
                            if (enabled)
                            {
                                return true;
                            }
                            return false;
                    }
                }
            }
            else
            {
                logger.LogResult("Can't parse output");
                // Unreadable output raises a plain exception. Called through MethodInfo.Invoke, it
                // reaches the test block wrapped in TargetInvocationException.
                throw new Exception();
            }          
            return false; // bios state is NOT as expected
        }
        /// <summary>
        /// Check if ider and sol is enabled or disabled
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool ConfigureSOLandIDER(ref IResultLogger logger, string menuValue)
        {
            // Both checks run before the OR, so IDER and SOL are each probed and logged even when
            // the first already needs a change.
            bool iderChangeNeeded = ConfigureIDER(ref logger, menuValue);
            bool solChangeNeeded = ConfigureSOL(ref logger, menuValue);

            return iderChangeNeeded || solChangeNeeded;
        }
        /// <summary>
        /// Probes IDER by switching its interface on through AMT: success counts as enabled and any
        /// exception as disabled. With no MeBlock in the entity, enabled stays false and no result
        /// is logged.
        /// </summary>
        public bool ConfigureIDER(ref IResultLogger logger, string menuValue)
        {
            bool enabled = false;
            try
            {
                logger.LogAction("Verify IDER is enabled by trying to enable its interface state");
                MeBlock meBlock = _configEntity.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;
                if (meBlock != null)
                {
                    using (IAMTInstance metaInstance = AMTInstanceFactory.CreateEX(meBlock.GetConnectionEx()))
                    {
                        // IDER interface State                    
                        if (!metaInstance.RedirectionIDER.GetInterfaceState())
                        {
                            metaInstance.RedirectionIDER.SetInterfaceState(true);
                        }
                        metaInstance.RedirectionIDER.SetInterfaceState(true);
                        logger.LogResult("IDER is enabled in MEBx");
                        enabled = true;
                    }
                }                
            }
            catch
            {
                logger.LogResult("IDER is disabled in MEBx");
                enabled = false;
            }
            // True only when the found state differs from an Enabled or Disabled menu value. For
            // example, menuValue Disabled with enabled true gives true.
            if (menuValue != null)
            {
                switch (menuValue)
                {
                    case "Enabled":
                        if (enabled)
                        {
                            return false;
                        }
                        return true;

                    case "Disabled":
                        if (enabled)
                        {
                            return true;
                        }
                        return false;
                }
            }
            return false; // bios state is NOT as expected
        }

        /// <summary>
        /// Same probe as ConfigureIDER, applied to the SOL redirection interface.
        /// </summary>
        public bool ConfigureSOL(ref IResultLogger logger, string menuValue)
        {
            bool enabled = false;
            try
            {
                logger.LogAction("Verify SOL is enabled by trying to enable its interface state");
                MeBlock meBlock = _configEntity.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;
                if (meBlock != null)
                {
                    using (IAMTInstance metaInstance = AMTInstanceFactory.CreateEX(meBlock.GetConnectionEx()))
                    {
                        // SOL interface State                    
                        if (!metaInstance.RedirectionSOL.GetInterfaceState())
                        {
                            metaInstance.RedirectionSOL.SetInterfaceState(true);
                        }
                        metaInstance.RedirectionSOL.SetInterfaceState(true);

                        logger.LogResult("SOL is enabled in MEBx");
                        enabled = true;
                    }
                }
            }
            catch
            {
                logger.LogResult("SOL is disabled in MEBx");
                enabled = false;
            }
            if (menuValue != null)
            {
                switch (menuValue)
                {
                    case "Enabled":
                        if (enabled)
                        {
                            return false;
                        }
                        return true;

                    case "Disabled":
                        if (enabled)
                        {
                            return true;
                        }
                        return false;
                }
            }
            return false; // bios state is NOT as expected
        }
        /// <summary>
        /// Check if kvm is enabled or disabled
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool ConfigureKVM(ref IResultLogger logger, string menuValue)
        {
            bool enabled = false;
            // Looked up before the try; with no MeBlock, enabled stays false and no state is
            // logged.
            MeBlock meConfig= _configEntity.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;
            IWsmanConnection connection = null;
            try
            {
                if (meConfig != null)
                {
                    // Reads EnabledByMEBx from the KVM redirection settings instance over WS-Man;
                    // bool.Parse throws if the property text is not True or False.
                    connection = meConfig.GetWsmanConnection();
                    enabled = bool.Parse(connection
                                    .NewReference(CimClassesUtils.GetQueryString("IPS_KVMRedirectionSettingData", "InstanceID='Intel(r) KVM Redirection Settings'"))
                                    .Get()
                                    .GetProperty("EnabledByMEBx").ToString());

                    string enabledString = enabled ? "KVM is Enabled in MEBx" : "KVM is Disabled in MEBx";
                    logger.LogActionAndResult("Checking KVM state in MEBx", "{0}", enabledString);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, whereas the IDER and SOL checks swallow theirs;
                // the finally block still closes the connection.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                throw;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            
            // Same Enabled/Disabled mapping as the other checks, where true means the MEBx state
            // must change.
            if (menuValue != null)
            {
                switch (menuValue)
                {
                    case "Enabled":
                        if (enabled)
                        {
                            return false;
                        }
                        return true;

                    case "Disabled":
                        if (enabled)
                        {
                            return true;
                        }
                        return false;
                }
            }
            return false; // bios state is NOT as expected
        }

        /// <summary>
        /// /Check if S0 lower idle power setting is enabled or disabled
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool S0LowPowerIdleSetting(ref IResultLogger logger, string setting)
        {
            PETSServicesClient client = new PETSServicesClient(_configEntity, null, null);
            var output = "";
            var Erroroutput = "";
            bool res = false;
            // powercfg /a lists the sleep states the platform supports. The setting counts as
            // Enabled only when the exact Standby (S0 Low Power Idle) Network Connected text
            // appears.
            client.Using<ICMD>(proxy => res = proxy.RunCommandLine("", "powercfg.exe", "/a", null, out output, out Erroroutput));

            string output2 = (output.Contains("Standby (S0 Low Power Idle) Network Connected")) ? "Enabled" : "Disabled";

            // True when the found value differs from setting. A null or unexpected setting can
            // never equal Enabled or Disabled, so it gives true.
            return (output2 != setting);
        }
        /// <summary>
        /// Check if IGFX is enabled or disabled in Graphics menu
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool GraphicsMode(ref IResultLogger logger, string menuValue)
        {
            try
            {
                string filePath = @"C:\Windows\System32\WindowsPowerShell\v1.0";
                string fileName = "PowerShell.exe";
                // Lists each video controller's AdapterDACType as a PowerShell table, and only the
                // rows after the dashed header line are inspected.
                string arguments = "gwmi win32_videocontroller | select AdapterDACType";
                string Separator = "--------------";
                string internalString = "Internal";
                PETSServicesClient client = new PETSServicesClient(_configEntity, null, null);

                string output = string.Empty;
                string Erroroutput = string.Empty;

                bool res = false;

                client.Using<ICMD>(proxy => res = proxy.RunCommandLine(filePath, fileName, arguments, null,out output, out Erroroutput));

                ParseString parser = new ParseString();
                // Keeps only the text after the separator and trims the whole block, but each line
                // keeps its own padding; Contains then needs a line exactly equal to Internal.
                string trimString = parser.AfterString(output, Separator);
                string[] lines = trimString.Trim().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                var internalGraphics = lines.Contains(internalString);

                // Any line equal to Internal means IGFX, otherwise PCI. Returns false only when
                // this matches menuValue, so a null menuValue gives true.
                string status = (internalGraphics) ? "IGFX" : "PCI";
                if (status == menuValue)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Rethrows with only the message of the caught exception.
                throw new Exception(ex.Message);
            }
           
        }
        /// <summary>
        /// Wake On Wlan Setting
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool WOWLANSetting(ref IResultLogger logger, string menuValue)
        {
            // These values go unchanged to ReadFromMemory, where the selected bit being set counts
            // as Enabled.
            uint regesterValue = 0XFE000000;
            uint offset = 0X18E0;
            uint bit = 17;
            return ReadFromMemory(menuValue, regesterValue, offset, bit);
        }

        /// <summary>
        /// Wake On Lan Setting
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool WOLANSetting(ref IResultLogger logger, string menuValue)
        {
            // Same memory read as WOWLANSetting with its own offset and bit.
            uint regesterValue = 0XFE000000;
            uint offset = 0X1024;
            uint bit = 13; 
            return ReadFromMemory(menuValue, regesterValue, offset, bit);
        }

        /// <summary>
        /// Set SLP LAN On DC setting
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool SLPLANOnDC(ref IResultLogger logger, string menuValue)
        {
            // Same memory read as WOWLANSetting with its own offset and bit.
            uint regesterValue = 0XFE000000;
            uint offset = 0X1020;
            uint bit = 30; 
            return ReadFromMemory(menuValue, regesterValue, offset, bit);
        }
        /// <summary>
        /// Parses in data from ME memory
        /// </summary>
        /// <param name="menuValue"></param>
        /// <param name="regesterValue"></param>
        /// <param name="offset"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        private bool ReadFromMemory(string menuValue, uint regesterValue, uint offset, uint bit)
        {
            // GetValueFromMemory returns the selected bit as a bool, where true means Enabled. For
            // example, menuValue Enabled with the bit clear returns true, meaning a change is
            // needed.
            try
            {
                var res = false;
                PETSServicesClient client = new PETSServicesClient(_configEntity, null, null);
                res = false;
                client.Using<IMeInfo>(proxy => res = proxy.GetValueFromMemory(regesterValue, offset, bit));
               
                if (menuValue != null)
                {
                    switch (menuValue)
                    {
                        case "Enabled":
                            if (res)
                            {
                                return false;
                            }
                            return true;
                        case "Disabled":
                            if (res)
                            {
                                return true;
                            }
                            return false;
                    }
                }
                return false;
            }
            catch
            {
                // A failed read returns false, which the caller sees as no change needed.
                return false;
            }
        }
        /// <summary>        
        /// Get EOP status in Bios
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="menuValue"></param>
        /// <returns></returns>
        public bool EOP(ref IResultLogger logger, string menuValue)
        {
            bool enabled = false;
            try
            {
                logger.LogAction($"BIOS Mode ");
                
                PETSServicesClient client = new PETSServicesClient(_configEntity, null, null);
                // Starting value, overwritten by the lambda with the BiosBootState from the
                // firmware info reply.
                FWU_BIOS_BOOT_STATE biosMode = FWU_BIOS_BOOT_STATE.POST_BOOT;
                                               
                client.Using<IMeInfo>(proxy => biosMode = (FWU_BIOS_BOOT_STATE)proxy.GetInfoMsgReply().BiosBootState);

                logger.LogResult($"{biosMode}");
                // Only POST_BOOT counts as EOP enabled; every other boot state counts as disabled.
                if (FWU_BIOS_BOOT_STATE.POST_BOOT == biosMode)
                {
                    enabled = true;
                    logger.LogActionAndResult("Check EOP configuration", "Enabled in Bios");
                }
                else
                {
                    enabled = false;
                    logger.LogActionAndResult("Check EOP configuration", "Disabled in Bios");
                }
                if (menuValue != null)
                {
                    switch (menuValue)
                    {
                        case "Enabled":
                            if (enabled)
                            {
                                return false;
                            }
                            return true;
                        case "Disabled":
                            if (enabled)
                            {
                                return true;
                            }
                            return false;
                    }
                }
                return false; // bios state is NOT as expected
            }
            catch
            {
                // Failures return false, reported as no change needed.
                return false;
            }
        }
    }
}
