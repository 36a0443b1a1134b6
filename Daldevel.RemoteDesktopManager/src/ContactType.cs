/*
 * Lists Person and Company; Person, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum ContactType
    {
        Person,
        Company
    }
}
