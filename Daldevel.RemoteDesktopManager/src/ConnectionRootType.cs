/*
 * Lists Connections, Credentials and Tools; Connections, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum ConnectionRootType
    {
        Connections,
        Credentials,
        Tools
    }
}
