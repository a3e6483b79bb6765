/*
 * Lets a test step report whether it is manual.
 */
namespace Intel.PeTS.TDK
{
    public interface IManualOrAutomatedTeststep
    {
        bool IsManual { get; }
    }
}
