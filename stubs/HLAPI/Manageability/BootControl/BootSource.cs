// Stand-in for the AMT High Level API (HLAPI): the device (and its index) the next boot uses.
namespace Intel.Manageability.BootControl
{
    public class BootSource
    {
        public BootSource(BootSourceEnum source, ushort index = 0)
        {
            Source = source;
            Index = index;
        }

        public BootSourceEnum Source { get; }
        public ushort Index { get; }
    }
}
