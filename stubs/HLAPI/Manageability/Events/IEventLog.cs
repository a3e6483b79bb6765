// Stand-in for the AMT High Level API (HLAPI): the AMT's event log.
using System.Collections.Generic;

namespace Intel.Manageability.Events
{
    public interface IEventLog
    {
        List<Record> GetAllRecords();
        bool IsLogFrozen();
        void FreezeLog(bool freeze);
        void ClearLog();
    }
}
