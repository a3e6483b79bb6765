// Stand-in for the AMT High Level API (HLAPI): a primary MPS and an optional secondary one.
namespace Intel.Manageability.RemoteAccess
{
    public class MPSPair
    {
        public MPSPair(MPS primary, MPS secondary = null)
        {
            Primary = primary;
            Secondary = secondary;
        }

        public MPS Primary { get; }
        public MPS Secondary { get; }
    }
}
