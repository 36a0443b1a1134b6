namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What a synchronizer does with an entry it created that its source no longer holds.
    /// </summary>
    public enum SyncEntryMismatchAction
    {
        Keep,
        Delete,
        Move,
        Expire
    }
}
