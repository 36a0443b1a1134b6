namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How the application checks for updates.
    /// </summary>
    public enum AutoUpdateType
    {
        Never,
        Notify,
        Automatic
    }
}
