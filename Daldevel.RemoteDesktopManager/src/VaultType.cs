/*
 * Three kinds of vault: local, personal and shared.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum VaultType
    {
        Local,
        Personal,
        Shared
    }
}
