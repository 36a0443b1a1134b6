/*
 * Four rights a security role can hold, Execute through AttachmentView.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum SecurityRoleRight
    {
        Execute,
        Delegation,
        HandbookView,
        AttachmentView
    }
}
