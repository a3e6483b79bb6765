/*
 * Exposes a settable friendly error text for an implementing object.
 */
namespace Intel.PeTS.TDK
{
    public interface IFriendlyError
    {
        string FriendlyError { get; set; }
    }
}
