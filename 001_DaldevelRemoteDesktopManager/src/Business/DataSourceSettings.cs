namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings a data source keeps for everyone who uses it.
    /// </summary>
    public class DataSourceSettings
    {
    }
}
