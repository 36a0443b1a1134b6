namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The section of the data source settings opened first.
    /// </summary>
    public enum DataSourceSettingsSections
    {
        None,
        Security,
        Backup
    }
}
