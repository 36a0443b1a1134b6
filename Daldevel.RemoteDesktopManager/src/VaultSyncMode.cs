namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Whether a vault synchronization runs every synchronizer of the vaults (All) or only those
    /// set to run on their own (Automatic).
    /// </summary>
    public enum VaultSyncMode
    {
        All,
        Automatic
    }
}
