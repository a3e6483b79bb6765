/*
 * Maps power actions to numeric state codes and asks the AMT power management service to move the
 * managed system to that state, returning the service's ReturnValue.
 */
using Intel.Management.Wsman;

namespace Amt.WsmanCommands
{
    public enum PowerAction
    {
        None = 0,
        PowerUp = 2,
        Sleep = 4,
        PowerCycle = 5,
        Hibernate = 7,
        PowerDown = 8,
        Reset = 10,
        /// <summary>
        /// Shares the value 10 with Reset, so both send the same request.
        /// </summary>
        ResetByRCO = Reset,
        NMI = 11,
        GracefulOff = 12,
        GracefulReset = 14,
        PowerDownPowerUp = 17
    }


    public static class PowerCommands
    {
        public static int PowerTransition(IWsmanConnection wsmanConnection, PowerAction powerAction)
        {
            if (wsmanConnection == null)
            {
                // Unlike FullUnprovision, a null connection returns -1 instead of throwing.
                // Callers must not take -1 for a value returned by the service.
                return -1;
            }
            // The code is sent as decimal text, for example PowerCycle becomes "5".
            string powerState = ((int)powerAction).ToString();

            IManagedReference powerManagementServiceRef = wsmanConnection.NewReference(
                CimClassesUtils.GetQueryString(
                    "CIM_PowerManagementService",
                    "Name='Intel(r) AMT Power Management Service'"));

            IManagedReference powerMgmtSystemRef = wsmanConnection.NewReference(
                CimClassesUtils.GetQueryString(
                    "CIM_ComputerSystem",
                    "Name='ManagedSystem'"));

            IManagedInstance methodInput = powerManagementServiceRef.CreateMethodInput("RequestPowerStateChange");
            methodInput.SetProperty("PowerState", powerState);
            // The reference, not a name, tells the service which computer system to change.
            methodInput.SetProperty("ManagedElement", powerMgmtSystemRef);

            // int.Parse throws if ReturnValue is not integer text.
            return int.Parse(powerManagementServiceRef.InvokeMethod(methodInput).GetProperty("ReturnValue").ToString());
        }
    }
}
