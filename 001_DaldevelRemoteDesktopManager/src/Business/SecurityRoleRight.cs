namespace Daldevel.RemoteDesktopManager.Business
{
    public enum SecurityRoleRight
    {
        View,
        Edit,
        AttachmentView,
        HandbookView
    }
}
