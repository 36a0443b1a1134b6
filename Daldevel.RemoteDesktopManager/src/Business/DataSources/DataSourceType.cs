namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The kind of a data source.
    /// </summary>
    public enum DataSourceType
    {
        Xml,
        ExcludeCurrentDataSource,
        Hub,
        HubPersonal
    }
}
