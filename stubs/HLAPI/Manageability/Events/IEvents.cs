// Stand-in for the AMT High Level API (HLAPI): the AMT's alerts.
namespace Intel.Manageability.Events
{
    public interface IEvents
    {
        IPETEvents PETEvents { get; }
        IEventLog Log { get; }
    }
}
