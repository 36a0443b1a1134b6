/*
 * Lists Value and Variable; Value, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum HostSourceMode
    {
        Value,
        Variable
    }
}
