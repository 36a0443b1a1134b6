namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes azure table storage sessions.
    /// </summary>
    public class AzureTableStorageConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
