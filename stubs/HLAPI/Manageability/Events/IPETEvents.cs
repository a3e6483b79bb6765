// Stand-in for the AMT High Level API (HLAPI): the AMT's PET subscriptions.
namespace Intel.Manageability.Events
{
    public interface IPETEvents
    {
        uint GetNumOfSubscriptions();
        void Subscribe(PETSubscription subscription);
        void UnSubscribeAll();
    }
}
