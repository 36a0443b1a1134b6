/*
 * Lists Folder, Database, Server and Domain; Folder, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum GroupConnectionType
    {
        Folder,
        Database,
        Server,
        Domain
    }
}
