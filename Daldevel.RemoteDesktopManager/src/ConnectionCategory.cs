/*
 * Lists the categories a connection kind reports; Unknown comes first, so it is the value of any
 * field of this type that was never set.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum ConnectionCategory
    {
        Unknown,
        RemoteConnection,
        Web,
        Terminal,
        FileTransfer,
        Virtualization,
        Cloud,
        Console,
        Credential,
        Group,
        Document,
        Information,
        Synchronizer,
        VPN,
        Tool,
        Pam,
        Other
    }
}
