// Stand-in for the AMT High Level API (HLAPI): the AMT's dynamic DNS update setting.
namespace Intel.Manageability.NetworkAdmin
{
    public class DDNSSettings
    {
        public bool DDNSUpdateEnabled { get; set; }
    }
}
