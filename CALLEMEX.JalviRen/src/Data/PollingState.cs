/*
 * Two-valued byte enum telling whether polling is running.
 */
namespace CALLEMEX.JalviRen.Data
{
    public enum PollingState : byte
    {
        Polling,
        NotPolling
    }
}
