/*
 * Four kinds of session tool: ping, port scan, Wake-on-LAN, macro.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum SessionToolType
    {
        Ping,
        PortScan,
        WakeOnLan,
        Macro
    }
}
