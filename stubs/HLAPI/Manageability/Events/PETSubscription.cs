// Stand-in for the AMT High Level API (HLAPI): a request that the AMT send its platform event
// traps (PET) to an address.
namespace Intel.Manageability.Events
{
    public class PETSubscription
    {
        public PETSubscription(string destination, Filter filter, SenderIDType senderId)
        {
            Destination = destination;
            Filter = filter;
            SenderId = senderId;
        }

        public string Destination { get; }
        public Filter Filter { get; }
        public SenderIDType SenderId { get; }
    }
}
