// Stand-in for the AMT High Level API (HLAPI): the control mode an AMT is provisioned in
// (IPS_HostBasedSetupService CurrentControlMode).
namespace Intel.Manageability
{
    public enum ControlMode
    {
        ClientControlMode = 1,
        AdminControlMode = 2
    }
}
