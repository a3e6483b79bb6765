// Stand-in for the AMT High Level API (HLAPI): a daily schedule: start (seconds after midnight) and
// length (seconds).
namespace Intel.Manageability.RemoteAccess
{
    public class DailyInterval
    {
        public DailyInterval(uint startTime, uint length)
        {
        }
    }
}
