// Stand-in for the AMT High Level API (HLAPI): remote power control of the host.
namespace Intel.Manageability.Power
{
    public interface IPower
    {
        void Powerup();
        void PowerDown();
        void PowerCycle();
        void Reset();
        void Sleep();
        void Hibernate();
        void GracefulShutDown();
        void GracefulReset();
        OSPowerState CurrentOSPowerState { get; }
    }
}
