/*
 * Asks the AMT setup and configuration service to unprovision through WS-Management and returns
 * the method's ReturnValue as an integer.
 */
using Intel.Management.Wsman;
using System;

namespace Amt.WsmanCommands
{
    public static class ConfigurationsCommands
    {
        public static int FullUnprovision(IWsmanConnection wsmanConnection)
        {
            if (wsmanConnection == null)
            {
                throw new ArgumentNullException("wsmanConnection");
            }
            IManagedReference amtSetupAndConfigurationServiceRef = wsmanConnection.NewReference(
                CimClassesUtils.GetQueryString(
                    "AMT_SetupAndConfigurationService",
                    "Name='Intel(r) AMT Setup and Configuration Service'"));

            IManagedInstance methodInput = amtSetupAndConfigurationServiceRef.CreateMethodInput("Unprovision");
            methodInput.SetProperty("ProvisioningMode", "0"); // Unprovision from any mode

            // int.Parse throws if ReturnValue is missing or is not integer text.
            return int.Parse(amtSetupAndConfigurationServiceRef.InvokeMethod(methodInput).GetProperty("ReturnValue").ToString());
        }
    }
}
