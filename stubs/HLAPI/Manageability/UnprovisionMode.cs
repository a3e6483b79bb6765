// Stand-in for the AMT High Level API (HLAPI): how far an un-provisioning goes.
namespace Intel.Manageability
{
    public enum UnprovisionMode
    {
        Full
    }
}
