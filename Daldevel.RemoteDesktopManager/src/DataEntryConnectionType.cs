/*
 * Lists Web, PasswordOneTime and SecureNote; Web, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum DataEntryConnectionType
    {
        Web,
        PasswordOneTime,
        SecureNote
    }
}
