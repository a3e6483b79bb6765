/*
 * Default port and service name constants for the remote sensor data listener service.
 */
namespace PelteRex.CommonResources.SharedContracts
{
    public static class RemoteListenerServiceDefaultConfigurations
    {
        public const int DEFAULT_PORT = 8000;
        public const string DEFAULT_NAME = "SensorDataListener";
    }
}
