namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where the definitions of the data sources are kept.
    /// </summary>
    public enum DataSourceLocation
    {
        Local,
        Shared
    }
}
