// Stand-in for the AMT High Level API (HLAPI): how the AMT names itself in the alerts it sends.
namespace Intel.Manageability.Events
{
    public enum SenderIDType
    {
        BMCSystemSoftwareID = 0
    }
}
