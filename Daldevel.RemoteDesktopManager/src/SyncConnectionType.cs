/*
 * Four kinds of sync source: credential, Active Directory, CSV, cloud.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum SyncConnectionType
    {
        Credential,
        ActiveDirectory,
        Csv,
        Cloud
    }
}
