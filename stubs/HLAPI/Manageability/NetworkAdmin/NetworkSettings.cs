// Stand-in for the AMT High Level API (HLAPI): the AMT's general network settings.
namespace Intel.Manageability.NetworkAdmin
{
    public class NetworkSettings
    {
        public bool PingResponseEnabled { get; set; }
    }
}
