/*
 * Two values, Default and Silent, for how connections are refreshed.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum RefreshConnectionsMode
    {
        Default,
        Silent
    }
}
