namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes data report sessions.
    /// </summary>
    public class DataReportConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
