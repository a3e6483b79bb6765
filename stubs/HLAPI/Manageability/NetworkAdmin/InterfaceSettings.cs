// Stand-in for the AMT High Level API (HLAPI): the state of one AMT network interface.
namespace Intel.Manageability.NetworkAdmin
{
    public class InterfaceSettings
    {
        public bool LinkIsUp { get; set; }
    }
}
