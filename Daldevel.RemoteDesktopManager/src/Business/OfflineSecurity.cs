namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How strongly the offline copy of a data source is protected.
    /// </summary>
    public enum OfflineSecurity
    {
        Low,
        Medium,
        High
    }
}
