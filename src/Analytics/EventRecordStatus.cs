/*
 * Outcome codes for recording analytics events, log verbosity levels and user gender; Failed and
 * None are zero.
 */
namespace Analytics
{
    public enum EventRecordStatus
    {
        Failed,
        Recorded,
        UniqueCountExceeded,
        ParamsCountExceeded,
        LogCountExceeded,
        LoggingDelayed,
    }
    
    public enum LogLevel
    {
        None,
        CriticalOnly,
        Debug,
        All,
    }
    
    public enum UserGender
    {
        None,
        Male,
        Female,
    }
}
