// Stand-in for the AMT High Level API (HLAPI): general facts about an AMT.
namespace Intel.Manageability.GeneralInfo
{
    public interface IGeneralInfo
    {
        string GetFQDN(FQDN which);
        string GetCoreVersion();
        System.Version GetFWVersion();
        HLAPI.GeneralInfo.SKU GetSkuVersion();
    }
}
