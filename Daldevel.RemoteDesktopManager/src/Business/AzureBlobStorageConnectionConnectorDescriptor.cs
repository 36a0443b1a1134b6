namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes azure blob storage sessions.
    /// </summary>
    public class AzureBlobStorageConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
