namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether an entry may be kept for offline use; none leaves it to the data source.
    /// </summary>
    public enum AllowOffline
    {
        Default,
        Disabled,
        ReadOnly,
        none
    }
}
