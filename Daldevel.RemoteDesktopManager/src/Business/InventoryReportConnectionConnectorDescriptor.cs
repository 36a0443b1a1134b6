namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes inventory report sessions.
    /// </summary>
    public class InventoryReportConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
