namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes data source sessions.
    /// </summary>
    public class DataSourceConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
