namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What is kept of an entry for when the data source is offline.
    /// </summary>
    public enum OfflineAction
    {
        None,
        SaveCopyOnDisk
    }
}
