/*
 * Lists None, Disconnect and LogOff; None, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum ConnectionLogCloseMode
    {
        None,
        Disconnect,
        LogOff
    }
}
