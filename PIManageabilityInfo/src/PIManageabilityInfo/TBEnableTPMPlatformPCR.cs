/*
 * Writes the OS platform validation policy for native UEFI configurations into the registry of the
 * system under test, through a remote registry proxy from PETSServicesClient. Each of the 24 PCR
 * indexes gets a DWORD value: 1 for PCR 0, 2, 4 and 11, and 0 for the rest. The Enabled value is
 * set to 1. Writing stops at the first failure, which is logged and returns false.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Microsoft.Win32;
using RemoteUtils;
using System.Collections.Generic;
using Utils.ResultsLog;
using Utils.RegistryHandler;
using System;

namespace PIManageabilityInfo
{
    [TestBlock(
              Name = "EnableTPMPlatformPCR",
              Description = "Enable TPM platform validation profile for native UEFI firmware configurations and enable PCR0, PCR2, PCR4, PCR11"
              )]
    class TBEnableTPMPlatformPCR : ITestBlock
    {
        #region Config Members
        [ConfigMember]
        public SystemEntity ConfigMeEntity { get; set; }
        #endregion

        #region ITestBlock Members
        private const string RegistryEntryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\FVE\OSPlatformValidation_UEFI";
        public bool Exec(ref IResultLogger logger)
        {
            // This list sets the order in which values are written, and nothing else, because each
            // key's value depends only on its name.
            List<string> keysList = new List<string> { "0", "1", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19", "2", "20", "21", "22", "23", "3", "4", "5", "6", "7", "8", "9", "Enabled" };
            PETSServicesClient service = new PETSServicesClient(ConfigMeEntity);
            try
            {
                bool setRes = true;
                string errorMessage = string.Empty;
                foreach (string KeyNameUnderEntry in keysList)
                {
                    int value = 0;
                    // setRes, errorMessage and value are captured by the lambda and read after it
                    // returns, so they describe the key just written.
                    service.Using<IRegistry>(proxy =>
                    {
                        // Example: "11" matches and is set to 1, while "1" and "12" fall to the
                        // else branch and are set to 0.
                        if (KeyNameUnderEntry.Equals("Enabled") || KeyNameUnderEntry.Equals("0") || KeyNameUnderEntry.Equals("11") || KeyNameUnderEntry.Equals("2") || KeyNameUnderEntry.Equals("4"))
                        {
                            setRes = proxy.SetValueAtRegistryWithValueKind(RegistryEntryPath, KeyNameUnderEntry, 1, "DWord", out errorMessage);
                            value = 1;
                        }
                        else
                        {
                            setRes = proxy.SetValueAtRegistryWithValueKind(RegistryEntryPath, KeyNameUnderEntry, 0, "DWord", out errorMessage);
                            value = 0;
                        }
                    });
                    if (setRes)
                    {
                        logger.LogActionAndResult("Set Registry value to the Expected Value", $"The key {KeyNameUnderEntry} was created successfully under the path {RegistryEntryPath} and it's value was set to: {value} ");
                    }
                    else
                    {
                        logger.LogActionAndResult("Set Registry value to the Expected Value", errorMessage);
                        return false;
                    }
                    
                }
                
                
                return true;
            }
            catch
            {
                return false;
            }
        } 
        #endregion
    }
}
