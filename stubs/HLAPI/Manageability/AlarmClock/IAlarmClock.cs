// Stand-in for the AMT High Level API (HLAPI): the AMT's alarm clock.
namespace Intel.Manageability.AlarmClock
{
    public interface IAlarmClock
    {
        void CreateOrUpdateAlarms(AlarmClockList alarms);
        void DeleteAllAlarms();
    }
}
