// Stand-in for the AMT High Level API (HLAPI): which FQDN GetFQDN is asked for; the stand-in's
// AMT holds one (AMT_GeneralSettings HostName and DomainName) and answers it for each.
namespace Intel.Manageability
{
    public enum FQDN
    {
        None = 0,
        ME = 1,
        FullyQualifiedDNSName = 2
    }
}
