// Stand-in for the AMT High Level API (HLAPI): opens the AMT at the connection's host.
using Intel.Manageability.Exceptions;
using Intel.Management.Wsman;

namespace Intel.Manageability
{
    public static class AMTInstanceFactory
    {
        public static IAMTInstance CreateEX(ConnectionInfoEX connection)
        {
            try
            {
                return new AMTInstance(HLAPI.Device.AmtDevice.At(connection?.Host, connection?.UserName, connection?.Password));
            }
            catch (WsmanException ex)
            {
                throw new ManageabilityException(ex.Message, ex);
            }
        }
    }
}
