// Stand-in for the AMT High Level API (HLAPI): the display a KVM session shows by default.
namespace Intel.Manageability.KVM
{
    public enum VisibleScreen
    {
        Screen0 = 0,
        Screen1 = 1,
        Screen2 = 2
    }
}
